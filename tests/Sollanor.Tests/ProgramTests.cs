/*
 * Runs the built program and its alert popup against per-user registry settings. The constructor
 * runs the installer before every test to write fresh settings. Tests then change those settings
 * and run the installer again at the end. The "Registry" collection stops these tests from running
 * in parallel with others in that collection. Popup tests drive a form on the shared UiThread:
 * they read its state with Getter delegates through Run and poll until its slide-in settles.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using PrileLin;
using Sollanor.CallaDex;
using Sollanor.WinForms;
using Xunit;

namespace Sollanor.Tests
{
	[Collection("Registry")]
	public class ProgramTests
	{
		private delegate object Getter();

		public ProgramTests()
		{
			// xUnit makes a new instance per test, so every test starts from the installer's
			// settings.
			Installer.Installer.Main(new string[0]);
		}

		private static Process Start(string profile, string store)
		{
			// Climbs from the test output directory to the program's Debug build, so it depends on
			// the repository layout.
			string dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../PrileLin/bin/Debug/net48"));
			ProcessStartInfo info = new ProcessStartInfo(Path.Combine(dir, "PrileLin"), "PrileLin.exe " + profile);
			info.WorkingDirectory = dir;
			info.UseShellExecute = false;
			// EnvironmentVariables only applies because UseShellExecute is false. The mail store
			// path is set for the started process alone.
			info.EnvironmentVariables["MAPI_MAILSTORE"] = store;
			return Process.Start(info);
		}

		[Fact]
		public void TheProgramTurnsTheNewsletterIntoInfoletsAndRunsOnce()
		{
			string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../samples"));
			string profile = Path.GetTempFileName();
			File.Copy(Path.Combine(sample, "profile.xml"), profile, true);
			Process first = Start(profile, Path.Combine(sample, "mailstore"));
			try
			{
				// Gives the first instance time to start before the second is launched.
				Thread.Sleep(3000);
				Process second = Start(profile, Path.Combine(sample, "mailstore"));
				// The second start must exit within ten seconds while the first keeps running.
				Assert.True(second.WaitForExit(10000));
				Assert.False(first.HasExited);

				// Polls once a second, for up to 90 seconds, until the profile file contains an
				// Infolet element.
				for (int i = 0; i < 90 && File.ReadAllText(profile).IndexOf("<Infolet>") < 0; i++)
					Thread.Sleep(1000);
				// A further half second before loading, since the element can appear before the
				// write ends.
				Thread.Sleep(500);
				Profile loaded = null;
				Profile.Load(profile, ref loaded);
				Assert.Equal(2, loaded.Infolets.Count);
				Assert.Equal("Wing section found in Texas", loaded.Infolets[0].Title);
			}
			finally
			{
				// Kill is in finally so a failed assert never leaves the program running.
				first.Kill();
				File.Delete(profile);
			}
		}

		[Fact]
		public void OneInstanceIsNoOther()
		{
			// For the test process's own name the check returns false; for a name with no process
			// it returns true.
			Assert.False(new InstanceControl(Process.GetCurrentProcess().ProcessName).IsAnyInstanceExist());
			Assert.True(new InstanceControl("no-such-program").IsAnyInstanceExist());
		}

		private static RegistryKey Settings()
		{
			// Opened writable because the tests set and delete values under this key.
			return Registry.CurrentUser.OpenSubKey(@"Software\Sollanor\Sollanor CallaDex", true);
		}

		/// <summary>A new alert window, shown on the UI thread.</summary>
		private static InfoletPopupForm ShowPopup(UiThread ui)
		{
			// The form must be made and shown on the UI thread; the Getter hands it back through
			// Run as object.
			return (InfoletPopupForm)ui.Run(new Getter(delegate
			{
				InfoletPopupForm form = new InfoletPopupForm();
				form.Show();
				return form;
			}));
		}

		[Fact]
		public void TheAlertSlidesInAtTheCornerTheRegistryNames()
		{
			RegistryKey key = Settings();
			// The corner is stored as the enum's int value.
			key.SetValue("AlertLocation", (int)ViewRulesForm.InfoletPopupLocations.TopRight);
			key.Close();

			UiThread ui = UiThread.Shared;
			InfoletPopupForm popup = ShowPopup(ui);
			Infolet first = new Infolet();
			first.Title = "Talks resume";
			first.ShortText = "In Geneva.";
			popup.ShowInfolet(first);
			Infolet infolet = new Infolet();
			infolet.Title = "Wing found";
			infolet.ShortText = "Near Fort Worth.";
			infolet.Url = "http://news.localhost/wing";
			popup.ShowInfolet(infolet);
			// The window waits far to the right, then slides in at its corner 80 pixels from no
			// height, which Mono makes 2 (its smallest form); a failed native call hides it at 2,
			// and HideDown starts at 81. The second alert follows the first's five seconds.
			for (int i = 0; i < 250 && !(bool)ui.Run(new Getter(delegate { return popup.Left != 10000 && popup.Height == 82 &&
				popup.Controls.Find("linkLabelTitleUrl", true)[0].Text == "Wing found"; })); i++)
				Thread.Sleep(100);

			// All values are read in one UI-thread call so they describe the same moment.
			string shown = (string)ui.Run(new Getter(delegate
			{
				return popup.Visible + " " + popup.Left + "," + popup.Top + "," + popup.Height + " " + popup.Controls.Find("linkLabelTitleUrl", true)[0].Text +
					" / " + popup.Controls.Find("labelShortText", true)[0].Text + " " + popup.Controls.Find("linkLabelTitleUrl", true)[0].Enabled;
			}));
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			// TopRight puts the window flush with the working area's right edge and top, at the
			// full 82-pixel height.
			Assert.StartsWith("True " + (area.Width - popup.Width) + "," + area.Top + ",82 ", shown);
			Assert.EndsWith(" Wing found / Near Fort Worth. True", shown);

			// Close runs on the thread that owns the form; the installer then restores the
			// settings.
			ui.Run(new MethodInvoker(popup.Close));
			Installer.Installer.Main(new string[0]);
		}

		[Fact]
		public void AlertsOffOrUnreadableShowNothingAndTheCornerHasADefault()
		{
			RegistryKey key = Settings();
			key.SetValue("ShowAlerts", "0");
			key.Close();
			UiThread ui = UiThread.Shared;
			InfoletPopupForm popup = ShowPopup(ui);
			// A popup still at Left 10000 has not slid in.
			Getter hidden = new Getter(delegate { return popup.Left == 10000; });
			try
			{
				Infolet infolet = new Infolet();
				infolet.Title = "Wing found";
				popup.ShowInfolet(infolet);
				Thread.Sleep(1000);
				Assert.True((bool)ui.Run(hidden), "shown with alerts off");

				// With no settings at all the worker goes on, showing nothing.
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Sollanor\Sollanor CallaDex");
				popup.ShowInfolet(infolet);
				Thread.Sleep(1000);
				Assert.True((bool)ui.Run(hidden), "shown with no settings");

				// Alerts on, and no corner named: the bottom right.
				Installer.Installer.Main(new string[0]);
				key = Settings();
				// Removing only AlertLocation keeps alerts on, so the default corner is what gets
				// shown.
				key.DeleteValue("AlertLocation");
				key.Close();
				popup.ShowInfolet(infolet);
				// Polls for up to five seconds for the full height.
				for (int i = 0; i < 50 && !(bool)ui.Run(new Getter(delegate { return popup.Height == 82; })); i++)
					Thread.Sleep(100);
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				// The default is bottom right: the right edge, with the top 81 pixels above the
				// working area's bottom.
				Assert.Equal((area.Width - popup.Width) + "," + (area.Bottom - 81) + ",82",
					(string)ui.Run(new Getter(delegate { return popup.Left + "," + popup.Top + "," + popup.Height; })));
			}
			finally
			{
				// Runs even after a failed assert, so the popup is closed and the settings
				// restored.
				ui.Run(new MethodInvoker(popup.Close));
				Installer.Installer.Main(new string[0]);
			}
		}
	}
}
