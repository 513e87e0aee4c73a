/*
 * Typed list of information agents over an ArrayList, with an Add, Remove, indexer and snapshot
 * array, and ICollection members that pass through to the list.
 */
using System;
using System.Collections;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for InformationAgentCollection.
	/// </summary>
	public class InformationAgentCollection : System.Collections.ICollection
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

		public void Add(InformationAgent informationAgent)
		{
			col.Add(informationAgent);
		}

		public void Remove(InformationAgent informationAgent)
		{
			col.Remove(informationAgent);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public InformationAgent this[int index]
		{
			get
			{
				return (InformationAgent) col[index];
			}
		}

		public void Clear()
		{
			col.Clear();
		}

		/// <summary>
		/// Returns a new array holding the agents in their current order.
		/// </summary>
		public InformationAgent[] GetInformationAgents()
		{
			InformationAgent[] elems = new InformationAgent[Count];
			for (int i=0; i<Count; i++)
			{
				elems[i] = this[i];
			}
			return elems;
		}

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
