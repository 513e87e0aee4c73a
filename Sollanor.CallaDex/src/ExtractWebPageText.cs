/*
 * Takes an Explorer as input and outputs the InnerText of its page wrapped in a Text.
 */
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class ExtractWebPageText : Function
	{
		public ExtractWebPageText() : 
			base(typeof(Explorer),typeof(Text))
		{ 
		}

		public override void Run()
		{
			Explorer exp = (Explorer) Input;
			Output = new Text(exp.InnerText);
		}
	}
}
