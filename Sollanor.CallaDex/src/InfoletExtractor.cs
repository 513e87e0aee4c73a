/*
 * Turns an array of Text into Infolets by running RegularExpression over each text's string form.
 * Each match yields one Infolet, whose title, short text and creation date come from the named
 * groups title, contents and date.
 */
using System;
using Sollanor.Messaging;
using System.Text.RegularExpressions;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for InfoletExtractor.
	/// </summary>
	public class InfoletExtractor : Function
	{
		public string RegularExpression;

		public InfoletExtractor()
		{
			InputType = typeof(Text[]);
			OutputType = typeof(InfoletCollection);
			RegularExpression = "";
		}

		public InfoletExtractor(string regExpr)
		{
			InputType = typeof(Text[]);
			OutputType = typeof(InfoletCollection);
			RegularExpression = regExpr;
		}

		public override void Run()
		{
			Text[] texts = (Text[]) Input;
			InfoletCollection col = new InfoletCollection();

			Regex regex = new Regex(RegularExpression, RegexOptions.Compiled);

			foreach (Text text in texts)
			{
				MatchCollection matches = regex.Matches(text.ToString());
				foreach (Match match in matches)
				{
					Console.WriteLine(match.Value);
					// Any empty match ends the run with Output set to null, discarding the
					// infolets found so far.
					if (match.Value == "")
					{
						Output = null;
						return;
					}

					Infolet info = new Infolet();
					try
					{
						// A date group that DateTime.Parse cannot read falls back to the current
						// time.
						info.CreatedAt = DateTime.Parse(match.Result("${date}"));
					}
					catch
					{
						info.CreatedAt = DateTime.Now;
					}
					info.Title = match.Result("${title}");
					info.ShortText = match.Result("${contents}");
					col.Add(info);
				}
			}

			Output = col;
		}
	}
}
