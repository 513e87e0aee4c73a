/*
 * Tests the newsletter parsers: the email subject filter chained to the quick-news filter and an
 * infolet sink, the matching function forms of each parser, and a ProcessFlow. Filters and
 * functions fed the same sample text are expected to give the same infolets.
 */
using System;
using Sollanor.CallaDex;
using Xunit;

namespace Sollanor.Tests
{
	public class NewsletterTests
	{
		/// <summary>
		/// Shared by the filter path and the function path, so both are held to one result.
		/// </summary>
		private static void AssertQuickNews(InfoletCollection infolets)
		{
			Assert.Equal(3, infolets.Count);
			Assert.Equal("Wing section found in Texas", infolets[0].Title);
			Assert.Equal("http://news.localhost/wing", infolets[0].Url);
			// The double space comes through from the sample text unchanged.
			Assert.Equal("Searchers found a section of a wing  near Fort Worth.", infolets[0].ShortText);
			Assert.Equal("WORLD", infolets[1].Category);
			Assert.Equal("Comet seen", infolets[2].Title);
			Assert.Equal("SCIENCE", infolets[2].Category);
		}

		[Fact]
		public void EmailThroughQuickNewsFilterAddsItsInfolets()
		{
			InfoletCollection infolets = new InfoletCollection();
			EmailFilter email = new EmailFilter("CNN Quick News");
			email.Child = new CNNQuickNewsFilter();
			AddToInfoletsAgent add = new AddToInfoletsAgent();
			add.Infolets = infolets;
			// Children are chained: the email filter passes to the parser, which passes each
			// infolet to the collection.
			email.Child.Child = add;

			email.OnNewEmail(Samples.Email("Someone", "Your CNN Quick News", Samples.QuickNews));

			AssertQuickNews(infolets);
		}

		[Fact]
		public void EmailFilterPassesOnlyMatchingMail()
		{
			InfoletCollection infolets = new InfoletCollection();
			EmailFilter email = new EmailFilter("CNN Quick News");
			AddToInfoletsAgent add = new AddToInfoletsAgent();
			add.Infolets = infolets;
			email.Child = add;

			// A subject that does not match is dropped, so nothing reaches the collection.
			email.OnNewEmail(Samples.Email("Friend", "Lunch", "hello"));
			Assert.Equal(0, infolets.Count);
		}

		[Fact]
		public void QuickNewsFunctionGivesTheSameInfolets()
		{
			CNNQuickNewsFunction fn = new CNNQuickNewsFunction();
			fn.Input = Samples.QuickNews;
			fn.Run();
			AssertQuickNews((InfoletCollection)fn.Output);
		}

		[Fact]
		public void WeeklyReviewFilterAndFunction()
		{
			SciAmFilter filter = new SciAmFilter();
			filter.Input = Samples.WeeklyReview;
			filter.Run();
			SciAmFunction fn = new SciAmFunction();
			fn.Input = Samples.WeeklyReview;
			fn.Run();

			foreach (InfoletCollection infolets in new object[] {filter.Output, fn.Output})
			{
				Assert.Equal(2, infolets.Count);
				Assert.Equal("Ice on the moon", infolets[0].Title);
				// Line breaks in the short text are kept.
				Assert.Equal("Probes found ice.\nMore to come.\n", infolets[0].ShortText);
				Assert.Equal("http://science.localhost/ice", infolets[0].Url);
				Assert.Equal("http://science.localhost/chips", infolets[1].Url);
			}
		}

		[Fact]
		public void BreakingNewsFilterAndFunction()
		{
			BreakingNewsFilter filter = new BreakingNewsFilter();
			filter.Input = Samples.BreakingNews;
			filter.Run();
			BreakingNewsFunction fn = new BreakingNewsFunction();
			fn.Input = Samples.BreakingNews;
			fn.Run();

			Assert.Equal("Shuttle launch delayed", ((Infolet)filter.Output).Title);
			Assert.Equal("Shuttle launch delayed", ((Infolet)fn.Output).Title);

			filter.Input = "Something else";
			// Input that is not a breaking news item makes Run throw.
			Assert.Throws<Exception>(delegate { filter.Run(); });
		}

		[Fact]
		public void ProcessFlowRunsEachFilterOnce()
		{
			InfoletCollection infolets = new InfoletCollection();
			ProcessFlow flow = new ProcessFlow();
			flow.Add(new SciAmFilter());
			AddToInfoletsAgent add = new AddToInfoletsAgent();
			add.Infolets = infolets;
			flow.Add(add);

			flow.Input = Samples.WeeklyReview;
			flow.Run();

			Assert.Equal(2, infolets.Count);
			// The input goes through the filter and then into the collection. The count of 2, not
			// 4, shows the filter ran once.
			Assert.Equal(2, ((InfoletCollection)flow.Output).Count);
		}
	}
}
