/*
 * Stand-in for the Windows Forms wrapper of Internet Explorer's control (AxSHDocVw), which this
 * machine lacks. It loads pages through the SHDocVw stand-in and raises DocumentComplete or
 * NavigateError on the control's own thread, as the real control does.
 */
using System;
using System.ComponentModel;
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

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		private delegate void LoadedInvoker(string url, HTMLDocumentClass doc, int status);

		public AxWebBrowser()
		{
			loader.Loaded += new PageLoader.LoadedHandler(this.OnLoaded);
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
			if (!IsHandleCreated)
				CreateControl();
			BeginInvoke(new LoadedInvoker(this.RaiseLoaded), new object[] {url, doc, status});
		}

		private void RaiseLoaded(string url, HTMLDocumentClass doc, int status)
		{
			if (doc != null)
			{
				if (DocumentComplete != null)
					DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, url));
			}
			else if (NavigateError != null)
				NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(this, url, status));
		}

		public object Document
		{
			get { return loader.Document; }
		}

		public string LocationURL
		{
			get { return loader.LocationURL; }
		}

		public tagREADYSTATE ReadyState
		{
			get { return loader.ReadyState; }
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			if (!IsHandleCreated)
				CreateControl();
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
