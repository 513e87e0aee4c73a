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
		}
	}
}
