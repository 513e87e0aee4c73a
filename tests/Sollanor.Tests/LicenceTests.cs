/*
 * Tests the client licence kept in the current user's registry key: storing and clearing it,
 * checking it against a LicenseServer on a local port, when a check is due, expiry, and the web
 * account key. The constructor reinstalls the key before each test. The Registry collection keeps
 * these tests from running alongside other tests in that collection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Sollanor.CallaDex;
using Sollanor.Licensing;
using Xunit;

namespace Sollanor.Tests
{
	[Collection("Registry")]
	public class LicenceTests
	{
		private const string KeyName = @"Software\Sollanor\Sollanor CallaDex";
		private const string Format = "yyyy-MM-dd HH:mm:ss";

		public LicenceTests()
		{
			Installer.Installer.Main(new string[0]);
		}

		/// <summary>
		/// Binds to port 0 to get a port from the system, then releases it.
		/// </summary>
		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Stores a licence with the given dates, as EncryptedLicense writes it.</summary>
		private static void Store(DateTime lastContact, DateTime lastChecked)
		{
			// The fields are MAC, install time, key, last contact, valid flag and last checked,
			// separated by ';'. Index 3 is last contact and index 5 is last checked.
			string text = "00-11-22-33-44-55;" + DateTime.Now.ToString(Format) + ";KEY-1;" +
				lastContact.ToString(Format) + ";True;" + lastChecked.ToString(Format);
			RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName, true);
			key.SetValue("LicenseKey", Algorithms.Encrypt(text));
			key.Close();
		}

		[Fact]
		public void SetLicenseThenLoadGivesTheKeyAndThisMachinesAddress()
		{
			ClientLicense.SetLicense("KEY-1");
			ClientLicense licence = ClientLicense.LoadFromRegistry();
			Assert.Equal("KEY-1", licence.LicenseKey);
			Assert.Equal(ClientLicense.GetMacAddress(), licence.MacAddress);
			Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", licence.MacAddress);

			ClientLicense.ClearLicenseFromRegistry();
			Assert.Null(ClientLicense.LoadFromRegistry().LicenseKey);
		}

		[Fact]
		public void TheServerRefusesAndTheCheckIsStored()
		{
			int port = FreePort();
			LicenseServer.LicenseServer server = new LicenseServer.LicenseServer(port);
			try
			{
				ClientLicense.SetLicense("KEY-1");
				string sent = (string)Registry.CurrentUser.OpenSubKey(KeyName).GetValue("LicenseKey");
				DateTime before = DateTime.Now.AddSeconds(-1);

				Assert.False(ClientLicense.CheckAgainstServer("localhost:" + port));

				// The server received exactly the encrypted value held in the registry.
				Assert.Equal(sent, server.LastReceived);
				ClientLicense licence = ClientLicense.LoadFromRegistry();
				Assert.False(licence.Valid);
				Assert.Equal("KEY-1", licence.LicenseKey);
				string[] stored = Algorithms.Decrypt((string)Registry.CurrentUser.OpenSubKey(KeyName).GetValue("LicenseKey")).Split(';');
				// After a refusal both the contact and check dates are set to now, and Valid is
				// false.
				Assert.InRange(DateTime.ParseExact(stored[3], Format, null), before, DateTime.Now);
				Assert.InRange(DateTime.ParseExact(stored[5], Format, null), before, DateTime.Now);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void NoServerMeansNotValid()
		{
			ClientLicense.SetLicense("KEY-1");
			Assert.False(ClientLicense.CheckAgainstServer("localhost:" + FreePort()));
		}

		[Fact]
		public void TimeToCheckFollowsTheStoredDates()
		{
			// The test comments treat this date as "never".
			DateTime never = new DateTime(1968, 4, 12);
			DateTime now = DateTime.Now;

			// Never checked: the check time is set, and it is not yet time.
			Store(now.AddDays(-6), never);
			Assert.False(ClientLicense.TimeToCheckLicense);
			// The first call stores a check time, so the second call is not due either.
			Assert.False(ClientLicense.TimeToCheckLicense);

			// Checked within the hour: not yet, however old the last contact.
			Store(now.AddDays(-6), now.AddMinutes(-30));
			Assert.False(ClientLicense.TimeToCheckLicense);

			// Checked over an hour ago (in the afternoon too), with the last contact over five days ago.
			Store(now.AddDays(-6), now.AddHours(-13));
			Assert.True(ClientLicense.TimeToCheckLicense);

			// A last contact only four days ago is not yet due a check.
			Store(now.AddDays(-4), now.AddHours(-2));
			Assert.False(ClientLicense.TimeToCheckLicense);

			// Never contacted: the contact time is set.
			Store(never, now.AddHours(-2));
			Assert.False(ClientLicense.TimeToCheckLicense);
			Assert.False(ClientLicense.LicenseExpired);
		}

		[Fact]
		public void LicenseExpiresTenDaysAfterTheLastContact()
		{
			// Nine days since the last contact is still valid; eleven days is expired.
			Store(DateTime.Now.AddDays(-9), DateTime.Now);
			Assert.False(ClientLicense.LicenseExpired);
			Store(DateTime.Now.AddDays(-11), DateTime.Now);
			Assert.True(ClientLicense.LicenseExpired);
		}

		[Fact]
		public void WebAccountKeyHoldsTheKeyAndTheTime()
		{
			ClientLicense.SetLicense("KEY-1");
			// The key decrypts to the licence key and the time in minutes, separated by a comma.
			string[] parts = Algorithms.Decrypt(ClientLicense.GetWebAccountKey()).Split(',');
			Assert.Equal("KEY-1", parts[0]);
			DateTime at = DateTime.ParseExact(parts[1], "yyyyMMddHHmm", null);
			Assert.True(Math.Abs((DateTime.Now - at).TotalMinutes) < 2);
		}

		[Fact]
		public void WithoutTheRegistryKeyEachCallAsksForAReinstall()
		{
			Registry.CurrentUser.DeleteSubKeyTree(KeyName);
			try
			{
				Exception e = Assert.Throws<Exception>(delegate { ClientLicense.LoadFromRegistry(); });
				Assert.Contains("re-install", e.Message);
				e = Assert.Throws<Exception>(delegate { ClientLicense.SetLicense("KEY-1"); });
				Assert.Contains("re-install", e.Message);
				e = Assert.Throws<Exception>(delegate { ClientLicense.ClearLicenseFromRegistry(); });
				Assert.Contains("re-install", e.Message);
			}
			finally
			{
				// Reinstalling restores the key for the tests that run after this one.
				Installer.Installer.Main(new string[0]);
			}
		}
	}
}
