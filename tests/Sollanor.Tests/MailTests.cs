/*
 * Tests reading mail through MapiX from a directory store named in the MAPI_MAILSTORE variable.
 * Messages in new count as unread and messages in cur as read. The inbox agent and the filter
 * chain that turns the newsletter into infolets are tested on top of this. The MailStore
 * collection keeps tests that share the variable from running alongside each other.
 */
using System;
using System.IO;
using System.Threading;
using Sollanor.CallaDex;
using Sollanor.Messaging;
using Xunit;

namespace Sollanor.Tests
{
	[Collection("MailStore")]
	public class MailTests : IDisposable
	{
		/// <summary>
		/// A unique folder for each instance, so that parallel runs do not share files.
		/// </summary>
		private string store = Path.Combine(Path.GetTempPath(), "mailstore-" + Guid.NewGuid().ToString("N"));

		public MailTests()
		{
			Directory.CreateDirectory(Path.Combine(store, "new"));
			Directory.CreateDirectory(Path.Combine(store, "cur"));
			Put("new", "1.eml", "\"CNN Quick News\" <quicknews@cnn.localhost>", "Your CNN Quick News", "text/plain", Samples.QuickNews);
			Put("cur", "2.eml", "friend@mail.localhost", "Lunch", "text/html", "<html><body><p>Lunch at noon?</p></body></html>");
			Environment.SetEnvironmentVariable("MAPI_MAILSTORE", store);
		}

		public void Dispose()
		{
			Directory.Delete(store, true);
		}

		/// <summary>
		/// Writes a minimal RFC 822 message with the given headers and body.
		/// </summary>
		private void Put(string folder, string name, string from, string subject, string type, string body)
		{
			File.WriteAllText(Path.Combine(Path.Combine(store, folder), name),
				"From: " + from + "\r\nTo: Reader <reader@mail.localhost>\r\nSubject: " + subject +
				"\r\nDate: Mon, 03 Feb 2003 10:00:00 +0000\r\nMessage-ID: <" + name + "@mail.localhost>\r\n" +
				"Content-Type: " + type + "; charset=utf-8\r\n\r\n" + body);
		}

		[Fact]
		public void MapiXListsTheStoredMessages()
		{
			MapiX mapi = new MapiX();
			mapi.Logon();
			Assert.Equal(0, mapi.LastError);
			EmailMessage[] messages = mapi.GetEmailMessages(0);
			mapi.Dispose();
			// Calling Dispose a second time must not throw.
			mapi.Dispose();

			Assert.Equal(2, messages.Length);
			// The message from new comes first in the list.
			EmailMessage news = messages[0];
			Assert.True(news.Unread);
			Assert.Equal("Your CNN Quick News", news.Subject);
			Assert.Equal("CNN Quick News", news.From.Name);
			Assert.Equal("quicknews@cnn.localhost", news.From.Address);
			Assert.Equal("Reader", news.To.Name);
			Assert.Equal("reader@mail.localhost", news.To.Address);
			Assert.StartsWith("CNN QUICK NEWS", news.Body);
			Assert.False(news.HtmlFormat);
			// The UTC Date header is given back in local time.
			Assert.Equal(new DateTime(2003, 2, 3, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), news.CreationTime);
			Assert.Equal("1.eml@mail.localhost", news.MsgID);

			// Read, no display name, no plain body.
			EmailMessage lunch = messages[1];
			Assert.False(lunch.Unread);
			// With no display name, the address is used as the name.
			Assert.Equal("friend@mail.localhost", lunch.From.Name);
			Assert.Null(lunch.Body);
			Assert.True(lunch.HtmlFormat);
			Assert.Contains("Lunch at noon?", lunch.HtmlBody);
		}

		[Fact]
		public void LogonFailsWithoutAStore()
		{
			Environment.SetEnvironmentVariable("MAPI_MAILSTORE", Path.Combine(store, "missing"));
			MapiX mapi = new MapiX();
			mapi.Logon();
			// A missing store makes the logon fail, and the message list comes back empty rather
			// than null.
			Assert.Equal(MAPI.MAPI_E_LOGON_FAILED, mapi.LastError);
			Assert.Empty(mapi.GetEmailMessages(0));
			mapi.Dispose();
		}

		[Fact]
		public void InboxAgentRaisesNewEmailForUnreadMessages()
		{
			EmailInboxAgent agent = new EmailInboxAgent();
			agent.Interval = 1;
			ManualResetEvent found = new ManualResetEvent(false);
			System.Collections.ArrayList subjects = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
			agent.NewEmailFound += delegate(EmailMessage em) { subjects.Add(em.Subject); found.Set(); };
			agent.Start();
			Assert.True(found.WaitOne(10000));
			agent.Stop();
			// Only unread mail is reported, so the read Lunch message is skipped.
			Assert.DoesNotContain("Lunch", subjects.ToArray());
			Assert.Contains("Your CNN Quick News", subjects.ToArray());
		}

		[Fact]
		public void TheEmailPathAddsTheNewslettersInfolets()
		{
			InfoletCollection infolets = new InfoletCollection();
			EmailFilter filter = new EmailFilter("CNN Quick News");
			filter.Child = new CNNQuickNewsFilter();
			AddToInfoletsAgent add = new AddToInfoletsAgent();
			add.Infolets = infolets;
			filter.Child.Child = add;

			EmailInboxAgent agent = new EmailInboxAgent();
			agent.Interval = 1;
			agent.NewEmailFound += new NewEmail(filter.OnNewEmail);
			// Process runs one poll at once, without Start. The message goes through the subject
			// filter, then the newsletter parser, then into the collection.
			agent.Process();

			Assert.Equal(3, infolets.Count);
			Assert.Equal("Wing section found in Texas", infolets[0].Title);
		}
	}
}
