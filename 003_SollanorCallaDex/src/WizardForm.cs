using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class WizardForm : Form
	{
		public void AddForm(Form form)
		{
		}
	}
}
