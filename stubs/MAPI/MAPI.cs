/*
 * Stand-in for Extended MAPI's objects (mapi32.dll and the message store), which this machine
 * lacks. The session, store, folders, status and entry ids are unmanaged structs, as the code
 * holds pointers to them.
 */

public struct IMAPISession
{
	public int Handle;
}

public struct IMsgStore
{
	public int Handle;
}

public struct IMAPIFolder
{
	public int Handle;
}

public struct IMAPIStatus
{
	public int Handle;
}

public struct ENTRYID
{
	public int Handle;
}
