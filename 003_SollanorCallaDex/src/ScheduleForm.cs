using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class ScheduleForm : Form
	{
		public ScheduleForm(ScheduleFunction schedule)
		{
		}
	}
}
