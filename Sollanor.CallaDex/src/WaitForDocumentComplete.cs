/*
 * Checks the input browser's Busy flag every 100 ms. Once the flag is false, it outputs the
 * browser's Document as an IHTMLDocument2, or null if the document is not one.
 */
using mshtml;
using SHDocVw;
using Sollanor.Internet;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class WaitForDocumentComplete : Function
	{
		public WaitForDocumentComplete()
		{
			InputType = typeof(IWebBrowser);
			OutputType = typeof(IHTMLDocument2);
		}

		private void OnDocumentComplete()
		{
		}

		public override void Run()
		{
			IWebBrowser browser = (IWebBrowser) Input;
			lock(this)
			{
				while (browser.Busy)
				{
					System.Threading.Monitor.Wait(this, 100);
				}
			}
			Output = browser.Document as IHTMLDocument2;
		}

	}
}
