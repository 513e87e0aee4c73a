/*
 * Tests the text algorithms: similarity scores between strings and between infolets, keyword
 * search scores over a string and over an infolet's fields, and an encryption round trip. No state
 * is shared between the tests.
 */
using System;
using Sollanor.CallaDex;
using Xunit;

namespace Sollanor.Tests
{
	public class AlgorithmsTests
	{
		[Fact]
		public void SimilarityOfStringsAndInfolets()
		{
			Assert.Equal(1.0, Algorithms.Similarity("wing found", "wing found"));
			Assert.Equal(0.0, Algorithms.Similarity("abc", "xyz"));
			double near = Algorithms.Similarity("wing found in texas", "wing found in utah");
			Assert.True(near > 0.5 && near < 1.0);
			// Two empty strings score 0, not 1, so identical input reaches 1 only when it has
			// text.
			Assert.Equal(0.0, Algorithms.Similarity("", ""));

			Infolet a = new Infolet();
			a.Title = "Wing found";
			a.ShortText = "Near Fort Worth";
			a.Source = "CNN";
			Infolet b = new Infolet();
			b.Title = "Wing found";
			b.ShortText = "Near Fort Worth";
			b.Source = "CNN";
			Assert.Equal(1.0, Algorithms.Similarity(a, b), 6);
			b.Title = null;
			// A null title makes the infolet comparison throw.
			Assert.Throws<Exception>(delegate { Algorithms.Similarity(a, b); });
		}

		[Fact]
		public void SearchScoresTheShareOfKeywordsFound()
		{
			// Matching ignores case: "WING" is found and "moon" is not, so 1 of 2 keywords gives
			// 0.5.
			Assert.Equal(0.5, Algorithms.Search(new string[] {"WING", "moon"}, "a wing was found"));

			Infolet infolet = new Infolet();
			infolet.Title = "Wing found";
			infolet.ShortText = "Near Fort Worth";
			infolet.FullText = "";
			// The title has "wing" (1 of 2) and the short text has "fort" (1 of 2). At weights 0.3
			// and 0.4 this gives 0.15 + 0.2 = 0.35. The empty full text adds nothing.
			Assert.Equal(0.3 * 0.5 + 0.4 * 0.5, Algorithms.Search(new string[] {"fort", "wing"}, infolet), 6);
			// An infolet with no texts, as Similarity allows.
			infolet.ShortText = null;
			infolet.FullText = null;
			Assert.Equal(0.3 * 0.5, Algorithms.Search(new string[] {"fort", "wing"}, infolet), 6);
		}

		[Fact]
		public void EncryptThenDecryptGivesTheText()
		{
			string secret = Algorithms.Encrypt("key;2003-02-03 14:05:00");
			// The cipher text is written as uppercase hex digits only.
			Assert.Matches("^[0-9A-F]+$", secret);
			Assert.Equal("key;2003-02-03 14:05:00", Algorithms.Decrypt(secret));
			// A one-second change in the text gives a different cipher.
			Assert.NotEqual(secret, Algorithms.Encrypt("key;2003-02-03 14:05:01"));
		}
	}
}
