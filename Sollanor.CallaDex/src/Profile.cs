/*
 * Holds a user's contact details with collections of filters, functions, searchlets and infolets,
 * and writes or reads the whole object as XML through XmlSerializer. Sources and Publishers are
 * marked XmlIgnore, so they are never written and come back empty after a load. The XmlArrayItem
 * lists name every concrete type the serializer may meet in Agents and Agents2, and an item of any
 * other type makes serialization fail.
 */
using System.Xml.Serialization;
using System.IO;
using System.Collections;

namespace Sollanor.CallaDex
{
	#region Public Class Profile
	/// <summary>
	/// Holds and manages a collection of serializable CallaDex objects
	/// </summary>
	public class Profile
	{
		public string			FirstName;
		public string			LastName;
		public string			EmailAddress;
		public string			PhoneNumber;
		public string			MessengerAddress;

		[XmlIgnore]
		public InformationAgentCollection Sources = new InformationAgentCollection();

		[XmlArrayItem(typeof(CNNQuickNewsFilter)),
		XmlArrayItem(typeof(BreakingNewsFilter)),
		XmlArrayItem(typeof(SciAmFilter)),
		XmlArrayItem(typeof(EmailFilter)),
		XmlArrayItem(typeof(AddToInfoletsAgent))]
		public FilterCollection		Agents = new FilterCollection();

		[XmlArrayItem(typeof(NavigateHtml)),
		XmlArrayItem(typeof(ExtractWebPageText)),
		XmlArrayItem(typeof(TextRemoveRowsAfterAndIncluding)),
		XmlArrayItem(typeof(TextRemoveRowsBeforeAndIncluding)),
		XmlArrayItem(typeof(ShiftText)),
		XmlArrayItem(typeof(SplitText)),
		XmlArrayItem(typeof(WebPageToInfoletsFunction)),
		XmlArrayItem(typeof(EmailFunction))]
		public FunctionCollection	Agents2 = new FunctionCollection();

		[XmlIgnore]
		public readonly ArrayList	Publishers = new ArrayList();

		[XmlArray]
		public SearchletCollection	Filters = new SearchletCollection();

		[XmlArray]
		public InfoletCollection	Infolets = new InfoletCollection();

		public Profile()
		{}

		/// <summary>
		/// Saves to a file a custom serializable list of CallaDex objects
		/// </summary>
		/// <param name="filename"></param>
		public void Save(string filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Profile));
			TextWriter textWriter = new StreamWriter(filename);
			try
			{
				serializer.Serialize(textWriter, this);
			}
			finally
			{
				textWriter.Close();
			}
		}

		/// <summary>
		/// Produces the same XML as the instance Save, but for a profile passed in by the caller.
		/// </summary>
		public static void Save(string filename, Profile profile)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Profile));
			TextWriter textWriter = new StreamWriter(filename);
			try
			{
				serializer.Serialize(textWriter, profile);
			}
			finally
			{
				textWriter.Close();
			}
		}

		/// <summary>
		/// Load replaces the caller's reference with a newly built Profile instead of filling the
		/// existing one, which is why the parameter is passed by ref.
		/// </summary>
		public static void Load(string filename, ref Profile profile)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Profile));
			// FileMode.Open requires the file to exist already.
			FileStream fileStream = new FileStream(filename, FileMode.Open);
			try
			{
				profile = (Profile)serializer.Deserialize(fileStream);
			}
			finally
			{
				fileStream.Close();
			}
		}

	}
	#endregion
}
