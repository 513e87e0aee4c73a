using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class BrowserForm : Form
	{
		public BrowserForm(NavigateHtml navigate, WebPageToInfoletsFunction function)
		{
		}
	}
}
