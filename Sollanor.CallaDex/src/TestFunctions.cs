/*
 * Concrete Function steps for mail-processing chains: tests on an email's sender or subject,
 * extracting the body as Text, trimming and splitting Text, parsing three newsletter layouts into
 * Infolet or InfoletCollection values, and adding those to a collection. Each step casts Input to
 * the type named in its InputType and writes Output. FunctionManager and Function.RunNext feed one
 * step's Output to the next step's Input and stop when a step leaves Output null. Filter steps
 * therefore signal "no match" with a null Output, and an exception inside RunNext also ends the
 * chain with Output null.
 */
using System;
using System.Xml.Serialization;
using Sollanor.Messaging;
using System.Windows.Forms;
using Sollanor.Internet;

namespace Sollanor.CallaDex {
	/// <summary>
	/// A function to check new emails.
	/// </summary>
	public class EmailFunction : Function {
		public string SearchString;

		/// <summary>
		/// Leaves OutputType null, so a FunctionCollection that ends with this step reports no
		/// output type.
		/// </summary>
		public EmailFunction() {
			this.Name = "Email function";
			this.InputType = typeof(Sollanor.Messaging.EmailMessage);
		}
		public EmailFunction(string searchFor) {
			SearchString = searchFor;
			this.Name = "Email function";
			this.InputType = typeof(Sollanor.Messaging.EmailMessage);
		}
		/// <summary>
		/// Runs only this step and does not call RunNext, so no later step in a chain runs on this
		/// path.
		/// </summary>
		public void OnNewEmail(EmailMessage email) {
			Input = email;
			Run();
		}

		/// <summary>
		/// Passes the message through unchanged; SearchString is not consulted here.
		/// </summary>
		public override void Run() {
			EmailMessage em = (EmailMessage)Input;

			Output = em;
		}
	}

	public class SciAmFunction : Function {
		public SciAmFunction() {
			InputType = typeof(string);
			OutputType = typeof(InfoletCollection);
			Name = "Scientific American Newsletter Function";
		}

		/// <summary>
		/// Cuts the text at the "---- WEEKLY REVIEW ----" and "ASK THE EXPERTS" rows, splits it at
		/// "** ", and makes one science Infolet per section. The first row minus its first three
		/// characters is the title, the last row is the URL, and the rows between become the short
		/// text. base.Run() is the empty Function.Run, so chaining comes only from RunNext or
		/// FunctionManager.
		/// </summary>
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

	public class BreakingNewsFunction : Function {
		public BreakingNewsFunction() {
			InputType = typeof(string);
			OutputType = typeof(Infolet);
			Name = "CNN Breaking News Function";
		}

