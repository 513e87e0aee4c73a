/*
 * Holds one found piece of information: its source, its texts, its timestamps and a read flag.
 * FoundAt is set when the object is built, and Importance rejects any value outside 0.0 to 1.0
 * with an exception.
 */
using System;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for Infolet.
	/// </summary>
	public class Infolet
	{
		/// <summary>
		/// The location of the source information.
		/// </summary>
		public string Url; 
		public string Title;
		public string ShortText;
		public string FullText;
		public DateTime FoundAt;
		public DateTime CreatedAt;
		public DateTime RevisedAt;

		private float importance = 0.5f; // [0.0 - 1.0]
		public bool Unread;
		public string Category;
		public string Source; // The source of this information

		public int RuleID;

		public Infolet()
		{
			FoundAt = DateTime.Now;
		}

		public float Importance
		{
			get
			{
				return importance;
			}
			set
			{
				if (value < 0.0 || value > 1.0)
					throw new Exception("Importance can only be in the interval [0.0, 1.0]");
				importance = value;
			}
		}

		/// <summary>
		/// Adds up the character codes of Title and ShortText. For example, "AB" and "C" give
		/// 65+66+67 = 198, and reordering the characters gives the same sum.
		/// </summary>
		public int Checksum
		{
			get
			{
				int sum = 0;
				foreach (char c in this.Title)
					sum += c;
				foreach (char c in this.ShortText)
					sum += c;
				return sum;
			}
		}
	}
}
