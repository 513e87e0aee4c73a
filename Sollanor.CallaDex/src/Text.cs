/*
 * A text as a list of rows, the unit that every text step cuts, splits and shifts. A split starts
 * a new section at each row that holds the tag; the rows before the first such row make the first
 * section, when there are any and the caller keeps them.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Sollanor.CallaDex
{
	public class Text
	{
		private ArrayList rows = new ArrayList();

		public Text()
		{
		}

		public Text(string text)
		{
			if (text == null)
				return;
			string[] lines = text.Split('\n');
			int count = lines.Length;
			// A closing line break ends the last row rather than starting an empty one.
			if (count > 0 && lines[count - 1] == "")
				count--;
			for (int i = 0; i < count; i++)
				rows.Add(lines[i].TrimEnd('\r'));
		}

		public Text(Text text)
		{
			rows.AddRange(text.rows);
		}

		public string this[int index]
		{
			get
			{
				return (string)rows[index];
			}
		}

		public int Rows
		{
			get
			{
				return rows.Count;
			}
		}

		/// <summary>
		/// The index of the first row that holds the text, or -1.
		/// </summary>
		public int IndexOf(string text)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (this[i].IndexOf(text) >= 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Removes the rows before the given index.
		/// </summary>
		public void RemoveBefore(int index)
		{
			rows.RemoveRange(0, Math.Min(Math.Max(index, 0), rows.Count));
		}

		/// <summary>
		/// Removes the row at the given index and all after it.
		/// </summary>
		public void RemoveAfter(int index)
		{
			index = Math.Min(Math.Max(index, 0), rows.Count);
			rows.RemoveRange(index, rows.Count - index);
		}

		/// <summary>
		/// Inserts a row first.
		/// </summary>
		public void Insert(string row)
		{
			rows.Insert(0, row);
		}

		/// <summary>
		/// Adds a row last.
		/// </summary>
		public void Add(string row)
		{
			rows.Add(row);
		}

		/// <summary>
		/// Removes the blank rows at the beginning and the end.
		/// </summary>
		public void Trim()
		{
			while (rows.Count > 0 && this[0].Trim() == "")
				rows.RemoveAt(0);
			while (rows.Count > 0 && this[rows.Count - 1].Trim() == "")
				rows.RemoveAt(rows.Count - 1);
		}

		public Text[] Split(string tag)
		{
			return Split(tag, true);
		}

		/// <summary>
		/// Splits before each row that holds the tag; keepFirst keeps the rows before the first one.
		/// </summary>
		public Text[] Split(string tag, bool keepFirst)
		{
			return Split(new Regex(Regex.Escape(tag)), keepFirst);
		}

		/// <summary>
		/// Splits before each row that matches the regular expression.
		/// </summary>
		public Text[] SplitExpr(string expression)
		{
			return Split(new Regex(expression), true);
		}

		private Text[] Split(Regex tag, bool keepFirst)
		{
			ArrayList sections = new ArrayList();
			Text section = new Text();
			bool first = true;
			foreach (string row in rows)
			{
				if (tag.IsMatch(row))
				{
					if (section.Rows > 0 && (keepFirst || !first))
						sections.Add(section);
					section = new Text();
					first = false;
				}
				section.Add(row);
			}
			if (section.Rows > 0 && (keepFirst || !first))
				sections.Add(section);
			return (Text[])sections.ToArray(typeof(Text));
		}

		/// <summary>
		/// Splits into sections of the given number of rows; the last may be shorter.
		/// </summary>
		public Text[] SplitAtEvery(int rowCount)
		{
			ArrayList sections = new ArrayList();
			for (int i = 0; i < rows.Count; i += rowCount)
			{
				Text section = new Text();
				section.rows.AddRange(rows.GetRange(i, Math.Min(rowCount, rows.Count - i)));
				sections.Add(section);
			}
			return (Text[])sections.ToArray(typeof(Text));
		}

		/// <summary>
		/// Each row followed by a line break.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (string row in rows)
				sb.Append(row + "\n");
			return sb.ToString();
		}
	}
}
