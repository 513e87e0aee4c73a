/*
 * Tests the web page function against a local page: run once, run on its schedule, and survive a
 * save and load. It also builds the function through the wizard. The wizard is shown modally on
 * the shared UiThread via Post and driven from the test thread with Type, Click and Preview; each
 * of these crosses to the UI thread with Run. A preview is a step's output in its page's result
 * box, or "ERROR" when there is none.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SHDocVw;
using Sollanor.CallaDex;
using Sollanor.Internet;
using Xunit;

namespace Sollanor.Tests
{
	public class WizardTests : IDisposable
	{
		private PageServer server = new PageServer();
		private delegate object Getter();

		public WizardTests()
		{
			// A heading, the "Latest news" start marker, two dated stories and the "More news" end
			// marker, matching the settings in WebFunction.
			server.Put("dated", server.Page("Site", "<h1>Site</h1><p>Latest news</p>" +
				"<p>12/01/2003 Wing found</p><p>Searchers found a wing.</p>" +
				"<p>12/02/2003 Talks resume</p><p>The talks resumed.</p><p>More news</p>"));
		}

		public void Dispose()
		{
			server.Dispose();
		}

		private static void AssertInfolets(InfoletCollection infolets)
		{
			Assert.Equal(2, infolets.Count);
			Assert.Equal("Wing found", infolets[0].Title);
			Assert.Equal("Searchers found a wing.", infolets[0].ShortText);
			Assert.Equal(new DateTime(2003, 12, 1), infolets[0].CreatedAt);
			Assert.Equal("Talks resume", infolets[1].Title);
		}

		[Fact]
		public void TheFunctionRunsOnceAndOnItsSchedule()
		{
			WebPageToInfoletsFunction web = ProfileTests.WebFunction(server.Root + "dated");
			// The step list takes as input an Explorer wrapping a new browser.
			web.functions.Input = new Explorer(new InternetExplorerClass());
			web.Run();
			AssertInfolets((InfoletCollection)web.functions.Output);

			// As the program runs it: the function, then its infolets added to a collection.
			InfoletCollection infolets = new InfoletCollection();
			AddToInfoletsFunction add = new AddToInfoletsFunction();
			add.Infolets = infolets;
			FunctionCollection chain = new FunctionCollection();
			chain.Add(web.functions);
			chain.Add(add);
			// The schedule now runs the chain, so each run adds its infolets to the collection.
			web.FunctionSchedule.Function = chain;
			web.FunctionSchedule.On = true;
			// Three seconds at a two-second interval; four infolets means exactly two runs of two
			// stories each.
			Thread.Sleep(3000);
			web.FunctionSchedule.On = false;
			Assert.Equal(4, infolets.Count);
		}

		[Fact]
		public void ALoadedFunctionRunsItsStepsOnce()
		{
			string file = Path.GetTempFileName();
			Profile profile = new Profile();
			profile.Agents2.Add(ProfileTests.WebFunction(server.Root + "dated"));
			profile.Save(file);
			// Load replaces profile with the loaded instance through ref.
			Profile.Load(file, ref profile);
			File.Delete(file);

			WebPageToInfoletsFunction web = (WebPageToInfoletsFunction)profile.Agents2[0];
			web.functions.Input = new Explorer(new InternetExplorerClass());
			// One run after loading still gives just the two stories.
			web.Run();
			AssertInfolets((InfoletCollection)web.functions.Output);
		}

		private static Control Find(Form form, string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		private string Preview(UiThread ui, Form wizard, string control)
		{
			return (string)ui.Run(new Getter(delegate { return Find(wizard, control).Text; }));
		}

		/// <summary>As a user types: into a box that takes input.</summary>
		private void Type(UiThread ui, Form wizard, string control, string text)
		{
			// A disabled box fails the test instead of taking text a user could not type.
			Assert.True((bool)ui.Run(new Getter(delegate { return Find(wizard, control).Enabled; })), control + " takes no input");
			ui.Run(new MethodInvoker(delegate { Find(wizard, control).Text = text; }));
		}

		private void Click(UiThread ui, Form wizard, string button)
		{
			ui.Run(new MethodInvoker(delegate { ((Button)Find(wizard, button)).PerformClick(); }));
		}

		/// <summary>Loads the address on the first page and gives the preview of the page.</summary>
		private string Load(UiThread ui, Form wizard, string url)
		{
			Type(ui, wizard, "textBoxUrl", url);
			Click(ui, wizard, "buttonLoad");
			// Polls for up to ten seconds while the result still starts with "Loading".
			for (int i = 0; i < 100 && Preview(ui, wizard, "richTextBoxResult").StartsWith("Loading"); i++)
				Thread.Sleep(100);
			return Preview(ui, wizard, "richTextBoxResult");
		}

		[Fact]
		public void EachWizardPagePreviewsItsStep()
		{
			UiThread ui = UiThread.Shared;
			WebPageToInfoletsFunction web = new WebPageToInfoletsFunction();
			WizardForm wizard = (WizardForm)ui.Run(new Getter(delegate
			{
				WizardForm w = new WizardForm();
				web.CreateUI(w);
				return w;
			}));
			// As the example opens it.
			ui.Post(new MethodInvoker(delegate { wizard.ShowDialog(); }));

			Assert.StartsWith("Site\r\nLatest news\r\n12/01/2003 Wing found", Load(ui, wizard, server.Root + "dated"));
			// The server answers 404 for an unknown path, which the preview shows as "ERROR".
			Assert.Equal("ERROR", Load(ui, wizard, server.Root + "missing"));

			// After a failed load the next page has no page to preview.
			Click(ui, wizard, "buttonNext");
			Type(ui, wizard, "textBoxRemoveBefore", "Latest news");
			Form page = (Form)ui.Run(new Getter(delegate { return Find(wizard, "StartForm"); }));
			// Checks that the embedded page fits inside the wizard's client width.
			Assert.True((bool)ui.Run(new Getter(delegate { return page.Width <= page.Parent.ClientSize.Width; })), "the page is wider than the wizard");
			// Still "ERROR", because the last load failed.
			Assert.Equal("ERROR", Preview(ui, page, "richTextBoxResult"));
			Click(ui, wizard, "buttonBack");
			Load(ui, wizard, server.Root + "dated");
			// Back, a good load, then Next again: the start page now previews from the first story
			// after the marker.
			Click(ui, wizard, "buttonNext");
			Assert.StartsWith("12/01/2003 Wing found\n", Preview(ui, page, "richTextBoxResult"));

			Click(ui, wizard, "buttonNext");
			page = (Form)ui.Run(new Getter(delegate { return Find(wizard, "StopForm"); }));
			Type(ui, page, "textBoxRemoveAfter", "More news");
			Assert.EndsWith("The talks resumed.\n", Preview(ui, page, "richTextBoxResult"));
			// A marker not on the page gives "ERROR"; it is set back so later pages have input.
			Type(ui, page, "textBoxRemoveAfter", "Not on the page");
			Assert.Equal("ERROR", Preview(ui, page, "richTextBoxResult"));
			Type(ui, page, "textBoxRemoveAfter", "More news");

			Click(ui, wizard, "buttonNext");
			page = (Form)ui.Run(new Getter(delegate { return Find(wizard, "SplitForm"); }));
			Type(ui, page, "comboBoxSplitAt", @"^\d+/\d+/\d+");
			// Each section in the preview ends with a row of six dashes.
			Assert.Equal("12/01/2003 Wing found\nSearchers found a wing.\n------\n12/02/2003 Talks resume\nThe talks resumed.\n------\n",
				Preview(ui, page, "richTextBoxResult"));
			// The trim box shows the step's setting, and a click hands it on.
			CheckBox trim = (CheckBox)Find(page, "checkBoxTrimSections");
			// Index 4 is the split step, the same index WebFunction sets.
			SplitText split = (SplitText)web.Steps[4];
			Assert.True((bool)ui.Run(new Getter(delegate { return trim.Checked; })));
			ui.Run(new MethodInvoker(delegate { trim.Checked = false; }));
			// Unchecking the box on the UI thread changes the step's own setting at once.
			Assert.False(split.TrimSubSections);

			Click(ui, wizard, "buttonNext");
			Type(ui, wizard, "textBoxExpression", @"(?<date>\d+/\d+/\d+) (?<title>[^\n]*)\n(?<contents>[^\n]*)");
			string titles = (string)ui.Run(new Getter(delegate
			{
				ListView list = (ListView)Find(wizard, "listViewResult");
				// An item's Text is the title; the second item's second subitem is its contents.
				return list.Items.Count + " " + list.Items[0].Text + " / " + list.Items[1].SubItems[1].Text;
			}));
			Assert.Equal("2 Wing found / The talks resumed.", titles);

			Click(ui, wizard, "buttonNext");
			ui.Run(new MethodInvoker(delegate { ((NumericUpDown)Find(wizard, "numericUpDownInterval")).Value = 2; }));
			Click(ui, wizard, "buttonFinish");
			// DialogResult is read from the test thread after Finish has closed the dialog.
			Assert.Equal(DialogResult.OK, wizard.DialogResult);
			Assert.Equal(TimeSpan.FromSeconds(2), web.FunctionSchedule.Interval);
			// The wizard-built function gives the same infolets as the one WebFunction sets up.
			web.Run();
			AssertInfolets((InfoletCollection)web.functions.Output);
		}
	}
}