		/// <summary>
		/// The title is everything before "Watch CNN", trimmed, minus its first three characters.
		/// Text without that marker throws, which RunNext turns into a null Output.
		/// </summary>
		public override void Run() {
			// Extract the title from the text.
			string s = (string)Input;
			string title;

			// Create infolets from the text.

			int cnnweb = s.IndexOf("Watch CNN");
			if (cnnweb >= 0)
				title = s.Substring(0, cnnweb).Trim().Substring(3);
			else
				throw new Exception("BreakingNewsfunction failed!");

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

	public class CNNQuickNewsFunction : Function {
		public CNNQuickNewsFunction() {
			InputType = typeof(string);
			OutputType = typeof(InfoletCollection);
			Name = "CNN Quick News Function";
		}

		/// <summary>
		/// res[0], the text before the first tilde rule, is skipped. A two-row section names the
		/// category for the sections after it. Every other section is cut to start at its first
		/// "&gt; " row and split there. Each story's title is its first row minus two characters,
		/// its URL is its first "..." row minus five characters, and rows 2 up to that row are
		/// joined without separators as the short text.
		/// </summary>
		public override void Run() {
			// Split the text at category.
			Text t = new Text((string)Input);
	
			int bottomTag = t.IndexOf("================================================");
			if (bottomTag >= 0)
				t.RemoveAfter(bottomTag);

			// Stories that come before any category section keep this placeholder category.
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
				Text[] texts = cat.Split("> ");
				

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
	public class AddToInfoletsFunction : Function {
		[XmlIgnore]
		public InfoletCollection Infolets;

		public AddToInfoletsFunction() {
			Name = "Add function result to infolet collection";
		}

		public AddToInfoletsFunction(string name) {
			Name = name;
		}

		/// <summary>
		/// Accepts a single Infolet or an InfoletCollection; any other Input adds nothing. Output
		/// is never set here, so RunNext or FunctionManager stops after this step.
		/// </summary>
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

	public class CheckEmailSender : Function {
		private string from = "";

		public CheckEmailSender(string from) {
			this.from = from;

			InputType = typeof(EmailMessage);
			OutputType = typeof(EmailMessage);
		}

		/// <summary>
		/// Case-sensitive substring test on the sender's display name; a null Output on a mismatch
		/// stops the chain. An empty from matches every sender, because IndexOf of an empty string
		/// returns 0.
		/// </summary>
		public override void Run() {
			EmailMessage email = (EmailMessage)Input;

			// Check if the email sender is correct.
			if (email.From.Name.IndexOf(from) != -1) {
				Output = email;
				return;
			}
			Output = null;
		}
	}

	public class CheckEmailSubject : Function {
		private string subject = "";

		public CheckEmailSubject(string subject) {
			this.subject = subject;

			InputType = typeof(EmailMessage);
			OutputType = typeof(EmailMessage);
		}

		/// <summary>
		/// The same test on the subject line, with the same empty-string and null-Output behaviour.
		/// </summary>
		public override void Run() {
			EmailMessage email = (EmailMessage)Input;

			// Check if the email subject is correct.
			if (email.Subject.IndexOf(subject) != -1) {
				Output = email;	
				return;
			}
			Output = null;
		}
	}

	public class ShowEmailBody : Function {
		public ShowEmailBody() {
			InputType = typeof(EmailMessage);
			OutputType = typeof(EmailMessage);
		}
		/// <summary>
		/// Blocks on a modal message box until it is dismissed, then passes the message on
		/// unchanged.
		/// </summary>
		public override void Run() {
			EmailMessage email = (EmailMessage)Input;
			MessageBox.Show(email.Body);
			Output = email;
		}
	}

	public class ExtractEmailBody : Function {
		public ExtractEmailBody() {
			InputType = typeof(EmailMessage);
			OutputType = typeof(Text);
		}
		public override void Run() {
			EmailMessage email = (EmailMessage)Input;
			Output = new Text(email.Body);
		}
	}

	public class TextRemoveRowsBeforeAndIncluding : Function {
		public string SearchFor = "";
		public int RemoveTopRowCount = 0;
		public bool Trim = true;

		public TextRemoveRowsBeforeAndIncluding() {
			this.InputType = typeof(Text);
			this.OutputType = typeof(Text);
			SearchFor = "";
		}

		public TextRemoveRowsBeforeAndIncluding(string searchFor) {
			this.InputType = typeof(Text);
			this.OutputType = typeof(Text);
			SearchFor = searchFor;
		}

		/// <summary>
		/// Trims first, so SearchFor is looked up among the trimmed rows. An empty SearchFor passes
		/// the text through, and a SearchFor that is not found gives a null Output, which stops the
		/// chain. The first cut is made at index + 1, one row past the match, and the second cut at
		/// RemoveTopRowCount counts from the already-cut text.
		/// </summary>
		public override void Run() {
			Text t = new Text((Text)Input);
			
			// Trim the input.
			if (Trim)
				t.Trim();

			if (SearchFor == "") {
				Output = t;
				return;
			}

			int index = t.IndexOf(SearchFor);
			if (index == -1) {
				Output = null;
				return;
			}
			t.RemoveBefore(index + 1);

			t.RemoveBefore(RemoveTopRowCount);
			Output = t;
		}
	}

	
	public class TextRemoveRowsAfterAndIncluding : Function {
		public string SearchFor = "";
		public int RemoveBottomRowCount = 0;
		public bool Trim = true;

		public TextRemoveRowsAfterAndIncluding() {
			this.InputType = typeof(Text);
			this.OutputType = typeof(Text);
			SearchFor = "";
		}

		public TextRemoveRowsAfterAndIncluding(string searchFor) {
			this.InputType = typeof(Text);
			this.OutputType = typeof(Text);
			SearchFor = searchFor;
		}

		/// <summary>
		/// Unlike the Before variant, the search runs on the untrimmed text and trimming comes
		/// last. The second cut is made RemoveBottomRowCount rows above the match: a match at row
		/// 10 with a count of 2 cuts again at row 8.
		/// </summary>
		public override void Run() {
			Text t = new Text((Text)Input);

			if (SearchFor == "") {
				Output = t;
				return;
			}

			int index = t.IndexOf(SearchFor);
			if (index == -1) {
				Output = null;
				return;
			}
			t.RemoveAfter(index);

			t.RemoveAfter(index - RemoveBottomRowCount);

			// Trim the output.
			if (Trim) 
				t.Trim();
			Output = t;
		}
	}

	public class ShowText : Function {
		public ShowText() {
			InputType = typeof(Text);
			OutputType = typeof(Text);
		}
		public override void Run() {
			// Shows the text in a modal box and passes the same object on.
			MessageBox.Show(((Text)Input).ToString());
			Output = Input;
		}
	}

	/// <summary>
	/// Split a text into multiple sections (Text).
	/// </summary>
	public class SplitText : Function {
		public string SplitTag;
		public bool TrimSubSections = true;

		public SplitText() {
			InputType = typeof(Text);
			OutputType = typeof(Text[]);
		}

		public SplitText(string splitTag) {
			InputType = typeof(Text);
			OutputType = typeof(Text[]);
			SplitTag = splitTag;
		}
		
		/// <summary>
		/// A SplitTag that parses as a positive integer splits the text into chunks of that many
		/// rows, so "5" gives 5-row sections. Zero, a negative number, or text that int.Parse
		/// rejects (including null) is passed to SplitExpr instead, so "0" splits on the pattern
		/// "0". An exception from either split inside the try also lands in the catch, which
		/// retries with SplitExpr.
		/// </summary>
		public override void Run() {
			Text text = (Text)Input;

			Text[] sections;

			// Depending on the SplitTag do different things..
			try {
				// Try parsing it as splittag number.
				int splitSize = int.Parse(SplitTag);

				if (splitSize > 0) {
					// Split into parts with the specified number of rows.
					sections = text.SplitAtEvery(splitSize);
				}
				else {
					// Split at tag (regexp).
					sections = text.SplitExpr(SplitTag);
				}
			} catch {
				// Split at tag (regexp).
				sections = text.SplitExpr(SplitTag);
			}


			// Trim all sections.
			if (TrimSubSections) {
				foreach (Text t in sections)
					t.Trim();
			}


			Output = sections;
		}
	}
}
