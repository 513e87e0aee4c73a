/*
 * Stand-in for Internet Explorer's automation library (SHDocVw), which this machine lacks.
 * Navigate returns at once; a worker then loads the page over http from this machine (or a file),
 * builds the mshtml stand-in's page model and raises DocumentComplete, or NavigateError when the
 * load fails. As in the real browser, each frame's DocumentComplete comes first, while the page is
 * not yet complete. A link click or form submit in the page loads the next page the same way.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using mshtml;

namespace SHDocVw
{
	public enum tagREADYSTATE
	{
		READYSTATE_UNINITIALIZED = 0,
		READYSTATE_LOADING = 1,
		READYSTATE_LOADED = 2,
		READYSTATE_INTERACTIVE = 3,
		READYSTATE_COMPLETE = 4
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel);

	public interface IWebBrowser
	{
		object Document { get; }
		bool Busy { get; }
		void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
		void GoBack();
	}

	public interface InternetExplorer : IWebBrowser
	{
		event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
		tagREADYSTATE ReadyState { get; }
		bool Visible { get; set; }
	}

	/// <summary>
	/// Loads pages and keeps the history; Browser and its AxSHDocVw twin tell their own listeners.
	/// </summary>
	public class PageLoader
	{
		public HTMLDocumentClass Document = null;
		public tagREADYSTATE ReadyState = tagREADYSTATE.READYSTATE_UNINITIALIZED;
		private System.Collections.ArrayList history = new System.Collections.ArrayList();

		/// <summary>Raised on the loading thread: the address, and the page or null on an error; frames first.</summary>
		public delegate void LoadedHandler(string url, HTMLDocumentClass doc, int status);
		public event LoadedHandler Loaded;

		public static string Complete(string url)
		{
			if (url.IndexOf("://") < 0 && !Path.IsPathRooted(url) && !url.StartsWith("about:"))
				return "http://" + url;
			return url;
		}

		public void Navigate(string url, string postData)
		{
			url = Complete(url);
			Busy = true;
			ReadyState = tagREADYSTATE.READYSTATE_LOADING;
			pendingUrl = url;
			pendingPost = postData;
			Thread worker = new Thread(new ThreadStart(this.LoadPending));
			worker.IsBackground = true;
			worker.Start();
		}

		public void GoBack()
		{
			if (history.Count < 2)
				throw new Exception("No page to go back to.");
			history.RemoveAt(history.Count - 1);
			string url = (string)history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
			Navigate(url, null);
		}

		private string pendingUrl;
		private string pendingPost;

		private void LoadPending()
		{
			Load(pendingUrl, pendingPost);
		}

		/// <summary>From Navigate until the listeners have heard how it ended.</summary>
		public bool Busy = false;

		private void Load(string url, string postData)
		{
			int status;
			string source = Fetch(url, postData, out status);
			HTMLDocumentClass doc = null;
			if (source != null)
			{
				doc = new HTMLDocumentClass(source, url);
				ReadyState = tagREADYSTATE.READYSTATE_INTERACTIVE;
				foreach (IHTMLElement frame in (IHTMLElementCollection)doc.all)
				{
					string src = frame is IHTMLFrameElement ? ((HTMLElement)frame).Source : null;
					if (src == null)
						continue;
					string frameSource = Fetch(src, null, out status);
					if (frameSource != null && Loaded != null)
						Loaded(src, new HTMLDocumentClass(frameSource, src), 0);
				}
				doc.NavigateRequested += new HTMLNavigateHandler(this.Navigate);
				Document = doc;
				history.Add(url);
			}
			ReadyState = tagREADYSTATE.READYSTATE_COMPLETE;
			if (Loaded != null)
				Loaded(url, doc, status);
			Busy = false;
		}

		private static string Fetch(string url, string postData, out int status)
		{
			string source;
			status = 0;
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					WebClient client = new WebClient();
					client.Encoding = Encoding.UTF8;
					if (postData != null)
					{
						client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						source = client.UploadString(url, postData);
					}
					else
						source = client.DownloadString(url);
				}
				else if (url.StartsWith("about:"))
					source = "";
				else
					source = File.ReadAllText(new Uri(url).LocalPath);
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				status = response == null ? -1 : (int)response.StatusCode;
				source = null;
			}
			catch (Exception)
			{
				status = -1;
				source = null;
			}
			return source;
		}
	}

	public class InternetExplorerClass : InternetExplorer
	{
		private PageLoader loader = new PageLoader();
		private bool visible = false;

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		public InternetExplorerClass()
		{
			loader.Loaded += new PageLoader.LoadedHandler(this.OnLoaded);
		}

		private void OnLoaded(string url, HTMLDocumentClass doc, int status)
		{
			object address = url;
			if (doc != null)
			{
				if (DocumentComplete != null)
					DocumentComplete(this, ref address);
			}
			else if (NavigateError != null)
			{
				object frame = null;
				object code = status;
				bool cancel = false;
				NavigateError(this, ref address, ref frame, ref code, ref cancel);
			}
		}

		public object Document
		{
			get { return loader.Document; }
		}

		public bool Busy
		{
			get { return loader.Busy; }
		}

		public tagREADYSTATE ReadyState
		{
			get { return loader.ReadyState; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			loader.Navigate(URL, PostData as string);
		}

		public void GoBack()
		{
			loader.GoBack();
		}
	}
}
