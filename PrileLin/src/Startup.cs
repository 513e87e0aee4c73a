/*
 * The program's start. It exits at once when another instance runs. Otherwise it loads the
 * profile file named on its command line (a new profile when there is none), sets an inbox agent
 * going for each email filter and each web page function on its schedule, all adding to the
 * profile's infolets, and shows each new infolet in the alert window, writing the profile back
 * when new ones have arrived.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SHDocVw;
using Sollanor.CallaDex;
using Sollanor.Internet;
using Sollanor.WinForms;

namespace PrileLin
{
	public class Startup
	{
		private static string file;
		private static Profile profile = new Profile();
		private static InfoletPopupForm popup;
		/// <summary>
		/// How many of the profile's infolets have been shown.
		/// </summary>
		private static int shown;

		[STAThread]
		public static void Main(string[] args)
		{
			if (new InstanceControl(Process.GetCurrentProcess().ProcessName).IsAnyInstanceExist())
				return;

			file = args[0];
			if (File.Exists(file))
				Profile.Load(file, ref profile);
			shown = profile.Infolets.Count;

			foreach (Filter filter in profile.Agents)
			{
				if (filter is EmailFilter)
				{
					for (Filter child = filter.Child; child != null; child = child.Child)
					{
						if (child is AddToInfoletsAgent)
							((AddToInfoletsAgent)child).Infolets = profile.Infolets;
					}
					EmailInboxAgent inbox = new EmailInboxAgent();
					inbox.NewEmailFound += new NewEmail(((EmailFilter)filter).OnNewEmail);
					inbox.Start();
				}
			}

			foreach (Function function in profile.Agents2)
			{
				if (function is WebPageToInfoletsFunction)
				{
					WebPageToInfoletsFunction web = (WebPageToInfoletsFunction)function;
					web.functions.Input = new Explorer(new InternetExplorerClass());
					AddToInfoletsFunction add = new AddToInfoletsFunction();
					add.Infolets = profile.Infolets;
					FunctionCollection chain = new FunctionCollection();
					chain.Add(web.functions);
					chain.Add(add);
					web.FunctionSchedule.Function = chain;
					web.FunctionSchedule.On = true;
				}
			}

			popup = new InfoletPopupForm();
			Timer timer = new Timer();
			timer.Interval = 1000;
			timer.Tick += new EventHandler(OnTick);
			timer.Start();
			Application.Run(popup);
			Environment.Exit(0);
		}

		/// <summary>
		/// Queues the infolets that arrived since the last tick, and saves the profile.
		/// </summary>
		private static void OnTick(object sender, EventArgs e)
		{
			if (shown == profile.Infolets.Count)
				return;
			for (; shown < profile.Infolets.Count; shown++)
				popup.ShowInfolet(profile.Infolets[shown]);
			profile.Save(file);
		}
	}
}
