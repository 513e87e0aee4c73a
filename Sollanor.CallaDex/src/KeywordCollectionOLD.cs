/*
 * Keyword list over an ArrayList of strings: Add appends, Remove drops the first equal entry, the
 * indexer casts back to string, and GetKeywords copies all entries into a new array in insertion
 * order.
 */
using System.Collections;

namespace Sollanor.CallaDex
{
	public class KeywordCollectionOLD
	{
		ArrayList col=new ArrayList();

		public void Add(string keyword)
		{
			col.Add(keyword);
		}

		public void Remove(string keyword)
		{
			col.Remove(keyword);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public string this[int index]
		{
			get{
				return (string)col[index];
			}
		}

		public void Clear()
		{
			col.Clear();
		}


		public string[] GetKeywords()
		{
			string[] result=new string[this.Count];

			for (int i=0;i<this.Count;i++)
			{
				result[i]=this[i];
			}

			return result;

		}






	}
}
