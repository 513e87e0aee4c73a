/*
 * Stand-in for Extended MAPI (mapi32.dll and the message store), which this machine lacks. The
 * default profile's store is a folder of RFC 822 message files in Maildir layout, named by the
 * environment variable MAPI_MAILSTORE: new/ holds the unread messages, cur/ the read ones. The
 * session, store, folders and status are unmanaged structs, as the code holds pointers to them;
 * each carries a handle to what it opened. Messages are parsed with MimeKit.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using MimeKit;

public unsafe class MAPI
{
	public const int S_OK = 0;
	public const int MAPI_E_LOGON_FAILED = unchecked((int)0x80040111);
	public const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);

	/// <summary>What each handle stands for: the store's folder, or a mail folder's path.</summary>
	private static Hashtable opened = new Hashtable();
	private static int lastHandle = 0;

	internal static int Open(object what)
	{
		lock (opened)
		{
			opened[++lastHandle] = what;
			return lastHandle;
		}
	}

	internal static object Find(int handle)
	{
		lock (opened)
		{
			return opened[handle];
		}
	}

	internal static void Close(int handle)
	{
		lock (opened)
		{
			opened.Remove(handle);
		}
	}

	internal static IntPtr Allocate(int size, int handle)
	{
		IntPtr p = Marshal.AllocHGlobal(size);
		Marshal.WriteInt32(p, handle);
		return p;
	}

	internal static void Free(int* p)
	{
		Close(*p);
		Marshal.FreeHGlobal((IntPtr)p);
	}

	public static int MAPIInitialize(IntPtr init)
	{
		return S_OK;
	}

	/// <summary>
	/// Only the default profile (an empty name) exists; its store is the folder MAPI_MAILSTORE names.
	/// </summary>
	public static int MAPILogonEx(int uiParam, string profileName, string password, int flags, IMAPISession** session)
	{
		string store = Environment.GetEnvironmentVariable("MAPI_MAILSTORE");
		if ((profileName != null && profileName != "") || store == null || !Directory.Exists(store))
			return MAPI_E_LOGON_FAILED;
		*session = (IMAPISession*)Allocate(sizeof(IMAPISession), Open(store));
		return S_OK;
	}
}

public unsafe struct IMAPISession
{
	public int Handle;

	public int OpenMsgStore(IMsgStore** store)
	{
		*store = (IMsgStore*)MAPI.Allocate(sizeof(IMsgStore), MAPI.Open(MAPI.Find(Handle)));
		return MAPI.S_OK;
	}

	public int OpenSpoolerStatus(IMAPIStatus** status)
	{
		*status = (IMAPIStatus*)MAPI.Allocate(sizeof(IMAPIStatus), MAPI.Open("spooler"));
		return MAPI.S_OK;
	}

	public int Logoff()
	{
		return MAPI.S_OK;
	}

	public void Release()
	{
		fixed (int* p = &Handle)
			MAPI.Free(p);
	}
}

public unsafe struct IMsgStore
{
	public int Handle;

	/// <summary>The inbox is the store's folder itself; deleted items are its .Trash folder.</summary>
	public int OpenFolder(bool deletedItems, IMAPIFolder** folder)
	{
		string path = (string)MAPI.Find(Handle);
		if (deletedItems)
			path = Path.Combine(path, ".Trash");
		*folder = (IMAPIFolder*)MAPI.Allocate(sizeof(IMAPIFolder), MAPI.Open(path));
		return MAPI.S_OK;
	}

	public void Release()
	{
		fixed (int* p = &Handle)
			MAPI.Free(p);
	}
}

public unsafe struct IMAPIFolder
{
	public int Handle;

	/// <summary>The folder's messages, unread (new/) first, each file in name order.</summary>
	public MAPIMessage[] GetContents()
	{
		string path = (string)MAPI.Find(Handle);
		ArrayList messages = new ArrayList();
		foreach (string sub in new string[] {"new", "cur"})
		{
			string dir = Path.Combine(path, sub);
			if (!Directory.Exists(dir))
				continue;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files);
			foreach (string file in files)
			{
				// As in Maildir, a name that starts with a dot is no message.
				if (!Path.GetFileName(file).StartsWith("."))
					messages.Add(new MAPIMessage(file, sub == "new"));
			}
		}
		return (MAPIMessage[])messages.ToArray(typeof(MAPIMessage));
	}

	public void Release()
	{
		fixed (int* p = &Handle)
			MAPI.Free(p);
	}
}

public unsafe struct IMAPIStatus
{
	public int Handle;

	public void Release()
	{
		fixed (int* p = &Handle)
			MAPI.Free(p);
	}
}

public struct ENTRYID
{
	public int Handle;
}

/// <summary>
/// The properties of one message. A sender or recipient without a display name shows its address.
/// </summary>
public class MAPIMessage
{
	public string MessageID;
	public string Subject;
	public string Body;
	public string HtmlBody;
	public string SenderName;
	public string SenderAddress;
	public string RecipientName;
	public string RecipientAddress;
	public bool Unread;
	public DateTime CreationTime;
	public DateTime ReceivedTime;

	public MAPIMessage(string file, bool unread)
	{
		MimeMessage message = MimeMessage.Load(file);
		MessageID = message.MessageId;
		Subject = message.Subject == null ? "" : message.Subject;
		Body = message.TextBody;
		HtmlBody = message.HtmlBody;
		foreach (MailboxAddress from in message.From.Mailboxes)
		{
			SenderAddress = from.Address;
			SenderName = from.Name == null || from.Name == "" ? from.Address : from.Name;
			break;
		}
		foreach (MailboxAddress to in message.To.Mailboxes)
		{
			RecipientAddress = to.Address;
			RecipientName = to.Name == null || to.Name == "" ? to.Address : to.Name;
			break;
		}
		Unread = unread;
		CreationTime = message.Date.LocalDateTime;
		ReceivedTime = File.GetLastWriteTime(file);
	}
}
