/*
 * A form hosting the WebBrowser ActiveX control that navigates one address at a time. Navigate
 * records a normalized target and sets a busy flag. The completion and error handlers act only on
 * events for that target: they clear the flag, pass a completed document to the optional
 * EventHandlerClass, and raise DocumentComplete or NavigateError.
 */
using System;
using WinForms = System.Windows.Forms;
using mshtml;
using AxSHDocVw;
using WebControlVB6;

namespace Sollanor.Internet
{
	public class WebBrowser : System.Windows.Forms.Form
	{
		public delegate void WebBrowserEventHandler();
		public event WebBrowserEventHandler DocumentComplete;
		public event WebBrowserEventHandler NavigateError;

		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		private WebControlVB6.EventHandlerClass eventHandler;
		/// <summary>
		/// The target, with an http scheme added when it has none, used to pick out events for the
		/// requested page from those for frames.
		/// </summary>
		private string finalUrl;
		/// <summary>
		/// True from Navigate until a matching completion or error arrives; while it is set,
		/// Navigate throws.
		/// </summary>
		private bool bDownloading;
		private System.ComponentModel.Container components = null;

		public WebBrowser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			bDownloading = false;
		
			this.axWebBrowser1.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.OnDocumentComplete);
			this.axWebBrowser1.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.OnNavigateError);
		}

		private void OnNavigateError(object source, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
		{
			if (e.uRL.Equals(finalUrl) || e.uRL.Equals(finalUrl + "/"))
			{
				bDownloading = false;
				if (this.NavigateError!=null)
				{
					this.NavigateError();
				}
			}
		}

		private void OnDocumentComplete(object source, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
            if (e.uRL.Equals(finalUrl) || e.uRL.Equals(finalUrl + "/"))
            {

                // The document goes to the event handler before subscribers hear of completion.
                // With no handler set, it is skipped.
                mshtml.IHTMLDocument doc = (mshtml.IHTMLDocument)this.axWebBrowser1.Document;
                if (this.eventHandler != null)
                {
                    this.eventHandler.Process(ref doc);
                }

                bDownloading = false;
                if (this.DocumentComplete != null)
                {
                    this.DocumentComplete();
                }
            }
		}

		/// <summary>
		/// Asynchronous!
		/// </summary>
		/// <param name="url"></param>
		public void Navigate(string url)
		{
			if (bDownloading)
			{
				throw new Exception("Navigate can not be called while already navigating. Use events to trap either document complete or navigate error.");
			}

			// Only an address without a scheme gets one.
			if (url.IndexOf("://") == -1)
			{
				this.finalUrl = "http://" + url;
			}
			else
			{
				this.finalUrl = url;
			}

			object[] o = new object[4];
			bDownloading = true;
			this.axWebBrowser1.Navigate(url, ref o[0], ref o[1], ref o[2], ref o[3]);
		}

		public mshtml.IHTMLDocument2 Document
		{
			get
			{
				return (mshtml.IHTMLDocument2)this.axWebBrowser1.Document;
			}
		}

		public EventHandlerClass EventHandler
		{
			get
			{
				return eventHandler;
			}
			set
			{
				eventHandler = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Windows Form Designer support.
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebBrowser));
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(288, 264);
			this.axWebBrowser1.TabIndex = 0;
			// 
			// WebBrowser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.axWebBrowser1});
			this.Name = "WebBrowser";
			this.Text = "WebBrowser";
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
