/*
 * Stand-in for the Windows Forms wrapper of Internet Explorer's control (AxSHDocVw), which this
 * machine lacks. It loads pages through the SHDocVw stand-in and raises DocumentComplete or
 * NavigateError on the thread that created the control, as the real control does; that thread
 * must run a message loop.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using mshtml;
using SHDocVw;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_NavigateErrorEvent
	{
		public object pDisp;
		public object uRL;
		public object statusCode;
		public bool cancel;

		public DWebBrowserEvents2_NavigateErrorEvent(object pDisp, object uRL, object statusCode)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
			this.statusCode = statusCode;
		}
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private PageLoader loader = new PageLoader();
		private AxHost.State ocxState;
		private SynchronizationContext owner;

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		/// <summary>One load result, handed to the control's thread.</summary>
		private class LoadResult
		{
			public string Url;
			public HTMLDocumentClass Doc;
			public int Status;
		}

		public AxWebBrowser()
		{
			owner = SynchronizationContext.Current;
			loader.Loaded += new PageLoader.LoadedHandler(this.OnLoaded);
			// The control's window is made with it, so that other threads see where it lives.
			CreateHandle();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		private void OnLoaded(string url, HTMLDocumentClass doc, int status)
		{
			LoadResult result = new LoadResult();
			result.Url = url;
			result.Doc = doc;
			result.Status = status;
			owner.Send(new SendOrPostCallback(this.RaiseLoaded), result);
		}

		private void RaiseLoaded(object state)
		{
			LoadResult result = (LoadResult)state;
			if (result.Doc != null)
			{
				if (DocumentComplete != null)
					DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, result.Url));
			}
			else if (NavigateError != null)
				NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(this, result.Url, result.Status));
		}

		public object Document
		{
			get { return loader.Document; }
		}

		public tagREADYSTATE ReadyState
		{
			get { return loader.ReadyState; }
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			loader.Navigate(URL, PostData as string);
		}

		public void GoBack()
		{
			loader.GoBack();
		}

		public object GetOcx()
		{
			return this;
		}
	}
}
