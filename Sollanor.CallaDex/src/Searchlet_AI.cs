/*
 * Models a named keyword search as a Searchlet holding a KeywordCollection, plus
 * SearchletCollection for a list of searchlets. Both collections wrap a private ArrayList and
 * implement ICollection with a typed indexer and Add, which lets XmlSerializer write and rebuild
 * them as lists. Keywords is get-only, so on load the serializer fills the existing collection
 * instead of replacing it.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace Sollanor.CallaDex
{
	#region Public Class Searchlet
	public class Searchlet
	{
		public string Name;
		[XmlArray]
		public KeywordCollection Keywords { get { return m_keywords; } }

		public Searchlet()
		{}

		public Searchlet(string name)
		{
			Name = name;
		}

		public Searchlet(string name, string keyword)
		{
			Name = name;
			Keywords.Add(keyword);
		}

		/// <summary>
		/// Keywords are appended in array order, and duplicates are kept because nothing checks for
		/// them.
		/// </summary>
		public Searchlet(string name, string[] keywords)
		{
			Name = name;
			Keywords.Add(keywords);
		}

		private KeywordCollection m_keywords = new KeywordCollection();

		public string[] GetKeywords
		{
			get
			{
				// Returns a copy, so editing the array leaves the searchlet unchanged; for
				// example, two keywords give a new two-element array on each call.
				string[] outs = new string[m_keywords.Count];

				m_keywords.CopyTo(outs, 0);

				return outs;
			}
		}

		/// <summary>
		/// Indexes straight into the keywords, and an index outside 0 to Count-1 throws from the
		/// underlying ArrayList.
		/// </summary>
		public string this[int index]
		{
			get {return m_keywords[index];}
		}
	}
	#endregion

	#region Public Class KeywordCollection
	public class KeywordCollection : ICollection
	{
		public KeywordCollection()
		{}

		public void Add(string keyword)
		{
			m_collection.Add(keyword);
		}

		/// <summary>
		/// A null array throws as soon as foreach starts.
		/// </summary>
		public void Add(string[] keywords)
		{
			foreach (string keyword in keywords)
				m_collection.Add(keyword);
		}

		public void Remove(string keyword)
		{
			// Removes only the first equal keyword and leaves any later duplicates.
			m_collection.Remove(keyword);
		}

		public void Clear()
		{
			m_collection.Clear();
		}

		public int Count
		{
			get {return m_collection.Count;}
		}

		public string this[int index]
		{
			get {return (string)m_collection[index];}
		}

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			m_collection.CopyTo(array, index);
		}
		public bool IsSynchronized
		{
			// Passes through the ArrayList's own settings, whereas SearchletCollection reports
			// false and returns itself.
			get{return m_collection.IsSynchronized;}
		}
		public object SyncRoot
		{
			get{return m_collection.SyncRoot;}
		}
		#endregion

		private ArrayList m_collection = new ArrayList();

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_collection.GetEnumerator();
		}

		#endregion
	}
	#endregion

	#region Public Class SearchletCollection
	/// <summary>
	/// SearchletCollection is a collection of searchlets.
	/// </summary>
	public class SearchletCollection : ICollection
	{
		public SearchletCollection()
		{}

		/// <summary>
		/// Hands out the internal list itself, so changes made through it change this collection.
		/// </summary>
		public ArrayList GetArrayList()
		{
			return col;
		}

		public void Add(Searchlet searchlet)
		{
			col.Add(searchlet);
		}

		public void Remove(Searchlet searchlet)
		{
			col.Remove(searchlet);
		}

		public int Count
		{
			get {return col.Count;}
		}

		public Searchlet this[int index]
		{
			get {return (Searchlet)col[index];}
		}

		public void Clear()
		{
			col.Clear();
		}

		public Searchlet[] GetSearchlets()
		{
			// Only references are copied, so the array can be reordered without touching the
			// collection, but the Searchlet objects are shared.
			Searchlet[] searchlets = new Searchlet[this.Count];
			for (int i=0; i<this.Count; i++)
				searchlets[i] = this[i];

			return searchlets;
		}

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array, index);
		}
		public bool IsSynchronized
		{
			get{return false;}
		}

		public object SyncRoot
		{
			get{return this;}
		}
		#endregion

		private ArrayList col = new ArrayList();

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}

		#endregion
	}
	#endregion
}
