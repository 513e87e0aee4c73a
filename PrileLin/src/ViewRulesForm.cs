/*
 * The settings form of the alert window; only its list of screen corners is used here, and the
 * number stored in the registry's AlertLocation picks one.
 */
using System.Windows.Forms;

namespace PrileLin
{
	public class ViewRulesForm : Form
	{
		public enum InfoletPopupLocations
		{
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight
		}
	}
}
