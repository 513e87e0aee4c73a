/*
 * The session half of MapiX: Logon opens the session, the default store, its inbox and
 * deleted-items folders and the spooler status, keeping the result in LastError; Logoff releases
 * them all; GetEmailMessages reads the inbox.
 */
using System;
using System.Collections;

namespace Sollanor.Messaging
{
	public partial class MapiX
	{
		public unsafe void Logon(string profile, string password, int flags)
		{
			m_hRes = MAPI.MAPIInitialize(IntPtr.Zero);
			if (m_hRes != MAPI.S_OK)
				return;

			IMAPISession* session;
			m_hRes = MAPI.MAPILogonEx(0, profile, password, flags, &session);
			if (m_hRes != MAPI.S_OK)
				return;
			m_lpMAPISession = session;

			IMsgStore* store;
			m_hRes = m_lpMAPISession->OpenMsgStore(&store);
			if (m_hRes != MAPI.S_OK)
				return;
			m_lpMDB = store;

			IMAPIFolder* folder;
			m_hRes = m_lpMDB->OpenFolder(false, &folder);
			if (m_hRes != MAPI.S_OK)
				return;
			m_lpInboxFolder = folder;
			m_hRes = m_lpMDB->OpenFolder(true, &folder);
			if (m_hRes != MAPI.S_OK)
				return;
			m_lpDeleteFolder = folder;

			IMAPIStatus* status;
			m_hRes = m_lpMAPISession->OpenSpoolerStatus(&status);
			if (m_hRes != MAPI.S_OK)
				return;
			m_pSpoolerStat = status;
		}

		public unsafe void Logoff()
		{
			if (m_pSpoolerStat != null)
				m_pSpoolerStat->Release();
			if (m_lpDeleteFolder != null)
				m_lpDeleteFolder->Release();
			if (m_lpInboxFolder != null)
				m_lpInboxFolder->Release();
			if (m_lpMDB != null)
				m_lpMDB->Release();
			if (m_lpMAPISession != null)
			{
				m_hRes = m_lpMAPISession->Logoff();
				m_lpMAPISession->Release();
			}
			m_pSpoolerStat = null;
			m_lpDeleteFolder = null;
			m_lpInboxFolder = null;
			m_lpMDB = null;
			m_lpMAPISession = null;
		}

		/// <summary>
		/// The inbox's messages, at most count of them (0 for all); none when not logged on.
		/// </summary>
		public unsafe EmailMessage[] GetEmailMessages(int count)
		{
			if (m_lpInboxFolder == null)
				return new EmailMessage[0];

			ArrayList messages = new ArrayList();
			foreach (MAPIMessage m in m_lpInboxFolder->GetContents())
			{
				if (count > 0 && messages.Count == count)
					break;
				EmailMessage em = new EmailMessage();
				em.EntryID = messages.Count;
				em.MsgID = m.MessageID;
				em.Subject = m.Subject;
				em.Body = m.Body;
				em.HtmlBody = m.HtmlBody;
				em.HtmlFormat = m.HtmlBody != null;
				em.From = new EmailMessage.EmailAddress();
				em.From.Name = m.SenderName;
				em.From.Address = m.SenderAddress;
				em.To = new EmailMessage.EmailAddress();
				em.To.Name = m.RecipientName;
				em.To.Address = m.RecipientAddress;
				em.Unread = m.Unread;
				em.CreationTime = m.CreationTime;
				em.ReceivedTime = m.ReceivedTime;
				messages.Add(em);
			}
			return (EmailMessage[])messages.ToArray(typeof(EmailMessage));
		}

		/// <summary>
		/// What the garbage collector runs for a MapiX that was never disposed: a cleanup that is
		/// not an explicit Dispose.
		/// </summary>
		~MapiX()
		{
			Dispose(false);
		}
	}
}
