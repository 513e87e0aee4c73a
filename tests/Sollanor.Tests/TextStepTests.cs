/*
 * Tests the text steps. Each step takes Input, runs, and leaves Output, with a null Output meaning
 * no match. Rows builds a Text from rows joined by CRLF, and Of reads it back row by row so
 * results compare as string arrays. Later tests chain steps with FunctionCollection and
 * ArrayRunner.
 */
using Sollanor.CallaDex;
using Sollanor.Messaging;
using Xunit;

namespace Sollanor.Tests
{
	public class TextStepTests
	{
		private static Text Rows(params string[] rows)
		{
			return new Text(string.Join("\r\n", rows));
		}

		private static string[] Of(Text t)
		{
			// Text gives its row count and an indexer by row.
			string[] rows = new string[t.Rows];
			for (int i = 0; i < t.Rows; i++)
				rows[i] = t[i];
			return rows;
		}

		[Fact]
		public void RemoveRowsBeforeAndIncludingTheMarker()
		{
			TextRemoveRowsBeforeAndIncluding fn = new TextRemoveRowsBeforeAndIncluding("start");
			fn.RemoveTopRowCount = 1;
			fn.Input = Rows("", "x", "start here", "skip", "a", "b", "");
			fn.Run();
			// Trace: the marker row and all rows before it go, RemoveTopRowCount 1 drops "skip",
			// and the trailing empty row is not kept.
			Assert.Equal(new string[] {"a", "b"}, Of((Text)fn.Output));

			fn.SearchFor = "missing";
			fn.Run();
			// The same instance with a missing marker sets Output to null, not leaving the earlier
			// result.
			Assert.Null(fn.Output);
		}

		[Fact]
		public void RemoveRowsAfterAndIncludingTheMarker()
		{
			TextRemoveRowsAfterAndIncluding fn = new TextRemoveRowsAfterAndIncluding("end");
			fn.RemoveBottomRowCount = 1;
			fn.Input = Rows("", "a", "b", "skip", "the end", "z");
			fn.Run();
			// Trace: the marker row and "z" after it go, RemoveBottomRowCount 1 drops "skip", and
			// the leading empty row is not kept.
			Assert.Equal(new string[] {"a", "b"}, Of((Text)fn.Output));

			fn.SearchFor = "missing";
			fn.Run();
			Assert.Null(fn.Output);
		}

		[Fact]
		public void SplitTextByRowCountAndByExpression()
		{
			SplitText fn = new SplitText("2");
			fn.Input = Rows("a", "b", "c", "d", "e");
			fn.Run();
			Text[] sections = (Text[])fn.Output;
			// With "2", five rows give a,b / c,d / e.
			Assert.Equal(3, sections.Length);
			Assert.Equal(new string[] {"e"}, Of(sections[2]));

			fn.SplitTag = @"^\d+/\d+";
			fn.Input = Rows("News", "1/2 one", "text", "", "3/4 two", "more");
			fn.Run();
			sections = (Text[])fn.Output;
			// A section starts at each matching row; "News" before the first match is section 0,
			// and the empty row is dropped.
			Assert.Equal(3, sections.Length);
			Assert.Equal(new string[] {"1/2 one", "text"}, Of(sections[1]));
			Assert.Equal(new string[] {"3/4 two", "more"}, Of(sections[2]));
		}

		[Fact]
		public void ShiftTextMovesRowsBetweenSections()
		{
			ShiftText fn = new ShiftText();
			fn.Shift = 1;
			fn.Input = new Text[] {Rows("a1", "a2"), Rows("b1", "b2", "b3")};
			fn.Run();
			Text[] s = (Text[])fn.Output;
			// Shift 1 moves the next section's first row to the end of the previous one. Shift -2
			// moves the last two rows forward into the next.
			Assert.Equal(new string[] {"a1", "a2", "b1"}, Of(s[0]));
			Assert.Equal(new string[] {"b2", "b3"}, Of(s[1]));

			fn.Shift = -2;
			fn.Input = new Text[] {Rows("a1", "a2", "a3"), Rows("b1")};
			fn.Run();
			s = (Text[])fn.Output;
			Assert.Equal(new string[] {"a1"}, Of(s[0]));
			Assert.Equal(new string[] {"a2", "a3", "b1"}, Of(s[1]));
		}

