using System;
using System.Xml.Serialization;
using System.Collections;

namespace Sollanor.CallaDex {
	/// <summary>
	/// All filters should inherit from this class.
	/// </summary>
	[XmlInclude(typeof(EmailFilter)), XmlInclude(typeof(CNNQuickNewsFilter)), XmlInclude(typeof(BreakingNewsFilter)),
	XmlInclude(typeof(SciAmFilter)), XmlInclude(typeof(AddToInfoletsAgent))]
	public class Filter {	
		/// <summary>
		/// The name of the filter.
		/// </summary>
		public string Name;

		[XmlIgnore]
		public object Input = null;
		[XmlIgnore]
		public object Output = null;
		[XmlIgnore]
		public string InputType;
		[XmlIgnore]
		public string OutputType;

		public Filter Child;
		[XmlIgnore]
		public Filter Parent = null;

		/// <summary>
		/// Run the filter.
		/// </summary>
		public virtual void Run() {
			// Pass the output on to the child.
			if (Child != null) {
				Child.Input = Output;
				Child.Run();
			}
		}
	}
	
	/// <summary>
	/// A collection of filters.
	/// </summary>
	public class FilterCollection : ICollection {
		// Internal storage of the filters.
		private ArrayList col = new ArrayList();

		/// <summary>
		/// Returns the internally used ArrayList.
		/// </summary>
		public ArrayList GetArrayList() {
			return col;
		}

		/// <summary>
		/// Add a new filter to the collection.
		/// </summary>
		public void Add(Filter filter) {
			col.Add(filter);
		}
		
		/// <summary>
		/// Remove a filter from the collection.
		/// </summary>
		public void Remove(Filter filter) {
			col.Remove(filter);
		}

		/// <summary>
		/// Return the number of filters in the collection.
		/// </summary>
		public int Count {
			get {
				return col.Count;
			}
		}

		/// <summary>
		/// Returns the filter at index.
		/// </summary>
		public Filter this[int index] {
			get {
				return (Filter)col[index];
			}
		}
		
		/// <summary>
		/// Removes all filters from the collection.
		/// </summary>
		public void Clear() {
			col.Clear();
		}

		/// <summary>
		/// Returns an array of all filters.
		/// </summary>
		public Filter[] GetFilters() {
			Filter[] filters = new Filter[Count];
			for (int i = 0; i < Count; i++)
				filters[i] = this[i];
			return filters;
		}
		
		/// <summary>
		/// Copy all filters from the collection to an array.
		/// </summary>
		public void CopyTo(Array array, int index) {
			col.CopyTo(array, index);
		}

		/// <summary>
		/// Return whether the collection is synchronized: it takes no lock of its own.
		/// </summary>
		public bool IsSynchronized {
			get {
				return false;
			}
		}

		/// <summary>
		/// Return a reference to the object itself.
		/// </summary>
		public object SyncRoot {
			get {
				return this;
			}
		}

		/// <summary>
		/// Returns an enumerator to enumerate over the filters in the collection.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return col.GetEnumerator();
		}
	}
}
