/*
 * Copies Input to Output only when the input is an IHTMLDocument2; any other input leaves Output
 * unset.
 */
namespace Sollanor.CallaDex
{
	public class ExtractHtmlDocument : Function
	{
		public ExtractHtmlDocument()
		{
			InputType = typeof(object);
			OutputType = typeof(mshtml.IHTMLDocument2);
		}

		public override void Run()
		{
			if (Input is mshtml.IHTMLDocument2)
			{
				Output = Input;
			}
		}
	}
}
