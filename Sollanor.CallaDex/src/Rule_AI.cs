/*
 * Defines Rule, a plain record of the names and settings for one harvest, and RuleCollection, a
 * list of rules that loads from and saves to XML. The file-path constructor deserializes a whole
 * collection and then copies its rules into the new instance one by one. Rule.CopyTo moves every
 * field, including Version, onto an existing rule, so that rule can be updated in place.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;

namespace Sollanor.CallaDex
{
	#region Public Class Rule
	/// <summary>
	/// Used to create input and output streams.
	/// Used as a queue unit of work.
	/// </summary>
	public class Rule
	{
		public string Name;
		public int Type;
		public string Source;
		public string Filter;
		public string Extract;
		public string Split;
		public int DefaultInterval;     // The Default interval at which this harvest for this event will run.
		public double DefaultPriority;  // The Default task priority that is set to the rule.
		/// <summary>
		/// The field initializer runs for every constructor, so each new rule starts at version 1
		/// and only CopyTo changes it here.
		/// </summary>
		public int Version = 1;

		public Rule()
		{}

		public Rule(string name, int type, string source, string filter, string extract, string split)
		{
			Name = name;
			Type = type;
			Source = source;
			Filter = filter;
			Extract = extract;
			Split = split;
			// The short constructor fixes the interval at 30 and the priority at 0.5, while the
			// long one takes both values from the caller.
			DefaultInterval = 30;
			DefaultPriority = .5;
		}

		public Rule(string name, int type, string source, string filter, string extract, string split, int defaultInterval, double defaultPriority)
		{
			Name = name;
			Type = type;
			Source = source;
			Filter = filter;
			Extract = extract;
			Split = split;
			DefaultInterval = defaultInterval;
			DefaultPriority = defaultPriority;
		}

		/// <summary>
		/// Copies this rule's values to the passed in rule.
		/// </summary>
		/// <param name="rule"></param>
		public void CopyTo(Rule rule)
		{
			rule.Version = Version;
			rule.Name = Name;
			rule.Type = Type;
			rule.Source = Source;
			rule.Filter = Filter;
			rule.Extract = Extract;
			rule.Split = Split;
			rule.DefaultInterval = DefaultInterval;
			rule.DefaultPriority = DefaultPriority;
		}
	}
	#endregion

	#region Public Class RuleCollection
	/// <summary>
	/// A condensed list of serializable rules that defines an event.  Rules can
	/// be entered into a queue from which action occurs.
	/// </summary>
	public class RuleCollection : ICollection
	{
		public RuleCollection()
		{}

		public RuleCollection(string filename)
		{
			// XmlSerializer treats an ICollection type as a list: it writes the items it
			// enumerates and rebuilds the list through the int indexer type and Add(Rule).
			XmlSerializer xmlser = new XmlSerializer(typeof(RuleCollection));
			FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			try
			{
				RuleCollection cols = (RuleCollection)xmlser.Deserialize(fileStream);

				// The deserialized collection only carries the data, and this instance ends up
				// holding the same Rule objects.
				foreach (Rule rule in cols)
					Add(rule);
			}
			finally
			{
				fileStream.Close();
			}
		}

		public void Save(string filename)
		{
			XmlSerializer xmlser = new XmlSerializer(typeof(RuleCollection));
			TextWriter textWriter = new StreamWriter(filename);
			try
			{
				xmlser.Serialize(textWriter, this);
			}
			finally
			{
				textWriter.Close();
			}
		}

		/// <summary>
		/// Returns the internal list itself, so changes made through it change this collection.
		/// </summary>
		public ArrayList GetArrayList()
		{
			return col;
		}

		/// <summary>
		/// Add is used when (this is) already loaded with rules (i.e. when serialized)
		/// </summary>
		/// <param name="Rule"></param>
		public void Add(Rule Rule)
		{
			col.Add(Rule);
		}

		public void Remove(Rule Rule)
		{
			col.Remove(Rule);
		}

		public int Count
		{
			get {return col.Count;}
		}

		public Rule this[int index]
		{
			get {return (Rule)col[index];}
		}

		public void Clear()
		{
			col.Clear();
		}

		public Rule[] GetRules()
		{
			// The array is sized to Count, so an empty collection gives a zero-length array.
			Rule[] rules = new Rule[this.Count];
			for (int i=0; i<this.Count; i++)
				rules[i] = this[i];

			return rules;
		}

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array, index);
		}
		public bool IsSynchronized
		{
			// It takes no lock of its own; callers that lock on SyncRoot lock on this collection
			// instance itself.
			get{return false;}
		}

		public object SyncRoot
		{
			get{return this;}
		}
		#endregion

		[XmlArray("Rules")]
		ArrayList col = new ArrayList();

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}

		#endregion
	}
	#endregion
}
