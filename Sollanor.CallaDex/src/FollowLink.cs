/*
 * Navigates the embedded browser to the first link whose visible text exactly equals the stored
 * text, then raises Acted once the browser reports that the new page has loaded.
 */
using System.Windows.Forms;
using mshtml;
using Sollanor.CallaDex.Web;
using WebBrowser = Sollanor.Internet.WebBrowser;

namespace Sollanor.CallaDex
{
	#region Class FollowLink
	/// <summary>
	/// Follows the link whose text matches the given text.
	/// </summary>
	public class FollowLink : IWebAgent
	{
		public FollowLink(string linkText)
		{
			m_linkText = linkText;
		}

		public event Acted Acted;

		public void Act(WebBrowser browser)
		{
			m_browser = browser;

			HTMLDocument doc = (HTMLDocument)browser.Document;
			IHTMLElement el;
			IHTMLAnchorElement anchor;
			// The elements of the current document are checked in order, and the first anchor whose
			// innerText equals m_linkText exactly is followed, so case and whitespace must match.
			foreach (object obj in doc.all)
			{
				el = (IHTMLElement)obj;
				if (el is IHTMLAnchorElement)
				{
					anchor = (IHTMLAnchorElement)el;
					if (el.innerText == m_linkText)
					{
						// The handler is subscribed before Navigate, so the load-complete event
						// cannot be missed; NavigateOk removes it again.
						browser.DocumentComplete += new WebBrowser.WebBrowserEventHandler(this.NavigateOk);
						browser.Navigate(anchor.href);
						break;
					}
				}
			}
		}

		private void NavigateOk()
		{
			if (Acted != null)
				Acted();

			// Removing with a newly created delegate works because delegates to the same method on
			// the same instance compare equal.
			m_browser.DocumentComplete -= new WebBrowser.WebBrowserEventHandler(this.NavigateOk);
		}

		private string m_linkText;
		private WebBrowser m_browser;
	}
	#endregion
}
