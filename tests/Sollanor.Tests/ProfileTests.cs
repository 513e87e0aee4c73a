/*
 * Round-trips a Profile, a RuleCollection and a typed data set through a temporary file and checks
 * that values come back. It also checks child chains, nested function lists and schedules. xUnit
 * makes a new instance for each test, so each test gets its own temp file and Dispose deletes it.
 * WebFunction builds a configured web page function that WizardTests also uses. The last test
 * covers small helpers: change events, the HTML check and logger output.
 */
using System;
using System.IO;
using CallaDex_Database;
using Sollanor.CallaDex;
using Xunit;

namespace Sollanor.Tests
{
	public class ProfileTests : IDisposable
	{
		/// <summary>
		/// GetTempFileName creates the empty file at once; tests write over it.
		/// </summary>
		private string file = Path.GetTempFileName();

		public void Dispose()
		{
			File.Delete(file);
		}

		public static WebPageToInfoletsFunction WebFunction(string url)
		{
			WebPageToInfoletsFunction web = new WebPageToInfoletsFunction();
			// These indexes depend on the step order set up by the WebPageToInfoletsFunction
			// constructor. Steps 1 and 5 keep their defaults, and the round-trip test expects
			// ShiftText at 5 and seven steps in all.
			NavigateHtml navigate = (NavigateHtml)web.functions[0];
			navigate.URL = url;
			((TextRemoveRowsBeforeAndIncluding)web.functions[2]).SearchFor = "Latest news";
			((TextRemoveRowsAfterAndIncluding)web.functions[3]).SearchFor = "More news";
			((SplitText)web.functions[4]).SplitTag = @"^\d+/\d+/\d+";
			((InfoletExtractor)web.functions[6]).RegularExpression = @"(?<date>\d+/\d+/\d+) (?<title>[^\n]*)\n(?<contents>[^\n]*)";
			// Read back as FunctionSchedule.Interval of two seconds, so the unit here is seconds.
			web.ScheduleInterval = 2;
			return web;
		}

		[Fact]
		public void SavedProfileLoadsBackWithTheSameValues()
		{
			Profile profile = new Profile();
			profile.FirstName = "Ada";
			profile.EmailAddress = "ada@mail.localhost";
			EmailFilter email = new EmailFilter("CNN Quick News");
			email.Child = new CNNQuickNewsFilter();
			email.Child.Child = new AddToInfoletsAgent();
			profile.Agents.Add(email);
			profile.Agents.Add(new BreakingNewsFilter());
			profile.Agents.Add(new SciAmFilter());
			NavigateHtml navigate = new NavigateHtml();
			navigate.URL = "http://news.localhost/";
			profile.Agents2.Add(navigate);
			profile.Agents2.Add(new ExtractWebPageText());
			profile.Agents2.Add(new TextRemoveRowsAfterAndIncluding("end"));
			TextRemoveRowsBeforeAndIncluding start = new TextRemoveRowsBeforeAndIncluding("start");
			start.RemoveTopRowCount = 2;
			profile.Agents2.Add(start);
			ShiftText shift = new ShiftText();
			shift.Shift = -1;
			profile.Agents2.Add(shift);
			profile.Agents2.Add(new SplitText("3"));
			profile.Agents2.Add(WebFunction("http://news.localhost/"));
			profile.Agents2.Add(new EmailFunction("CNN"));
			profile.Filters.Add(new Searchlet("Space", new string[] {"shuttle", "comet"}));
			Infolet infolet = new Infolet();
			infolet.Title = "Wing found";
			infolet.Url = "http://news.localhost/wing";
			infolet.Importance = 0.7f;
			profile.Infolets.Add(infolet);

			// The instance Save is used here and the static Profile.Save further down, so both
			// forms are exercised.
			profile.Save(file);
			Profile loaded = null;
			// Load sets the reference passed in; loaded starts as null.
			Profile.Load(file, ref loaded);

			Assert.Equal("Ada", loaded.FirstName);
			Assert.Equal("ada@mail.localhost", loaded.EmailAddress);
			EmailFilter loadedEmail = (EmailFilter)loaded.Agents[0];
			Assert.Equal("CNN Quick News", loadedEmail.SearchString);
			Assert.IsType<CNNQuickNewsFilter>(loadedEmail.Child);
			Assert.IsType<AddToInfoletsAgent>(loadedEmail.Child.Child);
			// Index 2 holds the third agent added, because Agents keeps insertion order.
			Assert.IsType<SciAmFilter>(loaded.Agents[2]);
			Assert.Equal("http://news.localhost/", ((NavigateHtml)loaded.Agents2[0]).URL);
			Assert.Equal(2, ((TextRemoveRowsBeforeAndIncluding)loaded.Agents2[3]).RemoveTopRowCount);
			Assert.Equal(-1, ((ShiftText)loaded.Agents2[4]).Shift);
			Assert.Equal("3", ((SplitText)loaded.Agents2[5]).SplitTag);
			Assert.Equal("CNN", ((EmailFunction)loaded.Agents2[7]).SearchString);

			WebPageToInfoletsFunction web = (WebPageToInfoletsFunction)loaded.Agents2[6];
			// All seven steps survive loading, not only the five configured ones.
			Assert.Equal(7, web.functions.Count);
			Assert.Equal("Latest news", ((TextRemoveRowsBeforeAndIncluding)web.functions[2]).SearchFor);
			Assert.IsType<ShiftText>(web.functions[5]);
			Assert.Equal(@"^\d+/\d+/\d+", ((SplitText)web.functions[4]).SplitTag);
			Assert.Equal(TimeSpan.FromSeconds(2), web.FunctionSchedule.Interval);
			// Same instance: after loading, the schedule runs the function's own step list, not a
			// copy.
			Assert.Same(web.functions, web.FunctionSchedule.Function);

			Assert.Equal(new string[] {"shuttle", "comet"}, loaded.Filters[0].GetKeywords);
			Assert.Equal("Wing found", loaded.Infolets[0].Title);
			Assert.Equal(0.7f, loaded.Infolets[0].Importance);

			// Saving the loaded profile and loading it again must keep all eight Agents2 entries,
			// so a second save loses nothing.
			Profile.Save(file, loaded);
			Profile again = null;
			Profile.Load(file, ref again);
			Assert.Equal(8, again.Agents2.Count);
		}

