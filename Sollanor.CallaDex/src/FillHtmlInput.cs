/*
 * Sets the first input element named InputName on the Explorer's page to NewText, then passes the
 * Explorer on as Output. If no input matches, Output is never set.
 */
using Sollanor.Internet;
using mshtml;

namespace Sollanor.CallaDex
{
	public class FillHtmlInput : Function
	{
		public string InputName;
		public string NewText;

		public FillHtmlInput()
		{
			InputType = typeof(Explorer);
			OutputType = typeof(Explorer);
		}

		public override void Run()
		{
			Explorer exp = (Explorer) Input;
			foreach (IHTMLElement elem in exp.Document2.all)
			{
				if (elem is IHTMLInputElement && ((IHTMLInputElement) elem).name == InputName)
				{
					((IHTMLInputElement) elem).value = NewText;
					Output = Input;
					break;
				}
			}
		}
	}
}
