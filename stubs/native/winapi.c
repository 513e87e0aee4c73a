/*
 * Stand-in for the Windows DLLs that the code calls through DllImport, which this machine lacks.
 * Mono's dllmap in the .config beside each importing assembly points them here.
 * mapi32.dll: MAPIUninitialize ends the MAPI stand-in's session with the store; it holds nothing.
 */

void MAPIUninitialize(void)
{
}
