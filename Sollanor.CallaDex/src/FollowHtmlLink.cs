/*
 * Clicks the first anchor whose inner text or href equals LinkText and passes the document on as
 * Output. If no anchor matches, nothing is clicked and Output is not set.
 */
using mshtml;

namespace Sollanor.CallaDex
{
	public class FollowHtmlLink : Function
	{
		public string LinkText;

		public FollowHtmlLink() : base(typeof(IHTMLDocument2), typeof(IHTMLDocument2))
		{
		}

		public override void Run()
		{
			IHTMLDocument2 doc = (IHTMLDocument2) Input;
			foreach (IHTMLElement elem in doc.all)
			{
				if (elem is IHTMLAnchorElement)
				{
					IHTMLAnchorElement link = (IHTMLAnchorElement) elem;
					if (elem.innerText == LinkText || link.href == LinkText)
					{
						elem.click();
						Output = Input;
						break;
					}
				}
			}
		}
	}
}
