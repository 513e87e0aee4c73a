/*
 * The README's example: opens the wizard for a new web page function and, on Finish, adds the
 * function to the profile file given on the command line (a new profile when there is none yet).
 * Run: mono WebWizard.exe profile.xml
 */
using System;
using System.IO;
using System.Windows.Forms;
using Sollanor.CallaDex;

namespace WebWizard
{
	public class WebWizard
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Profile profile = new Profile();
			if (File.Exists(args[0]))
				Profile.Load(args[0], ref profile);

			WebPageToInfoletsFunction function = new WebPageToInfoletsFunction();
			WizardForm wizard = new WizardForm();
			function.CreateUI(wizard);
			if (wizard.ShowDialog() == DialogResult.OK)
			{
				profile.Agents2.Add(function);
				profile.Save(args[0]);
			}
			Environment.Exit(0);
		}
	}
}
