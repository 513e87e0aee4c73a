using System;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using Sollanor.Messaging;

namespace Sollanor.CallaDex {
	public class ProcessFlow : Filter {
		private ArrayList flow = new ArrayList();

		public ProcessFlow() {}

		public void Add(Filter process) {
			if (flow.Count > 0) {
				// Check validity of connection if possible.
				if (process.InputType != null && this[flow.Count - 1].OutputType != null &&
					this[flow.Count - 1].OutputType != process.InputType) {
					throw new Exception("Unable to connect.");
				}
				// Connect to last process.
				this[flow.Count - 1].Child = process;
			}
			else {
				// This is the first filter in the flow.
				InputType = process.InputType;
			}

			flow.Add(process);
			OutputType = process.OutputType;
		}


		/// <summary>
		/// Returns the process at index.
		/// </summary>
		public Filter this[int index] {
			get {
				return (Filter)flow[index];
			}
		}

		/// <summary>
		/// Run the whole process flow.
		/// </summary>
		public override void Run() {
			// First set the input for all functions in the process flow.
			int length = flow.Count;

			Filter fn;

			object input = Input;
			for (int i = 0; i < length; i++) {
				fn = this[i];
				if (input != null && fn.InputType != null) {
					// Set the input if this is possible.
					fn.Input = input;
				}
				// Add made each filter the child of the one before, so the first one's run passes
				// its output down the whole flow.
				if (i == 0)
					fn.Run();

				if (fn.OutputType != null) {
					// Get the new result if the process has changed.
					input = fn.Output;
				}
			}
			Output = input;
		}
	}
}
