using System;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Sollanor.Messaging;
using Text=Sollanor.CallaDex.Text;


namespace Sollanor.CallaDex
{
	public class InfoletExtractor1 : Function
	{
		public InfoletExtractor1()
		{
			this.InputType = typeof(Text);
			this.OutputType = typeof(Infolet);
		}

		public override void Run()
		{
			Text text = (Text) Input;
			Infolet infolet = new Infolet();

			infolet.Title = text[0].Trim();
			int i = text.IndexOf("http://");
			// Without a match, Run returns before assigning Output.
			if (i == -1)
				return;
			infolet.Url = text[i].Trim();
			infolet.ShortText = "";
			for (int j=1; j<i; j++)
			{
				infolet.ShortText += text[j] + "\n";
			}
			
			Output = infolet;
		}
	}
}
