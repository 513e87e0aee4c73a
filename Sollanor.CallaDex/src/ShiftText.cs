/*
 * Moves Shift rows across each boundary between consecutive Texts, changing the array's Texts in
 * place. A positive Shift appends the first Shift rows of each text to the text before it. A
 * negative Shift passes the last -Shift rows of the earlier text, last row first, to the next
 * text's Insert and then removes them from the earlier text.
 */
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Sollanor.Messaging;

namespace Sollanor.CallaDex
{
	public class ShiftText : Function
	{
		public int Shift = 0;

		public ShiftText() : base(typeof(Text[]),typeof(Text[]))
		{
			
		}

		public override void Run()
		{
			Text[] text = (Text[]) Input;

			for (int i=0; i<text.Length; i++)
			{
				if (Shift < 0)
				{
					if (i > 0)
					{
						for (int j=0; j<-Shift; j++)
						{
							text[i].Insert(text[i-1][text[i-1].Rows-j-1]);
						}
						text[i-1].RemoveAfter(text[i-1].Rows+Shift);
					}
				}
				else if (Shift > 0)
				{
					if (i > 0)
					{
						for (int j=0; j<Shift; j++)
						{
							text[i-1].Add(text[i][j]);
						}
						text[i].RemoveBefore(Shift);
					}
				}
			}
			
			Output = text;
		}

	}
}
