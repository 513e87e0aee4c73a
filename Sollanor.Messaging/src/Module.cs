/*
 * Declares the MAPI uninitialize import and an entry returning zero.
 */
using System.Runtime.InteropServices;

internal class Module
{
	[DllImport("mapi32.dll")]
	public static extern void MAPIUninitialize();

	public static int main() {
		return 0;
	}
}
