/*
 * Stand-in for the installer, which cannot be had here: it creates the registry key that the
 * program reads, with an empty licence and the alert settings (alerts on, no sound, the
 * bottom-right corner). Mono keeps the registry in files under the user's home.
 * Run once before the program: mono Installer.exe
 */
using System;
using Microsoft.Win32;

namespace Installer
{
	public class Installer
	{
		public static void Main(string[] args)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Sollanor\Sollanor CallaDex");
			key.SetValue("LicenseKey", "");
			key.SetValue("ShowAlerts", "1");
			key.SetValue("PlaySound", "0");
			key.SetValue("AlertLocation", 3);
			key.Close();
			Console.WriteLine(@"Installed HKCU\Software\Sollanor\Sollanor CallaDex.");
		}
	}
}
