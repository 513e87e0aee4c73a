/*
 * Wraps an Internet Explorer window. When a document finishes loading, the window passes it to an
 * InternetRecorder and then raises DocumentComplete. The window can also be shown or hidden, and
 * it returns the stored location.
 */
using System;
using SystemForms = System.Windows.Forms;
using SHDocVw;
using mshtml;
using Sollanor.CallaDex;

namespace Sollanor.Internet
{
	public class BrowseUrl
	{
		public delegate void BrowseFinishedEvent();
		public event BrowseFinishedEvent BrowseFinished;

		private SHDocVw.InternetExplorerClass browser;
		private string lastUrl = null;
		private InternetRecorder recorder;
		public delegate void DocumentCompletedEvent();
		public event DocumentCompletedEvent DocumentComplete;

		public BrowseUrl()
		{
			this.browser = new SHDocVw.InternetExplorerClass();
			this.recorder = new InternetRecorder();
			this.browser.DocumentComplete += new DWebBrowserEvents2_DocumentCompleteEventHandler(this.OnDocumentComplete);
		}

		public void Navigate(string url)
		{
			object o = null;
			this.lastUrl = url;
			this.browser.Navigate(url, ref o, ref o, ref o, ref o);
		}

		private void OnDocumentComplete(object source, ref object e)
		{
			// DocumentComplete also fires for each frame, so only READYSTATE_COMPLETE counts as
			// the whole page being loaded.
			if(this.browser.ReadyState==tagREADYSTATE.READYSTATE_COMPLETE)
			{
				this.recorder.Process(this.browser.Document as IHTMLDocument);
				if(DocumentComplete!=null)
				{
					DocumentComplete();
				}
			}
		}

		/// <summary>
		/// Returns the url of the document.
		/// </summary>
		public string LocationURL
		{
			get
			{
				if (this.lastUrl==null)
				{
					throw new Exception("No URL stored! Use Navigate before retrieving URL.");
				}
				return lastUrl;
			}
		}

		public void Show()
		{
			this.browser.Visible = true;
		}

		public void Hide()
		{
			this.browser.Visible = false;
		}
	}
}
