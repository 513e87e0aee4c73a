using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class ExtractForm : Form
	{
		public ExtractForm(InfoletExtractor extractor)
		{
		}
	}
}
