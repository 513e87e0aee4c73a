/*
 * Drives a real browser against the local PageServer. It checks BrowseUrl navigation and checks
 * that page events reach BrowserInternalEventsHandler and InternetRecorder in order. Each test
 * gets its own server with a form page and a link target; Dispose stops it. The recorded steps are
 * checked as functions, and the link step is replayed.
 */
using System;
using System.Collections;
using System.Threading;
using mshtml;
using SHDocVw;
using Sollanor.CallaDex;
using Sollanor.Internet;
using Xunit;

namespace Sollanor.Tests
{
	public class RecorderTests : IDisposable
	{
		private PageServer server = new PageServer();

		public RecorderTests()
		{
			server.Put("form", server.Page("Form", "<a href='other'>Other page</a>" +
				"<form name='search' action='echo'><input name='q' value='moon'></form>"));
			server.Put("other", server.Page("Other", "<p>The other page</p>"));
		}

		public void Dispose()
		{
			server.Dispose();
		}

		[Fact]
		public void BrowseUrlNavigatesAndTellsTheAddress()
		{
			BrowseUrl browse = new BrowseUrl();
			// Reading LocationURL before any Navigate throws, with a message pointing to Navigate.
			Assert.Contains("Use Navigate", Assert.Throws<Exception>(delegate { string url = browse.LocationURL; }).Message);
			ManualResetEvent done = new ManualResetEvent(false);
			browse.DocumentComplete += delegate { done.Set(); };
			browse.Show();
			browse.Navigate(server.Root + "other");
			// DocumentComplete sets the event; the test gives it ten seconds.
			Assert.True(done.WaitOne(10000));
			Assert.Equal(server.Root + "other", browse.LocationURL);
			browse.Hide();
		}

		[Fact]
		public void ThePagesEventsAreHeardAndRecordedInOrder()
		{
			InternetExplorerClass ie = new InternetExplorerClass();
			// The document is taken only after the load is reported done, so the hooks attach to
			// the finished page.
			Assert.True(new Explorer(ie).SynchronizedNavigate(server.Root + "form"));
			IHTMLDocument doc = (IHTMLDocument)ie.Document;

			ArrayList heard = new ArrayList();
			BrowserInternalEventsHandler handler = new BrowserInternalEventsHandler();
			handler.ElementClick += delegate(string url) { heard.Add("click " + url); };
			handler.FormSubmit += delegate(string form) { heard.Add("submit " + form); };
			handler.InputChange += delegate(string input, string text) { heard.Add("input " + input + "=" + text); };
			// Handler and recorder attach to the same document before any change, so both see the
			// same events.
			handler.Process(doc);
			InternetRecorder recorder = new InternetRecorder();
			recorder.Process(doc);

			// Values are set in their own pass, before the second pass submits and clicks.
			foreach (IHTMLElement e in ((IHTMLDocument2)doc).all)
			{
				if (e is IHTMLInputElement)
					((IHTMLInputElement)e).value = "comet";
			}
			foreach (IHTMLElement e in ((IHTMLDocument2)doc).all)
			{
				if (e is IHTMLFormElement)
					((IHTMLFormElement)e).submit();
				if (e is IHTMLAnchorElement)
					e.click();
			}

			// Order follows the loops: the value change first, then the anchor and the form in
			// document order.
			Assert.Equal(new object[] {"input q=comet", "click " + server.Root + "other", "submit search"}, heard.ToArray());
			// The recorder turns the three events into a fill step, a follow step and a submit
			// step, in that order.
			Assert.Equal(3, recorder.Functions.Count);
			FillHtmlInput fill = (FillHtmlInput)recorder.Functions[0];
			Assert.Equal("q", fill.InputName);
			Assert.Equal("comet", fill.NewText);
			Assert.Equal(server.Root + "other", ((FollowHtmlLink)recorder.Functions[1]).LinkText);
			Assert.Equal("search", ((SubmitHtmlForm)recorder.Functions[2]).FormName);

			// Run on the page where the click happened, the recorded link step follows that link.
			for (int i = 0; i < 100 && ie.Busy; i++)
				Thread.Sleep(100);
			// Moves the browser to the echo page before the replay, so arriving at the other page
			// proves the step ran.
			Assert.True(new Explorer(ie).SynchronizedNavigate(server.Root + "echo"));
			// doc is still the form page's document captured earlier, which holds the link.
			recorder.Functions[1].Input = doc;
			recorder.Functions[1].Run();
			for (int i = 0; i < 100 && ((IHTMLDocument2)ie.Document).url != server.Root + "other"; i++)
				Thread.Sleep(100);
			Assert.Equal(server.Root + "other", ((IHTMLDocument2)ie.Document).url);
		}
	}
}
