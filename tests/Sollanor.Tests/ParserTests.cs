/*
 * Checks that Parser turns search phrases into WHERE clauses and that malformed phrases throw with
 * fixed messages. Each term becomes a Like test over the joined title, short text and full text.
 * AND, OR and NOT wrap their operands in parentheses.
 */
using System;
using PrileLin;
using Xunit;

namespace Sollanor.Tests
{
	public class ParserTests
	{
		/// <summary>
		/// Opening of every Like test: each expected clause is Field, then the term's pattern, then
		/// "')".
		/// </summary>
		private const string Field = "((Infolets.Title & ' ' & Infolets.ShortText & ' ' & Infolets.FullText) Like '";

		/// <summary>
		/// Runs both stages the program uses, parsing and then clause building, so each assert
		/// covers the whole path.
		/// </summary>
		private static string Where(string phrase)
		{
			return Parser.BuildWhereClause(Parser.Parse(phrase));
		}

		[Fact]
		public void PhrasesBecomeWhereClauses()
		{
			Assert.Equal(Field + "%wing%')", Where("wing"));
			Assert.Equal(Field + "wing%')", Where("wing*"));
			Assert.Equal(Field + "%wing found%')", Where("\"wing found\""));
			// A single quote inside a term is doubled in the pattern, as SQL string literals need.
			Assert.Equal(Field + "%o''brien%')", Where("\"o'brien\""));
			Assert.Equal("(" + Field + "%wing%') AND " + Field + "%texas%'))", Where("wing AND texas"));
			Assert.Equal("(" + Field + "%wing%') OR " + Field + "%moon%'))", Where("wing OR moon"));
			Assert.Equal("(NOT " + Field + "%moon%'))", Where("NOT moon"));
			Assert.Equal("((" + Field + "%a%') OR " + Field + "%b%')) AND " + Field + "%c%'))", Where("(a OR b) AND c"));
			// Without parentheses the first two terms are grouped first and OR applies to that
			// group.
			Assert.Equal("((" + Field + "%orange%') AND " + Field + "%android%')) OR " + Field + "%nothing%'))", Where("orange AND android OR nothing"));
			// A quoted phrase right after OR, with no space between them, is still read as its own
			// term.
			Assert.Equal("(" + Field + "%comet%') OR " + Field + "%steel prices%'))", Where("comet OR\"steel prices\""));
		}

		[Fact]
		public void BadPhrasesGiveTheirErrors()
		{
			Assert.Equal("String expression not terminated.", Assert.Throws<Exception>(delegate { Parser.Parse("\"wing"); }).Message);
			Assert.Equal("Misplaced NOT operator", Assert.Throws<Exception>(delegate { Parser.Parse("wing NOT moon"); }).Message);
			Assert.Equal("Misplaced string expression", Assert.Throws<Exception>(delegate { Parser.Parse("wing moon"); }).Message);
			Assert.Equal("Misplaced parenthesis operator", Assert.Throws<Exception>(delegate { Parser.Parse("wing (moon)"); }).Message);
		}
	}
}
