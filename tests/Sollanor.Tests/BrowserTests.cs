/*
 * Drives the browser wrappers against pages served locally: the Explorer facade over a separate
 * Internet Explorer and over the embedded control, the WebBrowser form, the page-watching agent,
 * link following, the chained page steps, text extraction and the element-shadow tree with its
 * mutation and crossover. Each test gets its own PageServer, seeded with the same pages. Tests
 * that use the embedded control create and call it through the shared UI thread's Run, and read
 * results back through CreateInvoker.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AxSHDocVw;
using mshtml;
using SHDocVw;
using Sollanor.CallaDex;
using Sollanor.Internet;
using Xunit;
using WebBrowser = Sollanor.Internet.WebBrowser;

namespace Sollanor.Tests
{
	public class BrowserTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh server and Dispose
		/// shuts it down.
		/// </summary>
		private PageServer server = new PageServer();

		public BrowserTests()
		{
			// The news page holds one heading, a paragraph with a link, a two-row table and a form
			// named search. The form has input q, which defaults to moon, and a submit named go.
			// It also has two links to other, one of them with a trailing space in "Next ". That
			// makes three anchors in all.
			server.Put("news", server.Page("News",
				"<h1>Latest news</h1><p>Wing found <a href='wing'>Read more</a> today</p>" +
				"<table><tr><td>row one</td></tr><tr><td>row two</td></tr></table>" +
				"<form name='search' action='echo'><input name='q' value='moon'><input type='submit' name='go'></form>" +
				"<a href='other'>Other page</a> <a href='other'>Next </a><div>The end</div>"));
			server.Put("other", server.Page("Other", "<p>The other page</p>"));
			// The iframe loads a second page inside this one, so the WebBrowser test can check
			// that only the requested page is reported complete.
			server.Put("framed", server.Page("Framed", "<p>Outer</p><iframe src='other'></iframe>"));
		}

		public void Dispose()
		{
			server.Dispose();
		}

		/// <summary>
		/// Opens a new Internet Explorer instance for each call and fails the test if the page does
		/// not load.
		/// </summary>
		private Explorer LoadedExplorer(string page)
		{
			Explorer exp = new Explorer(new InternetExplorerClass());
			Assert.True(exp.SynchronizedNavigate(server.Root + page));
			return exp;
		}

		[Fact]
		public void ExplorerOverInternetExplorer()
		{
			InternetExplorerClass ie = new InternetExplorerClass();
			Explorer exp = new Explorer(ie);
			int completed = 0, failed = 0;
			// These counts are checked at the end: three completions (news, other, and news again
			// after Back) and one failure.
			exp.DocumentComplete += delegate { completed++; };
			exp.NavigateError += delegate { failed++; };

			Assert.True(exp.SynchronizedNavigate(server.Root + "news"));
			Assert.True(exp.ReadyState);
			// Block elements are joined by CRLF, while the link text stays inline within its
			// paragraph.
			Assert.Contains("Wing found Read more today\r\nrow one\r\nrow two", exp.InnerText);
			Assert.Contains("<h1>Latest news</h1>", exp.InnerHtml);
			Explorer.AnchorCollection anchors = exp.GetAnchors();
			Assert.Equal(3, anchors.Count);
			Assert.Equal("Read more", anchors[0].Text);
			// The relative href is given back as an absolute address under the server root.
			Assert.Equal(server.Root + "wing", anchors[0].Url);
			InternetExplorer browser;
			exp.GetBrowser(out browser);
			Assert.Same(ie, browser);

			// The body is replaced in place with no navigation, so no DocumentComplete is counted
			// for it.
			exp.SetHtmlBody("<p>Replaced</p>");
			Assert.Equal("Replaced", exp.InnerText);

			Assert.True(exp.SynchronizedNavigate(server.Root + "other"));
			Assert.Contains("The other page", exp.InnerText);
			// Back returns before the page has loaded, so the loop polls until the browser is
			// ready and the news text is back.
			exp.Back();
			while (!exp.ReadyState || exp.InnerText.IndexOf("Latest news") < 0)
				Thread.Sleep(50);

			// A missing page makes the navigation return false and raises NavigateError, but not
			// DocumentComplete.
			Assert.False(exp.SynchronizedNavigate(server.Root + "missing"));
			Assert.Equal(3, completed);
			Assert.Equal(1, failed);
		}

		[Fact]
		public void ExplorerOverTheEmbeddedControl()
		{
			UiThread ui = UiThread.Shared;
			{
				// The ActiveX control has to be created and used on the UI thread, so it is built
				// there through Run.
				AxWebBrowser ax = (AxWebBrowser)ui.Run(new CreateInvoker(delegate { return new AxWebBrowser(); }));
				Explorer exp = (Explorer)ui.Run(new CreateInvoker(delegate { return new Explorer(ax); }));
				Assert.True(exp.SynchronizedNavigate(server.Root + "news"));
				Assert.Contains("Latest news", exp.InnerText);
				Assert.Equal(server.Root + "news", exp.Url);
				Assert.Same(ax, ui.Run(new CreateInvoker(delegate { return exp.GetOcx(); })));
				AxWebBrowser browser;
				exp.GetBrowser(out browser);
				Assert.Same(ax, browser);
				// An address with no scheme, pointing to a closed port, fails.
				Assert.False(exp.SynchronizedNavigate("localhost:1/nothing"));
				// Asking for an InternetExplorer when the wrapped browser is the embedded control
				// throws.
				Assert.Throws<Exception>(delegate { InternetExplorer ie; exp.GetBrowser(out ie); });

				// From the control's own thread too.
				Assert.True((bool)ui.Run(new CreateInvoker(delegate { return exp.SynchronizedNavigate(server.Root + "other"); })));
				Assert.Contains("The other page", exp.InnerText);
			}
		}

		/// <summary>
		/// Returns object so that Run can hand back a value made on the UI thread.
		/// </summary>
		private delegate object CreateInvoker();

		[Fact]
		public void WebBrowserFormLoadsOnlyTheRequestedPage()
		{
			UiThread ui = UiThread.Shared;
			{
				WebBrowser browser = (WebBrowser)ui.Run(new CreateInvoker(delegate { return new WebBrowser(); }));
				AutoResetEvent done = new AutoResetEvent(false);
				int completed = 0, failed = 0;
				browser.DocumentComplete += delegate { completed++; done.Set(); };
				browser.NavigateError += delegate { failed++; done.Set(); };
				WebControlVB6.EventHandlerClass handler = new WebControlVB6.EventHandlerClass();
				string clicked = null;
				handler.ElementClicked += delegate(string name) { clicked = name; };
				browser.EventHandler = handler;

				// The scheme is stripped here; Navigate is expected to load the address without
				// it.
				string address = server.Root.Substring("http://".Length) + "framed";
				browser.Navigate(address);
				// A second Navigate while the first is still pending throws.
				Assert.Throws<Exception>(delegate { browser.Navigate(address); });
				Assert.True(done.WaitOne(10000));
				// The pause lets any late completion from the iframe arrive. The count staying at
				// 1 shows only the requested page is reported.
				Thread.Sleep(300);
				Assert.Equal(1, completed);
				Assert.Contains("Outer", browser.Document.body.innerText);

				// The handler got the page: a click in it is heard.
				foreach (IHTMLElement e in browser.Document.all)
					if (e.tagName == "P")
						e.click();
				Assert.Equal("P", clicked);

				// A failed navigation sets the event through NavigateError and leaves the
				// completion count at 1.
				browser.Navigate(server.Root + "missing");
				Assert.True(done.WaitOne(10000));
				Assert.Equal(1, failed);
				Assert.Equal(1, completed);

				// An address with another scheme than http.
				string file = System.IO.Path.GetTempFileName();
				System.IO.File.WriteAllText(file, server.Page("File", "<p>From a file</p>"));
				browser.Navigate(new Uri(file).AbsoluteUri);
				Assert.True(done.WaitOne(10000));
				System.IO.File.Delete(file);
				Assert.Equal(2, completed);
			}
		}

		[Fact]
		public void WebPageAgentReportsNewAndChangedPages()
		{
			server.Put("agent", server.Page("Agent", "<p>First</p>"));
			UiThread ui = UiThread.Shared;
			{
				// The agents raise their events while this thread reads the lists, so the lists
				// are synchronized.
				System.Collections.ArrayList found = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
				System.Collections.ArrayList quietFound = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
				WebPageAgent agent = (WebPageAgent)ui.Run(new CreateInvoker(delegate
				{
					WebPageAgent a = new WebPageAgent(server.Root + "agent");
					a.Interval = 1;
					a.NewWebPageFound += delegate(IHTMLDocument2 doc) { found.Add(doc.body.innerText); };
					return a;
				}));
				// One that nobody hears at first still keeps the page it saw.
				WebPageAgent quiet = (WebPageAgent)ui.Run(new CreateInvoker(delegate
				{
					WebPageAgent a = new WebPageAgent(server.Root + "agent");
					a.Interval = 1;
					return a;
				}));
				// Polls for up to 15 seconds for the first report.
				for (int i = 0; i < 150 && found.Count == 0; i++)
					Thread.Sleep(100);
				Assert.Equal(new object[] {"First"}, found.ToArray());
				// While the page stays unchanged, no further report comes.
				Thread.Sleep(2500);
				Assert.Equal(1, found.Count);
				// The quiet agent has already seen "First", so subscribing late does not replay
				// it.
				quiet.NewWebPageFound += delegate(IHTMLDocument2 doc) { quietFound.Add(doc.body.innerText); };
				Thread.Sleep(1500);
				Assert.Empty(quietFound);

				// Changing the page makes both agents report the new text.
				server.Put("agent", server.Page("Agent", "<p>Second</p>"));
				for (int i = 0; i < 50 && found.Count == 1; i++)
					Thread.Sleep(100);
				Assert.Equal("Second", found[1]);
				for (int i = 0; i < 50 && quietFound.Count == 0; i++)
					Thread.Sleep(100);
				quiet.Stop();
				Assert.Equal(new object[] {"Second"}, quietFound.ToArray());

				// After Stop, a later change is not reported.
				agent.Stop();
				server.Put("agent", server.Page("Agent", "<p>Third</p>"));
				Thread.Sleep(2500);
				Assert.Equal(2, found.Count);
			}
		}

		[Fact]
		public void FollowLinkFollowsTheLinkWithThatExactText()
		{
			UiThread ui = UiThread.Shared;
			{
				WebBrowser browser = (WebBrowser)ui.Run(new CreateInvoker(delegate { return new WebBrowser(); }));
				ManualResetEvent loaded = new ManualResetEvent(false);
				browser.DocumentComplete += delegate { loaded.Set(); };
				browser.Navigate(server.Root + "news");
				Assert.True(loaded.WaitOne(10000));

				int acted = 0;
				ManualResetEvent done = new ManualResetEvent(false);
				// No link's text is exactly "Other", so this follower never raises Acted. The
				// final count of 1 comes from the second follower alone.
				FollowLink none = new FollowLink("Other");
				none.Acted += delegate { acted++; };
				ui.Run(new MethodInvoker(delegate { none.Act(browser); }));

				// Of two links with that text, the first is followed, once.
				server.Put("twice", server.Page("Twice", "<a href='other'>Other page</a> <a href='news'>Other page</a>"));
				loaded.Reset();
				browser.Navigate(server.Root + "twice");
				Assert.True(loaded.WaitOne(10000));
				FollowLink follow = new FollowLink("Other page");
				follow.Acted += delegate { acted++; done.Set(); };
				ui.Run(new MethodInvoker(delegate { follow.Act(browser); }));
				Assert.True(done.WaitOne(10000));
				// The pause gives a second follow time to be counted. The body text shows the
				// first link, to other, was taken.
				Thread.Sleep(500);
				Assert.Equal(1, acted);
				Assert.Equal("The other page", browser.Document.body.innerText);
			}
		}

		[Fact]
		public void NavigateAndExtractThePageText()
		{
			NavigateHtml navigate = new NavigateHtml();
			navigate.URL = server.Root + "news";
			navigate.Input = new Explorer(new InternetExplorerClass());
			ExtractWebPageText extract = new ExtractWebPageText();
			// The navigate step's result feeds the extract step, and the collection's Output ends
			// up as the extracted Text.
			FunctionCollection steps = new FunctionCollection();
			steps.Add(navigate);
			steps.Add(extract);
			steps.Run();
			Text text = (Text)steps.Output;
			Assert.Equal("Latest news", text[0]);
			// Index 0 is the heading and index 3 is the table's second row.
			Assert.Equal("row two", text[3]);

			navigate.URL = server.Root + "missing";
			// Output is cleared first, so the null shows that the failed navigation set no output.
			navigate.Output = null;
			navigate.Run();
			Assert.Null(navigate.Output);
		}

		[Fact]
		public void PageSteps()
		{
			InternetExplorerClass ie = new InternetExplorerClass();
			Explorer exp = new Explorer(ie);
			Assert.True(exp.SynchronizedNavigate(server.Root + "news"));

			ExtractHtmlDocument extract = new ExtractHtmlDocument();
			extract.Input = ie.Document;
			extract.Run();
			// The step passes on the very document object it was given.
			Assert.Same(ie.Document, extract.Output);

			FillHtmlInput fill = new FillHtmlInput();
			fill.InputName = "q";
			fill.NewText = "comet tail";
			fill.Input = exp;
			fill.Run();
			Assert.Same(exp, fill.Output);
			SubmitHtmlForm submit = new SubmitHtmlForm();
			submit.FormName = "search";
			submit.Input = exp;
			submit.Run();
			Assert.Same(exp, submit.Output);
			// The echo page is already loaded when Run returns, and it shows the filled value.
			Assert.Equal("Got ?q=comet tail", exp.InnerText);

			Assert.True(exp.SynchronizedNavigate(server.Root + "news"));
			PushHtmlButton push = new PushHtmlButton();
			push.ButtonName = "go";
			push.Input = ie.Document;
			// The go button submits the form's default value. WaitForDocumentComplete then gives
			// the loaded document.
			push.Run();
			Assert.NotNull(push.Output);
			WaitForDocumentComplete wait = new WaitForDocumentComplete();
			wait.Input = ie;
			wait.Run();
			Assert.Equal("Got ?q=moon", ((IHTMLDocument2)wait.Output).body.innerText);

			Assert.True(exp.SynchronizedNavigate(server.Root + "news"));
			FollowHtmlLink link = new FollowHtmlLink();
			link.LinkText = "Other page";
			link.Input = ie.Document;
			link.Run();
			Assert.NotNull(link.Output);
			wait.Run();
			Assert.Equal("The other page", ((IHTMLDocument2)wait.Output).body.innerText);

			link.Output = null;
			// No link on the other page has exactly this text, so Output stays null.
			link.LinkText = "Other";
			link.Input = wait.Output;
			link.Run();
			Assert.Null(link.Output);
		}

		[Fact]
		public void GetTextPutsEachLinksAddressAfterItsText()
		{
			Explorer exp = LoadedExplorer("news");
			InternetExplorer ie;
			exp.GetBrowser(out ie);
			// Each link's text is followed by its absolute address on a line of its own. The
			// trailing space of "Next " is dropped.
			Text text = Algorithms.GetText((IHTMLDocument2)ie.Document);
			string s = text.ToString();
			Assert.Contains("Wing found Read more\n" + server.Root + "wing\n today", s);
			Assert.Contains("Next\n" + server.Root + "other\n", s);
			Assert.EndsWith("The end\n", s);
		}

		[Fact]
		public void ElementShadowsBuildThePageWithoutHiddenParts()
		{
			Explorer exp = LoadedExplorer("news");
			HTMLElementShadow shadow = new HTMLElementShadow(exp.Document2);
			// The tree mirrors the DOM, and its text starts with the root tag and its visible and
			// hidden counts.
			Assert.StartsWith("HTML [ visible = 1, hidden = 0]", shadow.ToString());
			// BODY follows HEAD, and in the body the table follows the h1 and the p.
			HTMLElementShadow body = shadow.Children[1];
			HTMLElementShadow table = body.Children[2];
			Assert.Equal("TABLE", table.Element.tagName);
			table.Children[0].Visible = false;
			// Hiding a row marks every node below it as Hidden.
			Assert.True(table.Children[0].Children[0].Hidden);

			// A new document is built without the hidden row, while the loaded page keeps it.
			IHTMLDocument2 built = shadow.BuildHTMLDocument();
			Assert.DoesNotContain("row one", built.body.innerText);
			Assert.Contains("row two", built.body.innerText);
			Assert.Contains("row one", exp.InnerText);

			HTMLElementShadow copy = new HTMLElementShadow(shadow);
			Assert.Equal(shadow.ToString(), copy.ToString());

			// A shadow with more parts than its page, as after a crossover, still builds once its
			// message is closed.
			body.Children.Add(new HTMLElementShadow());
			object result = null;
			UiThread ui = UiThread.Shared;
			ui.Post(new MethodInvoker(delegate
			{
				try { result = shadow.BuildHTMLDocument(); }
				catch (Exception e) { result = e; }
			}));
			for (int i = 0; i < 100 && result == null; i++)
			{
				Thread.Sleep(100);
				ui.Run(new MethodInvoker(delegate
				{
					foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
						if (form.GetType().Name == "MessageBoxForm")
							form.Close();
				}));
			}
			Assert.IsAssignableFrom<IHTMLDocument2>(result);
		}

		/// <summary>
		/// Counts every node in the tree, the root included.
		/// </summary>
		private static int Count(HTMLElementShadow s)
		{
			int n = 1;
			foreach (HTMLElementShadow child in s.Children)
				n += Count(child);
			return n;
		}

		private static int Invisible(HTMLElementShadow s)
		{
			int n = s.Visible ? 0 : 1;
			foreach (HTMLElementShadow child in s.Children)
				n += Invisible(child);
			return n;
		}

		/// <summary>Whether a tree holds an element of another tree.</summary>
		private static bool Shares(HTMLElementShadow tree, HTMLElementShadow from)
		{
			// The root of from, which has no Parent, is left out, so a shared root alone does not
			// count.
			if (Holds(tree, from.Element) && from.Parent != null)
				return true;
			foreach (HTMLElementShadow child in from.Children)
				if (Shares(tree, child))
					return true;
			return false;
		}

		private static bool Holds(HTMLElementShadow tree, IHTMLElement element)
		{
			// Elements are matched by reference.
			if (tree.Element == element)
				return true;
			foreach (HTMLElementShadow child in tree.Children)
				if (Holds(child, element))
					return true;
			return false;
		}

		[Fact]
		public void MutateAndCrossover()
		{
			HTMLElementShadow news = new HTMLElementShadow(LoadedExplorer("news").Document2);
			HTMLElementShadow other = new HTMLElementShadow(LoadedExplorer("other").Document2);

			HTMLElementShadowOperations.Mutate(news);
			// On the news page a mutation hides exactly one node.
			Assert.Equal(1, Invisible(news));
			// A page without tables, rows or frames has nothing to mutate.
			HTMLElementShadowOperations.Mutate(other);
			Assert.Equal(0, Invisible(other));

			HTMLElementShadow child1, child2;
			HTMLElementShadowOperations.Crossover(news, other, out child1, out child2);
			// Crossover exchanges subtrees, so the two children together keep the parents' node
			// count.
			Assert.Equal(Count(news) + Count(other), Count(child1) + Count(child2));
			// Each child holds some non-root element of the other parent.
			Assert.True(Shares(child1, other) && Shares(child2, news));
			Assert.Equal(news.ToString(), new HTMLElementShadow(news).ToString());
		}
	}
}
