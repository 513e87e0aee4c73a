namespace Sollanor.CallaDex {
	/// <summary>
	/// Runs a chain of functions.
	/// </summary>
	public class FunctionManager {
		public FunctionCollection Functions;

		public FunctionManager() {
			Functions = new FunctionCollection();
		}

		public FunctionManager(FunctionCollection fc) {
			Functions = fc;
		}

		/// <summary>
		/// Run all functions, stopping when one of them gives no output.
		/// </summary>
		public object Run() {
			object result = null;
			foreach (Function fn in Functions) {
				if (result != null)
					fn.Input = result;
				fn.Run();
				result = fn.Output;
				if (result == null)
					break;
			}
			return result;
		}

		public static object Run(FunctionCollection fc) {
			FunctionManager manager = new FunctionManager(fc);
			return manager.Run();
		}

		public static object Run(Function fn) {
			if (fn is FunctionCollection) {
				FunctionManager manager = new FunctionManager(fn as FunctionCollection);
				return manager.Run();
			}
			fn.Run();
			return fn.Output;
		}
	}
}
