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

	}
}
