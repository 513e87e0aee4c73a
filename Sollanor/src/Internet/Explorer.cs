/*
 * Drives an embedded WebBrowser control, or an InternetExplorer object when one is held.
 * SynchronizedNavigate starts Navigate on a pool thread and blocks on okEvent or errEvent, which
 * the completion and error handlers set; on the control's own thread it lets its messages through
 * while it waits. Page reads and writes go through the Document properties.
 * They are marshalled to the control's thread with Invoke when the caller is elsewhere; several
 * other members throw instead.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;
using SHDocVw;
using AxSHDocVw;
using mshtml;

namespace Sollanor.Internet
{
	/// <summary>
	/// Mostly just a wrapper.
	/// </summary>
	public class Explorer
	{
		public class Anchor
		{
			public string Text = "";
			public string Url = "";

			public Anchor(string text, string url)
			{
				this.Text = text;
				this.Url = url;
			}
		}

		/// <summary>
		/// Typed wrapper over an ArrayList of Anchor objects, kept in insertion order.
		/// </summary>
		public class AnchorCollection : ICollection
		{
			public void Add(Anchor anchor)
			{
				this.col.Add(anchor);
			}

			public void Remove(Anchor anchor)
			{
				this.col.Remove(anchor);
			}

			public int Count
			{
				get
				{
					return this.col.Count;
				}
			}

			public Anchor this[int index]
			{
				get
				{
					return (Anchor)this.col[index];
				}
			}

			public void Clear()
			{
				this.col.Clear();
			}

			/// <summary>
			/// Copies into a new array, so later changes to the collection do not alter the result.
			/// An empty collection gives a zero-length array.
			/// </summary>
			public Anchor[] GetAnchors()
			{
				Anchor[] anchors = new Anchor[this.Count];
				for (int i=0; i<this.Count; i++)
				{
					anchors[i] = this[i];
				}
				
				return anchors;
			}

			#region ICollection Members

			public void CopyTo(Array array, int index)
			{
				col.CopyTo(array, index);
			}

			public bool IsSynchronized
			{
				get
				{
					// It takes no lock of its own.
					return false;
				}
			}

			public object SyncRoot
			{
				get
				{
					return this;
				}
			}

			#endregion

			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return col.GetEnumerator();
			}

			#endregion

			private ArrayList col = new ArrayList();
		}

		public delegate void ExplorerEventHandler();
		/// <summary>
		/// Both carry no arguments, so subscribers read Url or the page members afterwards.
		/// </summary>
		public event ExplorerEventHandler DocumentComplete;
		public event ExplorerEventHandler NavigateError;

		private SHDocVw.InternetExplorer ie = null;
		private IHTMLDocument doc = null;
		private IHTMLDocument2 doc2 = null;
		private AxSHDocVw.AxWebBrowser ie2 = null;
		/// <summary>
		/// Holds the address passed to SynchronizedNavigate, then the address reported by the last
		/// completed document. NavigateThread reads it.
		/// </summary>
		private string url;

		private void OnDocumentCompleteIE(object source, ref object e)
		{
			// Ignores the per-frame completions that arrive before the whole page is ready.
			if (this.ie.ReadyState==tagREADYSTATE.READYSTATE_COMPLETE)
			{
				// Set first, as the control's handler does: a subscriber may start the next
				// SynchronizedNavigate, which must not see this page's completion.
				this.okEvent.Set();

				if (this.DocumentComplete!=null)
				{
					DocumentComplete();
				}
			}
		}

		private void OnNavigateErrorIE(object source, ref object targetFrameName, ref object statusCode, ref object o3, ref bool cancel)
		{
			if (this.NavigateError!=null)
			{
				NavigateError();
			}
			
			// Setting cancel stops the browser from showing its own error page for the failed
			// address.
			cancel = true;

			this.errEvent.Set();
		}

		/// <summary>
		/// okEvent marks a completed page, errEvent a navigation error, and startedEvent a running
		/// navigation worker. All three stay signalled until SynchronizedNavigate resets them.
		/// </summary>
		private readonly ManualResetEvent okEvent = new ManualResetEvent(false);
		private readonly ManualResetEvent errEvent = new ManualResetEvent(false);
		private readonly ManualResetEvent startedEvent = new ManualResetEvent(false);
				
		public Explorer(AxWebBrowser browser)
		{
			this.ie2 = browser;
			this.ie2.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.OnDocumentCompleteAx);
			this.ie2.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateErrorAx);
		}

		public Explorer(InternetExplorer browser)
		{
			this.ie = browser;
			this.ie.DocumentComplete += new SHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.OnDocumentCompleteIE);
			this.ie.NavigateError += new SHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateErrorIE);
		}

		private void OnDocumentCompleteAx(object source, DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			if (source==this.ie2)
			{
				if (this.ie2.InvokeRequired)
				{
					throw new Exception("Invoke required in Explorer!");
				}

				// As in the IE handler, frame completions are skipped until the whole page is
				// ready.
				if (this.ie2.ReadyState==tagREADYSTATE.READYSTATE_COMPLETE)
				{
					url = (string)e.uRL;
					this.okEvent.Set();

					if (this.DocumentComplete!=null)
					{
						DocumentComplete();
					}
				}
			}
		}

		private void OnNavigateErrorAx(object source, DWebBrowserEvents2_NavigateErrorEvent e)
		{
			if (source==this.ie2)
			{
				if (this.ie2.InvokeRequired)
				{
					throw new Exception("Invoke required in Explorer!");
				}
				
				// errEvent is set before subscribers run, so a waiting SynchronizedNavigate may
				// return false while NavigateError handlers still execute.
				errEvent.Set();
				e.cancel = true;
				if (this.NavigateError!=null)
				{
					NavigateError();
				}
			}
		}

		/// <summary>
		/// Re-reads the document on each access and caches it in doc2. When both browser objects
		/// are set, the control's document replaces the InternetExplorer one.
		/// </summary>
		public IHTMLDocument2 Document2
		{
			get
			{
				if (this.ie!=null)
				{
					this.doc2 = (IHTMLDocument2)this.ie.Document;
				}

				if (this.ie2!=null)
				{
					if (this.ie2.InvokeRequired)
					{
						throw new Exception("Invoke required 1");
					}
					
					this.doc2 = (IHTMLDocument2)this.ie2.Document;
				}
				
				return this.doc2;
			}
		}
		
		/// <summary>
		/// Unlike Document2, this checks the InternetExplorer object first and throws when neither
		/// browser object is set.
		/// </summary>
		private IHTMLDocument3 Document3
		{
			get
			{
				if (this.ie!=null)
				{
					return (mshtml.IHTMLDocument3)this.ie.Document;
				}

				if (this.ie2!=null)
				{
					if (this.ie2.InvokeRequired)
					{
						throw new Exception("Invoke required 2");
					}
					
					return (mshtml.IHTMLDocument3)this.ie2.Document;
				}
				
				throw new Exception("Explorer object not initialized.");
			}
		}

		private IHTMLDocument Document
		{
			get
			{
				if (this.ie!=null)
				{
					this.doc = (IHTMLDocument)this.ie.Document;
				}

				if (this.ie2!=null)
				{
					if (this.ie2.InvokeRequired)
					{
						throw new Exception("Invoke required 3");
					}
					
					this.doc = (mshtml.IHTMLDocument)this.ie2.Document;
				}

				return doc;
			}
		}
		
		public void GetBrowser(out AxSHDocVw.AxWebBrowser browser)
		{
			if (this.ie2==null)
			{
				throw new Exception("AxWebBrowser object not set. Try GetBrowser(out InternetExplorer browser) instead.");
			}

			browser = this.ie2;
		}
		
		public void GetBrowser(out SHDocVw.InternetExplorer browser)
		{
			if (this.ie==null)
			{
				throw new Exception("InternetExplorer object not set. Try GetBrowser(out AxWebBrowser browser) instead.");
			}

			browser = this.ie;
		}

		/// <summary>
		/// Values for the Flags argument of Navigate. Each is a separate bit, so they can be
		/// combined with OR.
		/// </summary>
		private enum BrowserNavConstants
		{
			navOpenInNewWindow = 0x1,
			navNoHistory = 0x2,
			navNoReadFromCache = 0x4,
			navNoWriteToCache = 0x8,
			navAllowAutosearch = 0x10,
			navBrowserBar       = 0x20,
			navHyperlink       = 0x40
		};

		public void Navigate(string url)
		{
			// Navigate takes four by-reference arguments: flags, target frame, post data and
			// headers. Only flags is filled, with navNoHistory; the rest stay null.
			object[] flags = new object[4];
			flags[0] = BrowserNavConstants.navNoHistory;

			if (this.ie!=null)
			{
				this.ie.Navigate(url, ref flags[0], ref flags[1], ref flags[2], ref flags[3]);
			}
			else
			{
				// Off the control's thread, the navigation is queued with BeginInvoke and this
				// method returns before it starts.
				if (this.ie2.InvokeRequired)
				{
					object[] args = new object[] {url};
					this.ie2.BeginInvoke(new NavigateDelegate(this.NavigateInvoker), args);
				}
				else
				{
					this.ie2.Navigate(url, ref flags[0], ref flags[1], ref flags[2], ref flags[3]);
				}
			}
		}

		delegate void NavigateDelegate(string url);

		private void NavigateInvoker(string url)
		{
			object[] flags = new object[4];
			flags[0] = BrowserNavConstants.navNoHistory;
			this.ie2.Navigate(url, ref flags[0], ref flags[1], ref flags[2], ref flags[3]);
		}
				
		//------------------------------------------------------------------------------
		private void NavigateThread()
		{
			startedEvent.Set();
			// A running pool thread keeps its apartment: the .NET Framework ignored a request to make
			// it STA, and Mono refuses it, so none is made.
			try
			{
				Navigate(this.url);
			}
			catch (Exception)
			{
				// A navigation that cannot start fails at once instead of at the timeout.
				errEvent.Set();
			}
		}

		private class NavigateEventArgs : EventArgs
		{
			public string Url;
			public NavigateEventArgs(string url)
			{
				this.Url = url;
			}
		}
			
		public bool SynchronizedNavigate(string url)
		{
			// The lock keeps concurrent callers from resetting the shared events and url in the
			// middle of another caller's wait.
			lock(this)
			{
				int result;

				okEvent.Reset();
				errEvent.Reset();
				startedEvent.Reset();
				this.url = url;

				MethodInvoker navigate = new MethodInvoker(NavigateThread);
				// BeginInvoke on the delegate runs NavigateThread on a thread-pool thread.
				// startedEvent then confirms it is running before the timed wait.
				navigate.BeginInvoke(null, null);

				startedEvent.WaitOne();
				// Waits up to 120000 ms, which is two minutes. WaitAny gives 0 for okEvent, 1 for
				// errEvent and WaitHandle.WaitTimeout on expiry. Only 0 yields true, so a timeout
				// reads as an error. On the control's own thread the navigation and its events come
				// as this thread's messages, so they are let through while it waits.
				if (this.ie2!=null && !this.ie2.InvokeRequired)
				{
					DateTime end = DateTime.Now.AddMilliseconds(120000);
					do
					{
						Application.DoEvents();
						result = WaitHandle.WaitAny(new WaitHandle[]{okEvent, errEvent}, 50, true);
					}
					while (result==WaitHandle.WaitTimeout && DateTime.Now<end);
				}
				else
				{
					result = WaitHandle.WaitAny(new WaitHandle[]{okEvent, errEvent}, 120000, true);
				}

				switch (result) 
				{
					case 0:
						return true;

					case 1:
						return false;

					default:
						return false;
				}
			}
		}

		//------------------------------------------------------------------------------
		delegate string GetTextDelegate();

		private string GetInnerTextInvoker()
		{
			return this.Document2.body.innerText;
		}

		/// <summary>
		/// Off the control's thread, Invoke runs the reader on that thread and blocks until it
		/// returns the text.
		/// </summary>
		public string InnerText
		{
			get
			{
				if (this.ie2!=null && this.ie2.InvokeRequired)
				{
					return (string)this.ie2.Invoke(new GetTextDelegate(this.GetInnerTextInvoker));
				}
				else
				{
					return this.Document2.body.innerText;
				}
			}
		}

		/// <summary>
		/// Null until SynchronizedNavigate or a completed document sets it; plain Navigate does not
		/// change it.
		/// </summary>
		public string Url
		{
			get
			{
				return this.url;
			}
		}

		/// <summary>
		/// Navigate back
		/// </summary>
		public void Back()
		{
			if (this.ie!=null)
			{
				this.ie.GoBack();
				return;
			}

			if (this.ie2!=null)
			{
				if (this.ie2.InvokeRequired)
				{
					throw new Exception("Invoke required 4");
				}
				
				this.ie2.GoBack();
			}
		}

		private string GetInnerHtmlInvoker()
		{
			return this.Document2.body.innerHTML;
		}

		public string InnerHtml
		{
			get
			{
				if (this.ie2!=null && this.ie2.InvokeRequired)
				{
					return (string)this.ie2.Invoke(new GetTextDelegate(this.GetInnerHtmlInvoker));
				}
				else
				{
					return this.Document2.body.innerHTML;
				}
			}
		}

		delegate AnchorCollection GetAnchorsDelegate();

		private AnchorCollection GetAnchorsInvoker()
		{
			AnchorCollection anchors = new AnchorCollection();
			// Takes every a element. Those whose innerText or href is null are left out, and the
			// text is trimmed, so " Home " is stored as "Home".
			IHTMLElementCollection c = (IHTMLElementCollection)this.Document2.all.tags("a");
			foreach (IHTMLAnchorElement a in c)
			{
				try
				{
					if (a!=null)
					{
						IHTMLElement anelem = (IHTMLElement)a;
						if (anelem!=null)
						{
							object t = anelem.innerText;
							object h = a.href;
							if (t!=null && h!=null)
							{
								anchors.Add(new Anchor(anelem.innerText.Trim(), a.href));
							}
						}
					}
				}
				catch
				{
					// Any failure while reading an element is replaced by this generic exception,
					// and the anchors gathered so far are discarded.
					throw new Exception("Internal error: Failed to add anchor to collection.");
				}
			}

			return anchors;
		}

		/// <summary>
		/// Same logic as GetAnchorsInvoker, run directly on the control's thread and through Invoke
		/// from any other thread.
		/// </summary>
		public AnchorCollection GetAnchors()
		{
			if (this.ie2!=null && this.ie2.InvokeRequired)
			{
				return (AnchorCollection)this.ie2.Invoke(new GetAnchorsDelegate(this.GetAnchorsInvoker));
			}
			else
			{
				AnchorCollection anchors = new AnchorCollection();
				IHTMLElementCollection c = (IHTMLElementCollection)this.Document2.all.tags("a");
				foreach (IHTMLAnchorElement a in c)
				{
					try
					{
						if (a!=null)
						{
							IHTMLElement anelem = (IHTMLElement)a;
							if (anelem!=null)
							{
								object t = anelem.innerText;
								object h = a.href;
								if (t!=null && h!=null)
								{
									anchors.Add(new Anchor(anelem.innerText.Trim(), a.href));
								}
							}
						}
					}
					catch
					{
						throw new Exception("Internal error: Failed to add anchor to collection.");
					}
				}

				return anchors;
			}
		}

		public bool ReadyState
		{
			get
			{
				if (this.ie!=null)
				{
					return (this.ie.ReadyState==tagREADYSTATE.READYSTATE_COMPLETE);
				}

				if (this.ie2.InvokeRequired)
				{
					throw new Exception("Invoke required in Explorer!");
				}

				// True only for READYSTATE_COMPLETE; the loading and interactive states give
				// false.
				return (this.ie2.ReadyState==tagREADYSTATE.READYSTATE_COMPLETE);
			}
		}

		public object GetOcx()
		{
			if (this.ie2.InvokeRequired)
			{
				throw new Exception("Invoke required in Explorer!");
			}

			return this.ie2.GetOcx();
		}

		private void SetHtmlBodyInvoker(string body)
		{
			this.Document2.body.innerHTML = body;
		}

		public void SetHtmlBody(string body)
		{
			if (this.ie2!=null && this.ie2.InvokeRequired)
			{
				object[] args = new object[] {body};
				// NavigateDelegate is reused because its string-to-void signature fits. Invoke
				// waits, so the body is replaced before SetHtmlBody returns.
				this.ie2.Invoke(new NavigateDelegate(this.SetHtmlBodyInvoker), args);
			}
			else
			{
				this.Document2.body.innerHTML = body;
			}
		}
	}
}
