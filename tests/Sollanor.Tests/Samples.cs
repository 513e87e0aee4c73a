/*
 * Holds hand-made newsletter texts in the shapes the mail filters parse, plus a helper that builds
 * an EmailMessage from sender name, subject and body.
 */
using Sollanor.Messaging;

namespace Sollanor.Tests
{
	/// <summary>
	/// Newsletters made by hand in the shape that each filter parses.
	/// </summary>
	public class Samples
	{
		/// <summary>
		/// Stories sit in sections between tilde rules; each starts with "&gt; " and ends with an
		/// address after three dots. After the "=" rule a line still contains "&gt; ".
		/// </summary>
		public const string QuickNews =
			"CNN QUICK NEWS\r\n" +
			"Monday, February 3, 2003\r\n" +
			"~~~~~~~~~~~~~~~~~~~~~~\r\n" +
			"WORLD\r\n" +
			"~~~~~~~~~~~~~~~~~~~~~~\r\n" +
			"> Wing section found in Texas\r\n" +
			"  February 3, 2003\r\n" +
			"  Searchers found a section of a wing\r\n" +
			"  near Fort Worth.\r\n" +
			"  ...http://news.localhost/wing\r\n" +
			"\r\n" +
			"> Talks resume\r\n" +
			"  February 3, 2003\r\n" +
			"  The talks resumed today.\r\n" +
			"  ...http://news.localhost/talks\r\n" +
			"~~~~~~~~~~~~~~~~~~~~~~\r\n" +
			"SCIENCE\r\n" +
			"~~~~~~~~~~~~~~~~~~~~~~\r\n" +
			"> Comet seen\r\n" +
			"  February 3, 2003\r\n" +
			"  A comet was seen.\r\n" +
			"  ...http://news.localhost/comet\r\n" +
			"================================================\r\n" +
			"To unsubscribe > write to us.\r\n";

		/// <summary>
		/// Each story starts with "** " and ends with its address line; another heading and story
		/// follow the last one.
		/// </summary>
		public const string WeeklyReview =
			"Scientific American\r\n" +
			"---- WEEKLY REVIEW ----\r\n" +
			"** Ice on the moon\r\n" +
			"Probes found ice.\r\n" +
			"More to come.\r\n" +
			"http://science.localhost/ice\r\n" +
			"\r\n" +
			"** Faster chips\r\n" +
			"Chips got faster.\r\n" +
			"http://science.localhost/chips\r\n" +
			"ASK THE EXPERTS\r\n" +
			"** Why is the sky blue?\r\n";

		/// <summary>
		/// A single headline after "-- ", then a blank line and a closing line.
		/// </summary>
		public const string BreakingNews =
			"-- Shuttle launch delayed\r\n\r\nWatch CNN or log on to the web site for the latest.\r\n";

		/// <summary>
		/// Only From.Name, Subject and Body are set; every other field keeps its EmailMessage
		/// default.
		/// </summary>
		public static EmailMessage Email(string fromName, string subject, string body)
		{
			EmailMessage email = new EmailMessage();
			email.From = new EmailMessage.EmailAddress();
			email.From.Name = fromName;
			email.Subject = subject;
			email.Body = body;
			return email;
		}
	}
}
