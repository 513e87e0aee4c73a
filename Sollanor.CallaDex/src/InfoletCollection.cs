/*
 * Wraps an ArrayList of Infolets with a typed Add, Remove and indexer, and exports the contents as
 * an ADO.NET DataSet.
 */
using System;
using System.Collections;
using System.Data;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for InfoletCollection.
	/// </summary>
	public class InfoletCollection : System.Collections.ICollection
	{
		private ArrayList col = new ArrayList();

		/// <summary>
		/// Returns the backing list itself, so any change made through it also changes this
		/// collection.
		/// </summary>
		public ArrayList GetArrayList()
		{
			return col;
		}

		public void Add(Infolet infolet)
		{
			col.Add(infolet);
		}

		public void Remove(Infolet infolet)
		{
			col.Remove(infolet);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public Infolet this[int index]
		{
			get
			{
				return (Infolet) col[index];
			}
		}

		public void Clear()
		{
			col.Clear();
		}

		/// <summary>
		/// Returns a new array holding the infolets in their current order.
		/// </summary>
		public Infolet[] GetInfolets()
		{
			Infolet[] elems = new Infolet[Count];
			for (int i=0; i<Count; i++)
			{
				elems[i] = this[i];
			}
			return elems;
		}

		/// <summary>
		/// Builds a new DataSet on every get. It has one table, "Infolet", with nine columns and
		/// one row per infolet in list order. Category, Source and RuleID are not exported.
		/// </summary>
		public DataSet DataSet
		{
			get
			{
				DataSet d = new DataSet("Information");
				d.Tables.Add("Infolet");
				
				d.Tables["Infolet"].Columns.Add("Title", typeof(string));
				d.Tables["Infolet"].Columns.Add("Url", typeof(string));
				d.Tables["Infolet"].Columns.Add("ShortText", typeof(string));
				d.Tables["Infolet"].Columns.Add("FullText", typeof(string));
				d.Tables["Infolet"].Columns.Add("FoundAt", typeof(DateTime));
				d.Tables["Infolet"].Columns.Add("CreatedAt", typeof(DateTime));
				d.Tables["Infolet"].Columns.Add("RevisedAt", typeof(DateTime));
				d.Tables["Infolet"].Columns.Add("Importance", typeof(float));
				d.Tables["Infolet"].Columns.Add("Unread", typeof(bool));

				foreach (Infolet info in col)
				{
					DataRow r;
					r = d.Tables["Infolet"].NewRow();
					r["Title"] = info.Title;
					r["CreatedAt"] = info.CreatedAt;
					r["FoundAt"] = info.FoundAt;
					r["FullText"] = info.FullText;
					r["Importance"] = info.Importance;
					r["RevisedAt"] = info.RevisedAt;
					r["ShortText"] = info.ShortText;
					r["Unread"] = info.Unread;
					r["Url"] = info.Url;
					d.Tables["Infolet"].Rows.Add(r);
				}

				return d;
			}
		}

		/// <summary>
		/// CopyTo and GetEnumerator pass straight through to the backing ArrayList.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get 
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the collection itself as the object for callers to lock on.
		/// </summary>
		public object SyncRoot
		{
			get 
			{
				return this;				
			}
		}

		public IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}
	}
}
