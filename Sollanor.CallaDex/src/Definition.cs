/*
 * Holds a source URL and a result text, and raises SourceURLChanged or ResultInfoChanged after the
 * matching property is set to a different value. Setting an equal string raises nothing. Each
 * event keeps its handlers in its own private delegate field, so a setter can check whether anyone
 * is subscribed before invoking.
 */
using System.Xml.Serialization;

namespace Sollanor.CallaDex {
	public class Definition {
		// Create a delegate
		public delegate void DefinitionDelegate();

		private string sourceURL;
		private string resultInfo;

		private DefinitionDelegate sourceURLChanged;
		public event DefinitionDelegate SourceURLChanged {add {sourceURLChanged += value;} remove {sourceURLChanged -= value;}}

		private DefinitionDelegate resultInfoChanged;
		public event DefinitionDelegate ResultInfoChanged {add {resultInfoChanged += value;} remove {resultInfoChanged -= value;}}

		public string SourceURL {
			get { return sourceURL;}
			set {
				if (sourceURL != value) {
					sourceURL = value;
					if (sourceURLChanged != null)
						sourceURLChanged();
				}
			}
		}

		public string ResultInfo {
			get { return resultInfo;}
			set {
				if (resultInfo != value) {
					resultInfo = value;
					if (resultInfoChanged != null)
						resultInfoChanged();
				}
			}
		}
	}
}
