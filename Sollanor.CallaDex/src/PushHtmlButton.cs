/*
 * Clicks the first input element of type "submit" whose name equals ButtonName, then passes the
 * document on as Output. If none matches, Output stays unset.
 */
namespace Sollanor.CallaDex
{
	public class PushHtmlButton : Function
	{
		public string ButtonName;

		public PushHtmlButton()
		{
			InputType = typeof(mshtml.IHTMLDocument2);
			OutputType = typeof(mshtml.IHTMLDocument2);
		}

		public override void Run()
		{
			mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2) this.Input;
			foreach (mshtml.IHTMLElement elem in doc.all)
			{
				if (elem is mshtml.IHTMLInputElement)
				{
					mshtml.IHTMLInputElement inelem = (mshtml.IHTMLInputElement) elem;
					if (inelem.name == this.ButtonName && inelem.type == "submit")
					{
						elem.click();
						this.Output = this.Input;
						break;
					}
				}
			}
		}
	}
}