		[Fact]
		public void RulesRoundTrip()
		{
			RuleCollection rules = new RuleCollection();
			rules.Add(new Rule("News", 1, "http://news.localhost/", "start", "(?<title>.*)", "\\d+"));
			rules.Add(new Rule("Mail", 2, "inbox", "CNN", "", "> ", 60, 0.9));
			rules.Save(file);
			RuleCollection loaded = new RuleCollection(file);
			Assert.Equal(2, loaded.Count);
			Assert.Equal("http://news.localhost/", loaded[0].Source);
			// The first Rule is made with six arguments and still reads back an interval of 30;
			// the second passes 60 and 0.9 explicitly.
			Assert.Equal(30, loaded[0].DefaultInterval);
			Assert.Equal(0.9, loaded[1].DefaultPriority);

			CallaDexDataSet data = new CallaDexDataSet();
			// RuleID is assigned by the table, not passed in, so the second row's ID is the
			// first's plus one, as checked after the XML round trip.
			CallaDexDataSet.RulesRow row = data.Rules.AddRulesRow(true, "(?<title>.*)", "start", "News", 0, 30, "http://news.localhost/", 1, "\\d+", 0);
			data.Rules.AddRulesRow(false, "", "CNN", "Mail", 0, 60, "inbox", 2, "> ", 0);
			Assert.Same(row, data.Rules.FindByRuleID(row.RuleID));
			data.WriteXml(file);
			CallaDexDataSet read = new CallaDexDataSet();
			read.ReadXml(file);
			Assert.Equal(2, read.Rules.Count);
			Assert.Equal("Mail", read.Rules.FindByRuleID(row.RuleID + 1).Name);
		}

		[Fact]
		public void InfoletsAsADataSet()
		{
			InfoletCollection infolets = new InfoletCollection();
			Infolet infolet = new Infolet();
			infolet.Title = "Wing found";
			infolet.Unread = true;
			infolets.Add(infolet);
			// The collection offers a DataSet view whose "Infolet" table has a row per infolet and
			// columns named after its properties.
			System.Data.DataTable table = infolets.DataSet.Tables["Infolet"];
			Assert.Equal(1, table.Rows.Count);
			Assert.Equal("Wing found", table.Rows[0]["Title"]);
			Assert.Equal(true, table.Rows[0]["Unread"]);
		}

		[Fact]
		public void SmallParts()
		{
			Definition definition = new Definition();
			string seen = null;
			// The handler reads the property, so the assert proves the new value is already stored
			// when SourceURLChanged fires.
			definition.SourceURLChanged += delegate { seen = definition.SourceURL; };
			definition.SourceURL = "http://news.localhost/";
			Assert.Equal("http://news.localhost/", seen);
			definition.ResultInfoChanged += delegate { seen = definition.ResultInfo; };
			definition.ResultInfo = "3 infolets";
			Assert.Equal("3 infolets", seen);

			// IsHtml accepts attributes on the html, head and body tags but rejects a document
			// with no head element.
			Assert.True(Helpers.IsHtml("<html><head></head><body bgcolor=white></body></html>"));
			Assert.True(Helpers.IsHtml("<html lang=en><head profile=x></head><body></body></html>"));
			Assert.False(Helpers.IsHtml("<html><body></body></html>"));

			StringWriter console = new StringWriter();
			TextWriter old = Console.Out;
			// Console output is redirected to catch what Logger writes, and restored right after
			// Add.
			Console.SetOut(console);
			LogEntry entry = new LogEntry();
			entry.Source = "Test";
			entry.Text = "Hello";
			new Logger().Add(entry);
			Console.SetOut(old);
			// A LogEntry with no level set is written as Information, followed by the bracketed
			// source and the text.
			Assert.Contains("Information [Test] Hello", console.ToString());
		}
	}
}
