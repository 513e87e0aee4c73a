using System;
using System.Xml.Serialization;
using Sollanor.Messaging;
using System.Windows.Forms;

namespace Sollanor.CallaDex {
	/// <summary>
	/// A filter to check new emails.
	/// </summary>
	public class EmailFilter : Filter {
		public string SearchString;

		public EmailFilter() {
			Name = "Email filter";
		}
		public EmailFilter(string searchFor) {
			SearchString = searchFor;
			Name = "Email filter";
		}
		public void OnNewEmail(EmailMessage email) {
			Input = email;
			Run();
		}

		public override void Run() {
			EmailMessage email = (EmailMessage)Input;

			// Check if the email subject or sender matches.
			if (email.Subject.IndexOf(SearchString) >= 0 ||
				email.From.Name.IndexOf(SearchString) >= 0) {
				Output = email.Body;
				base.Run();
			}
		}

	}
	public class SciAmFilter : Filter {
		public SciAmFilter() {
			InputType = typeof(string).Name;
			OutputType = typeof(InfoletCollection).Name;
			Name = "Scientific American Newsletter Filter";
		}

		public override void Run() {
			// Split the text at new infolets..
			Text t = new Text((string)Input);
			int index = t.IndexOf("---- WEEKLY REVIEW ----");
			t.RemoveBefore(index + 1);
			index = t.IndexOf("ASK THE EXPERTS");
			t.RemoveAfter(index);

			Text[] res = t.Split("** ");

			// Create infolets from the text.
			InfoletCollection infs = new InfoletCollection();
			Infolet infolet;
			foreach (Text text in res) {
				infolet = new Infolet();
				text.Trim();
				infolet.Title = text[0].Substring(3).Trim();
				infolet.Url = text[text.Rows - 1].Trim();

				string shortText = "";
				for (int i = 1; i < text.Rows - 1; i++) {
					shortText += text[i] + "\n";
				}
				infolet.ShortText = shortText;
				infolet.Importance = 0.5f;
				infolet.FoundAt = System.DateTime.Now;
				infolet.Category = "science";
				infolet.Unread = true;
				infolet.Source = "Scientific American Weekly Review Newsletter";

				infs.Add(infolet);
			}

			Output = infs;
			base.Run();
		}
	}

	public class BreakingNewsFilter : Filter {
		public BreakingNewsFilter() {
			InputType = typeof(string).Name;
			OutputType = typeof(Infolet).Name;
			Name = "CNN Breaking News Filter";
		}

		public override void Run() {
			// Extract the title from the text.
			string s = (string)Input;
			string title;
			// Create infolets from the text.

			int cnnweb = s.IndexOf("Watch CNN");
			if (cnnweb >= 0)
				title = s.Substring(0, cnnweb).Trim().Substring(3);
			else
				throw new Exception("BreakingNewsfilter failed!");

			Infolet infolet = new Infolet();
			infolet.Title = title;
			infolet.Importance = 0.7f;
			infolet.FoundAt = System.DateTime.Now;
			infolet.Category = "news";
			infolet.Unread = true;
			infolet.Source = "CNN.com's Breaking News E-Mail Alert";

			Output = infolet;
			base.Run();
		}
	}

	public class CNNQuickNewsFilter : Filter {
		public CNNQuickNewsFilter() {
			InputType = typeof(string).Name;
			OutputType = typeof(InfoletCollection).Name;
			Name = "CNN Quick News Filter";
		}

		public override void Run() {
			// Split the text at category.
			Text t = new Text((string)Input);
			
			int bottomTag = t.IndexOf("================================================");
			if (bottomTag >= 0)
				t.RemoveAfter(bottomTag);

			string category = "<error>";
			Text[] res = t.Split("~~~~~~~~~~~");


			// Create infolets from the text.
			Text cat;
			Infolet infolet;
			InfoletCollection infs = new InfoletCollection();
			for (int i = 1; i < res.Length; i++) {
				cat = res[i];
				if (cat.Rows == 2) {
					// Cat only contains one row. This is the category name.
					category = cat[1].Trim();
					continue;
				}

				// Remove row indicating category and url, not to be confused
				// with row starting story text.
				cat.RemoveBefore(cat.IndexOf("> "));
				Text[] texts = cat.Split("> ", false);
				

				foreach (Text text in texts) {
					text.Trim();
					infolet = new Infolet();
					infolet.Title = text[0].Substring(2).Trim();
					int firstList = text.IndexOf("...");
					infolet.Url = text[firstList].Substring(5).Trim();
					infolet.ShortText = "";
					for (int j = 2; j < firstList; j++)
						infolet.ShortText += text[j];
					infolet.ShortText = infolet.ShortText.Trim();
					infolet.Importance = 0.4f;
					infolet.FoundAt = System.DateTime.Now;
					infolet.Category = category;
					infolet.Unread = true;
					infolet.Source = "CNN Quick News email";

					infs.Add(infolet);
				}
			}

			Output = infs;
			base.Run();
		}
	}

	/// <summary>
	/// Add a newsletter to the webgui.
	/// </summary>
	public class AddToInfoletsAgent : Filter {
		[XmlIgnore]
		public InfoletCollection Infolets;

		public AddToInfoletsAgent() {
			Name = "Add filter result to infolet collection";
		}

		public AddToInfoletsAgent(string name) {
			Name = name;
		}

		public override void Run() {
			if (Infolets == null) {
				throw new Exception("AddToInfoletsAgent.Infolets (infolet collection) is null.");
			}

			// The can be either an infolet or a collection of infolets..
			// NOTE: This is needed when batch filtering many emails..
			if (Input is Infolet) {
				Infolets.Add((Infolet)Input);
			}
			if (Input is InfoletCollection) {
				foreach (Infolet i in (InfoletCollection)Input) {
					Infolets.Add(i);
				}
			}
		}
	}
}
