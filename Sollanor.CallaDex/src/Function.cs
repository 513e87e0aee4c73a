using System;
using System.Xml.Serialization;
using System.Collections;

namespace Sollanor.CallaDex {
	/// <summary>
	/// All functions should inherit from this class.
	/// </summary>
	public class Function {
		[XmlIgnore]
		private object input;
		[XmlIgnore]
		private object output;

		/// <summary>
		/// The name of the function.
		/// </summary>
		public string Name;

		[XmlIgnore]
		public Type InputType;
		[XmlIgnore]
		public Type OutputType;

		[XmlIgnore]
		public Function Next;

		public Function(Type inputType, Type outputType) {
			InputType = inputType;
			OutputType = outputType;
		}

		public Function() {}

		[XmlIgnore]
		public virtual object Input {
			get {
				return input;
			}
			set {
				input = value;
			}
		}

		[XmlIgnore]
		public virtual object Output {
			get {
				return output;
			}
			set {
				output = value;
			}
		}

		/// <summary>
		/// Run the function.
		/// </summary>
		public virtual void Run() {
		}

		public override string ToString() {
			if (Name == null)
				return GetType().Name;
			return Name;
		}

		/// <summary>
		/// Run this function and pass its output on to the next one. A function that fails is
		/// left with no output, so the caller sees that the chain stopped there.
		/// </summary>
		public void RunNext() {
			try {
				Run();
				if (Next != null && Output != null) {
					Next.Input = Output;
					Next.RunNext();
				}
			}
			catch (Exception) {
				Output = null;
			}
		}
	}

	/// <summary>
	/// A chain of functions that is itself a function.
	/// </summary>
	public class FunctionCollection : Function, ICollection {
		// Internal storage of the functions.
		private ArrayList col = new ArrayList();

		/// <summary>
		/// Returns the internally used ArrayList.
		/// </summary>
		public ArrayList GetArrayList() {
			return col;
		}

		/// <summary>
		/// Add a new function to the end of the chain.
		/// </summary>
		public void Add(Function function) {
			if (col.Count == 0) {
				InputType = function.InputType;
			}
			else {
				((Function)col[col.Count - 1]).Next = function;
			}
			OutputType = function.OutputType;
			col.Add(function);
		}

		/// <summary>
		/// Remove a function from the collection.
		/// </summary>
		public void Remove(Function function) {
			if (col[0].Equals(function)) {
				if (col.Count > 1)
					InputType = this[1].InputType;
				else
					InputType = null;
			}
			if (this[Count - 1].Equals(function)) {
				if (col.Count > 1)
					OutputType = this[Count - 2].OutputType;
				else
					OutputType = null;
			}
			// The function before the removed one now leads to the one after it.
			int index = col.IndexOf(function);
			if (index > 0)
				this[index - 1].Next = index + 1 < Count ? this[index + 1] : null;
			col.Remove(function);
		}

		/// <summary>
		/// Return the number of functions in the collection.
		/// </summary>
		public int Count {
			get {
				return col.Count;
			}
		}

		/// <summary>
		/// Returns the function at index.
		/// </summary>
		public Function this[int index] {
			get {
				return (Function)col[index];
			}
		}

		/// <summary>
		/// Removes all functions from the collection.
		/// </summary>
		public void Clear() {
			col.Clear();
		}

		/// <summary>
		/// Returns an array of all functions.
		/// </summary>
		public Function[] GetFunctions() {
			Function[] functions = new Function[Count];
			for (int i = 0; i < Count; i++)
				functions[i] = this[i];
			return functions;
		}

		/// <summary>
		/// Copy all functions from the collection to an array.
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
		/// Returns an enumerator to enumerate over the functions in the collection.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return col.GetEnumerator();
		}

		/// <summary>
		/// The input of the first function.
		/// </summary>
		[XmlIgnore]
		public override object Input {
			get {
				if (Count == 0)
					return null;
				return this[0].Input;
			}
			set {
				if (Count == 0)
					throw new Exception("Can not set Input of an empty FunctionCollection.");
				this[0].Input = value;
			}
		}

		/// <summary>
		/// The output of the last function.
		/// </summary>
		[XmlIgnore]
		public override object Output {
			get {
				if (Count == 0)
					return null;
				return this[Count - 1].Output;
			}
			set {
				if (Count == 0)
					throw new Exception("Can not set Output of an empty FunctionCollection.");
				this[Count - 1].Output = value;
			}
		}

		public override void Run() {
			FunctionManager.Run(this);
		}
	}
}