		[Fact]
		public void InfoletExtractorTakesTheNamedGroups()
		{
			InfoletExtractor fn = new InfoletExtractor(@"(?<date>\d+/\d+/\d+) (?<title>[^\n]*)\n(?<contents>[^\n]*)");
			fn.Input = new Text[] {Rows("2/3/2003 Wing found", "Near Fort Worth."), Rows("no date here")};
			fn.Run();
			InfoletCollection infolets = (InfoletCollection)fn.Output;
			// The dateless section matches nothing, so one infolet; 2/3/2003 is read as month
			// first.
			Assert.Equal(1, infolets.Count);
			Assert.Equal("Wing found", infolets[0].Title);
			Assert.Equal("Near Fort Worth.", infolets[0].ShortText);
			Assert.Equal(new System.DateTime(2003, 2, 3), infolets[0].CreatedAt);

			// A bad expression leaves no output, as the wizard's preview reads it.
			fn.RegularExpression = "(?<date>";
			fn.RunNext();
			Assert.Null(fn.Output);
		}

		[Fact]
		public void InfoletExtractor1TakesTitleTextAndAddress()
		{
			InfoletExtractor1 fn = new InfoletExtractor1();
			fn.Input = Rows(" Title ", "one", "two", " http://x.localhost/ ");
			fn.Run();
			Infolet infolet = (Infolet)fn.Output;
			Assert.Equal("Title", infolet.Title);
			// Title and address are trimmed; each middle row goes into ShortText ending in "\n".
			Assert.Equal("one\ntwo\n", infolet.ShortText);
			Assert.Equal("http://x.localhost/", infolet.Url);

			// Output is cleared first so the null checked below comes from this run.
			fn.Output = null;
			fn.Input = Rows("Title", "no address");
			fn.Run();
			Assert.Null(fn.Output);
		}

		[Fact]
		public void EmailSteps()
		{
			EmailMessage email = Samples.Email("CNN Quick News", "Today's news", "line 1\r\nline 2\r\n");

			ExtractEmailBody body = new ExtractEmailBody();
			body.Input = email;
			body.Run();
			// The body's trailing CRLF leaves no empty last row.
			Assert.Equal(new string[] {"line 1", "line 2"}, Of((Text)body.Output));

			CheckEmailSender sender = new CheckEmailSender("CNN");
			sender.Input = email;
			sender.Run();
			// A match hands on the very same message; a non-match gives null. The subject check
			// below works the same way.
			Assert.Same(email, sender.Output);
			sender = new CheckEmailSender("BBC");
			sender.Input = email;
			sender.Run();
			Assert.Null(sender.Output);

			CheckEmailSubject subject = new CheckEmailSubject("news");
			subject.Input = email;
			subject.Run();
			Assert.Same(email, subject.Output);
			subject = new CheckEmailSubject("sports");
			subject.Input = email;
			subject.Run();
			Assert.Null(subject.Output);
		}

		[Fact]
		public void FunctionCollectionStopsAtANullOutput()
		{
			FunctionCollection fc = new FunctionCollection();
			fc.Add(new TextRemoveRowsBeforeAndIncluding("start"));
			fc.Add(new SplitText("1"));
			fc.Input = Rows("start", "a", "b");
			fc.Run();
			// The two rows after the marker, split one row each, give two sections.
			Assert.Equal(2, ((Text[])fc.Output).Length);

			SplitText split = new SplitText("1");
			fc = new FunctionCollection();
			fc.Add(new TextRemoveRowsBeforeAndIncluding("missing"));
			fc.Add(split);
			fc.Input = Rows("a", "b");
			// A null from the first step stops the chain: Run returns null and the split step
			// never gets input.
			Assert.Null(FunctionManager.Run(fc));
			Assert.Null(split.Input);
		}

		[Fact]
		public void ArrayRunnerRunsItsFunctionOnEachElement()
		{
			InfoletCollection infolets = new InfoletCollection();
			FunctionCollection each = new FunctionCollection();
			each.Add(new InfoletExtractor1());
			AddToInfoletsFunction add = new AddToInfoletsFunction();
			add.Infolets = infolets;
			each.Add(add);
			ArrayRunner runner = new ArrayRunner();
			runner.Function = each;
			runner.Input = new Text[] {Rows("One", "http://one.localhost/"), Rows("Two", "text", "http://two.localhost/")};
			runner.Run();
			// ArrayRunner runs the chain once per element, and both add into the same collection.
			Assert.Equal(2, infolets.Count);
			Assert.Equal("Two", infolets[1].Title);
			Assert.Equal("text\n", infolets[1].ShortText);
		}
	}
}
