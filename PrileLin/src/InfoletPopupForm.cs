/*
 * Runs a borderless, always-on-top alert window fed by a synchronized queue. Callers add items
 * through ShowInfolet, and a worker thread started in InfoletPopupForm_Load polls the queue. For
 * each item the worker uses Invoke to run UpdatePopup, then ShowUp, and later HideDown on the UI
 * thread, holding the alert visible for five seconds in between. ShowUp and HideDown read the
 * screen corner from the registry and animate the form's height two pixels per step. They re-anchor
 * the child controls so the content slides in from the nearest screen edge. Kill aborts the worker
 * and is reached from both Closing and Dispose.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Sollanor.CallaDex;


namespace PrileLin
{
	public class InfoletPopupForm : Form
	{

		[System.Runtime.InteropServices.DllImport("User32.dll")] 
		public static extern int ShowWindow(IntPtr hWnd, int cmdShow);

		/// <summary>
		/// Show-window command that displays the window without activating it, so the alert never
		/// takes keyboard focus from the user's current window.
		/// </summary>
		private const int SW_SHOWNOACTIVATE = 4;

		[System.Runtime.InteropServices.DllImport("User32.dll")] 
		public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);
		
		private const int SWP_NOACTIVATE = 0x0010;
		/// <summary>
		/// Insert-after value that places the window above all non-topmost windows; it is paired
		/// with SWP_NOACTIVATE so repositioning also leaves focus alone.
		/// </summary>
		private const int HWND_TOPMOST = -1;
	

		private System.Windows.Forms.Label labelShortText;
		private System.Windows.Forms.Panel panelBorder;
		private System.Windows.Forms.PictureBox pictureBoxCallaDexIcon;
		private System.Windows.Forms.LinkLabel linkLabelTitleUrl;
		private System.Windows.Forms.PictureBox pictureBoxSollanor;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Shared between callers of ShowInfolet and the worker thread; the synchronized wrapper
		/// serializes Enqueue, Dequeue, Count and Clear across them.
		/// </summary>
		Queue queue = Queue.Synchronized(new Queue());
		System.Threading.Thread thread;

		delegate void UpdatePopupDelegate(Infolet i);
		delegate void UpdateLocationDelegate();

		/// <summary>
		/// Address of the item now on screen, kept for the link click handler; never null, because
		/// UpdatePopup stores an empty string instead.
		/// </summary>
		string url;

		/// <summary>
		/// Fully expanded height, set in InfoletPopupForm_Load; ShowUp and HideDown animate between
		/// zero and this value.
		/// </summary>
		int originalHeight;

		[DllImport("winmm.dll", EntryPoint="PlaySound", CharSet=CharSet.Ansi, ExactSpelling=true)] 
		public static extern int PlaySound(string pszSound, int hmod, 
			PlaySoundFlag fdwSound);

		public enum PlaySoundFlag
		{
			Synchronously = 0x0000,
			Asynchronously = 0x0001,
			NoDefault = 0x0002,
			Memory = 0x0004,
			Loop = 0x0008,
			NoStop = 0x0010,
			NoWait = 0x00002000,
			Alias = 0x00010000,
			AliasId = 0x00110000,
			Filename = 0x00020000,
			Resource = 0x00042004,
			Purge = 0x0040,
			Application = 0x0080
		}


		public InfoletPopupForm(string url, string title, string shortText)
		{
			InitializeComponent();
			this.TopMost=true;
			// Puts the window far to the right so it is not seen at its default position before
			// ShowUp places it.
			this.Left=10000;
			Infolet i = new Infolet();
			i.Url=url;
			i.Title=title;
			i.ShortText=shortText;
			// The item waits in the queue until InfoletPopupForm_Load starts the worker thread.
			ShowInfolet(i);
		}

		public InfoletPopupForm()
		{
			InitializeComponent();
			this.TopMost=true;
			this.Left=10000;
		}


		public void ShowInfolet(Infolet i)
		{
			// Only enqueues; display happens later on the worker's schedule, one item at a time.
			queue.Enqueue(i);
		}

		private bool ShowAlerts
		{
			get
			{
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Sollanor\\Sollanor CallaDex");
                if(registryKey==null)
                {
					throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
                }

				bool show=false;

				try
				{
				// Only the exact string "1" enables alerts, and a missing value falls back to "0".
				// A stored value that is not a string fails the cast, and the error is rethrown
				// with its message.
				show=(string)registryKey.GetValue("ShowAlerts", "0")=="1";
				}
				catch (Exception e)
				{
				throw new Exception("Sollanor CallaDex registry read error ["+e.Message+"].");
                }
				finally
				{
					registryKey.Close();
				}

				return show;
			}
		}

		private bool PlaySounds
		{
			get
			{
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Sollanor\\Sollanor CallaDex");
                if(registryKey==null)
                {
					throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
                }

				bool play=false;

				try
				{
					play=(string)registryKey.GetValue("PlaySound", "0")=="1";
				}
				catch (Exception e)
				{
					throw new Exception("Sollanor CallaDex registry read error ["+e.Message+"].");
				}
				finally
				{
					registryKey.Close();
				}

				return play;
			}
		}

		private ViewRulesForm.InfoletPopupLocations InfoletPopupLocation
		{
			get
			{
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Sollanor\\Sollanor CallaDex");
                if(registryKey==null)
                {
					throw new Exception("Sollanor CallaDex registry key missing. Please re-install Sollanor CallaDex.");
                }

				try
				{
					// A missing value defaults to "3"; a number stored as text counts as well. Any
					// exception during the read or conversion is rewrapped, and ShowUp and HideDown
					// catch it and just hide the form.
					return (ViewRulesForm.InfoletPopupLocations)Convert.ToInt32(registryKey.GetValue("AlertLocation", "3"));
				}
				catch (Exception e)
				{
					throw new Exception("Sollanor CallaDex registry read error ["+e.Message+"].");
				}
				finally
				{
					registryKey.Close();
				}
			}
		}


		private void UpdatePopup(Infolet i)
		{
			linkLabelTitleUrl.Enabled=i.Url!=null && (i.Url.StartsWith("http://") || i.Url.StartsWith("ftp://"));

			linkLabelTitleUrl.Text=i.Title;
			if (i.Url==null)
			{
				url="";
			}
			else
			{
				url=i.Url;
			}
			
			if (i.ShortText==null)
			{
				labelShortText.Text="";
			}
			else
			{
				labelShortText.Text=i.ShortText;
			}
		}

		private void InternalThread()
		{
			while(true)
			{
				if (queue.Count!=0)
				{
					Infolet infolet=(Infolet)queue.Dequeue();

					// The setting is checked before each item; when it is off, or cannot be read,
					// the item and those still waiting are dropped rather than displayed.
					bool show=false;
					try
					{
						show=ShowAlerts;
					}
					catch (Exception)
					{
					}
					if (!show)
					{
						queue.Clear();
						continue;
					}

					// Controls belong to the UI thread, so each update goes there through Invoke,
					// which blocks until the call returns. The item is filled in before the
					// slide-in, so content never changes while visible.
					this.Invoke(new UpdatePopupDelegate(UpdatePopup), new object[] {infolet});
					this.Invoke(new UpdateLocationDelegate(ShowUp));

					// Sleeping on the worker keeps the UI thread free during the five seconds the
					// alert stays up.
					Thread.Sleep(5000);

					this.Invoke(new UpdateLocationDelegate(HideDown));

					// Short pause after hiding, so consecutive items appear as separate alerts.
					Thread.Sleep(200);
				}
				else
				{
					// Empty queue: poll again in 200 ms, so a new item waits at most that long
					// before starting.
					Thread.Sleep(200);
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stops the worker before the window goes away, since the worker would otherwise
				// keep calling Invoke on it.
				Kill();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrileLin.InfoletPopupForm));
            this.labelShortText = new System.Windows.Forms.Label();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.pictureBoxSollanor = new System.Windows.Forms.PictureBox();
            this.linkLabelTitleUrl = new System.Windows.Forms.LinkLabel();
            this.pictureBoxCallaDexIcon = new System.Windows.Forms.PictureBox();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelShortText
            // 
            this.labelShortText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.labelShortText.BackColor = System.Drawing.SystemColors.Info;
            this.labelShortText.Location = new System.Drawing.Point(8, 24);
            this.labelShortText.Name = "labelShortText";
            this.labelShortText.Size = new System.Drawing.Size(312, 38);
            this.labelShortText.TabIndex = 0;
            this.labelShortText.Text = "FORT WORTH, Texas (AP) - Searchers said a 2-foot-long section of one of Columbia\'" +
				"s wings found near Fort Worth is the most significant discovery yet in the";
            // 
            // panelBorder
            // 
            this.panelBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
            this.panelBorder.BackColor = System.Drawing.SystemColors.Info;
            this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBorder.Controls.Add(this.pictureBoxSollanor);
            this.panelBorder.Controls.Add(this.labelShortText);
            this.panelBorder.Controls.Add(this.linkLabelTitleUrl);
            this.panelBorder.Controls.Add(this.pictureBoxCallaDexIcon);
            this.panelBorder.Location = new System.Drawing.Point(0, 0);
            this.panelBorder.Name = "panelBorder";
            this.panelBorder.Size = new System.Drawing.Size(328, 80);
            this.panelBorder.TabIndex = 1;
            this.panelBorder.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBorder_Paint);
            // 
            // pictureBoxSollanor
            // 
            this.pictureBoxSollanor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxSollanor.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSollanor.Image")));
            this.pictureBoxSollanor.Location = new System.Drawing.Point(264, 64);
            this.pictureBoxSollanor.Name = "pictureBoxSollanor";
            this.pictureBoxSollanor.Size = new System.Drawing.Size(53, 12);
            this.pictureBoxSollanor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxSollanor.TabIndex = 3;
            this.pictureBoxSollanor.TabStop = false;
            this.pictureBoxSollanor.Click += new System.EventHandler(this.pictureBoxSollanor_Click);
            // 
            // linkLabelTitleUrl
            // 
            this.linkLabelTitleUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelTitleUrl.DisabledLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabelTitleUrl.Location = new System.Drawing.Point(32, 8);
            this.linkLabelTitleUrl.Name = "linkLabelTitleUrl";
            this.linkLabelTitleUrl.Size = new System.Drawing.Size(288, 15);
            this.linkLabelTitleUrl.TabIndex = 2;
            this.linkLabelTitleUrl.TabStop = true;
            this.linkLabelTitleUrl.Text = "Crucial section of Columbia wing found in Texas";
            this.linkLabelTitleUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTitleUrl_LinkClicked);
            // 
            // pictureBoxCallaDexIcon
            // 
            this.pictureBoxCallaDexIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCallaDexIcon.Image")));
            this.pictureBoxCallaDexIcon.Location = new System.Drawing.Point(8, 8);
            this.pictureBoxCallaDexIcon.Name = "pictureBoxCallaDexIcon";
            this.pictureBoxCallaDexIcon.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxCallaDexIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCallaDexIcon.TabIndex = 1;
            this.pictureBoxCallaDexIcon.TabStop = false;
            this.pictureBoxCallaDexIcon.Click += new System.EventHandler(this.pictureBoxCallaDexIcon_Click);
            // 
            // InfoletPopupForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(328, 80);
            this.Controls.Add(this.panelBorder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InfoletPopupForm";
            this.ShowInTaskbar = false;
            this.Text = "Sollanor CallaDex News Alert";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.InfoletPopupForm_Closing);
            this.Load += new System.EventHandler(this.InfoletPopupForm_Load);
            this.panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void InfoletPopupForm_Load(object sender, System.EventArgs e)
		{
			Left=10000;

			// Full height is the bottom of the lower-right image plus a 5 pixel margin; with the
			// designer layout that is 64 + 12 + 5 = 81.
			originalHeight=pictureBoxSollanor.Bottom+5;

			// Starts hidden; the first ShowUp makes it visible.
			Hide();

			TopMost=true;
		
			// Starting the worker in Load means the window handle already exists when the worker
			// first calls Invoke.
			thread=new Thread(new ThreadStart(InternalThread));
			thread.Start();
		}

		private void ShowUp()
		{
			try
			{
				bool topdown=true;

				// Each corner starts at zero height. Height is set before the controls move
				// because anchoring shifts them when the form resizes, so their Top values are
				// reassigned afterwards.
				switch (InfoletPopupLocation)
				{
						case ViewRulesForm.InfoletPopupLocations.BottomRight:
						Height=0;
						Left=Screen.PrimaryScreen.WorkingArea.Width-Width;
						// Bottom corners start one pixel above the working area's bottom and grow
						// upward, with Top moving up 2 for every 2 pixels of height.
						Top=Screen.PrimaryScreen.WorkingArea.Bottom-1;
						topdown=true;

						// Top-anchored controls move with the rising top edge, so the title
						// appears first and the whole layout slides up into view.
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor | AnchorStyles.Top;
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor & ~AnchorStyles.Bottom;

						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor | AnchorStyles.Top;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor & ~AnchorStyles.Bottom;

						labelShortText.Anchor=labelShortText.Anchor | AnchorStyles.Top;
						labelShortText.Anchor=labelShortText.Anchor & ~AnchorStyles.Bottom;

						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor | AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor & ~AnchorStyles.Bottom;

						pictureBoxSollanor.Top = 64;
						linkLabelTitleUrl.Top = 8;
						labelShortText.Top = 24;
						pictureBoxCallaDexIcon.Top = 8;

						break;

						case ViewRulesForm.InfoletPopupLocations.BottomLeft:
						Height=0;
						Left=0;
						Top=Screen.PrimaryScreen.WorkingArea.Bottom-1;

						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor | AnchorStyles.Top;
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor & ~AnchorStyles.Bottom;

						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor | AnchorStyles.Top;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor & ~AnchorStyles.Bottom;

						labelShortText.Anchor=labelShortText.Anchor | AnchorStyles.Top;
						labelShortText.Anchor=labelShortText.Anchor & ~AnchorStyles.Bottom;

						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor | AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor & ~AnchorStyles.Bottom;

						pictureBoxSollanor.Top = 64;
						linkLabelTitleUrl.Top = 8;
						labelShortText.Top = 24;
						pictureBoxCallaDexIcon.Top = 8;

						topdown=true;

						break;


					case ViewRulesForm.InfoletPopupLocations.TopRight:

						Height=0;
						Left=Screen.PrimaryScreen.WorkingArea.Width-Width;
						// Top corners keep Top fixed at the working area's top and grow downward.
						Top=Screen.PrimaryScreen.WorkingArea.Top;

						topdown=false;

						// Bottom anchoring makes the controls follow the growing bottom edge.
						// Their Top values are offset by -originalHeight, e.g. 8 - 81 = -73 for
						// the title, so at zero height they sit above the window and slide down
						// into place.
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor & ~AnchorStyles.Top;
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor | AnchorStyles.Bottom;
						
						pictureBoxSollanor.Top = 64-originalHeight;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor & ~AnchorStyles.Top;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor | AnchorStyles.Bottom;

						linkLabelTitleUrl.Top = 8-originalHeight;
						labelShortText.Anchor=labelShortText.Anchor & ~AnchorStyles.Top;
						labelShortText.Anchor=labelShortText.Anchor | AnchorStyles.Bottom;

						labelShortText.Top = 24-originalHeight;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor & ~AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor | AnchorStyles.Bottom;

						pictureBoxCallaDexIcon.Top = 8-originalHeight;

						break;

					case ViewRulesForm.InfoletPopupLocations.TopLeft:
						Height=0;
						Left=0; 
						Top=Screen.PrimaryScreen.WorkingArea.Top;

						topdown=false;

						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor & ~AnchorStyles.Top;
						pictureBoxSollanor.Anchor=pictureBoxSollanor.Anchor | AnchorStyles.Bottom;
						
						pictureBoxSollanor.Top = 64-originalHeight;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor & ~AnchorStyles.Top;
						linkLabelTitleUrl.Anchor=linkLabelTitleUrl.Anchor | AnchorStyles.Bottom;

						linkLabelTitleUrl.Top = 8-originalHeight;
						labelShortText.Anchor=labelShortText.Anchor & ~AnchorStyles.Top;
						labelShortText.Anchor=labelShortText.Anchor | AnchorStyles.Bottom;

						labelShortText.Top = 24-originalHeight;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor & ~AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor=pictureBoxCallaDexIcon.Anchor | AnchorStyles.Bottom;

						pictureBoxCallaDexIcon.Top = 8-originalHeight;

						break;
				}


				// Shows the window at zero height and raises it to the topmost band, all without
				// activating it.
				ShowWindow(this.Handle, SW_SHOWNOACTIVATE); 
				SetWindowPos(this.Handle, HWND_TOPMOST, this.Left, this.Top, 
					this.Width, 0, SWP_NOACTIVATE); 
				// On Windows, ShowWindow's WM_SHOWWINDOW marks the form visible again after HideDown's
				// Hide; elsewhere Windows Forms must be told, or it neither sizes nor paints the form.
				Visible=true;

				if (PlaySounds)
				{
					// The sound call blocks until playback ends, so it runs on its own thread to
					// keep the slide-in going.
					new Thread(new ThreadStart(PlaySound)).Start();
				}
			
				// Half the full height in 2-pixel steps: 81 / 2 = 40 steps, giving a final height
				// of 80. Refresh repaints each step, since the loop runs on the UI thread and no
				// messages are processed in between.
				int sh=originalHeight/2;
				while(sh--!=0)
				{
					Height+=2;
					if (topdown)
					{
						Top-=2;
					}
					this.Refresh();
				}
			}
			catch (Exception)
			{
				// Any failure, such as a registry error, leaves the alert hidden, so the exception
				// does not travel back through Invoke to the worker thread.
				Hide();
			}
		}
		 
   
		private void PlaySound()
		{
			PlaySound("DeviceConnect", //wav file name
				0,
				InfoletPopupForm.PlaySoundFlag.Synchronously);
		}

		private void InfoletPopupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Kill();
		}

		public void Kill()
		{
			// Nulling the field makes a second call a no-op, since both Closing and Dispose call
			// this.
			if (thread!=null)
			{
				thread.Abort();
				thread=null;
			}
		
		}

		private void pictureBoxCallaDexIcon_Click(object sender, System.EventArgs e)
		{
		}

		private void pictureBoxSollanor_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://sollanor.example");
		}

		private void linkLabelTitleUrl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Opens the stored address in a named browser executable; a failure to start it is
				// shown to the user, not thrown.
				Process.Start("iexplore.exe", url);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not open url ["+ex.Message+"].");
			}
		}

		private void HideDown()
		{
			try
			{
				bool topdown=true;

				switch (InfoletPopupLocation)
				{
					case ViewRulesForm.InfoletPopupLocations.BottomRight:
						// Each case first snaps the form to full height at its corner, so the
						// slide-out starts from a known position even if the setting changed while
						// it was shown.
						Height=originalHeight;
						Left=Screen.PrimaryScreen.WorkingArea.Width-Width;
						Top=Screen.PrimaryScreen.WorkingArea.Bottom-originalHeight;
						topdown=true;
						break;
                    case ViewRulesForm.InfoletPopupLocations.BottomLeft:
						Height=originalHeight;
						Left=0;
						Top=Screen.PrimaryScreen.WorkingArea.Bottom-originalHeight;
						topdown=true;
						break;


					case ViewRulesForm.InfoletPopupLocations.TopRight:

						Height=originalHeight;
						Left=Screen.PrimaryScreen.WorkingArea.Width-Width;
						Top=Screen.PrimaryScreen.WorkingArea.Top;
						topdown=false;
						break;

					case ViewRulesForm.InfoletPopupLocations.TopLeft:
						Height=originalHeight;
						Left=0; 
						Top=Screen.PrimaryScreen.WorkingArea.Top;
						topdown=false;
						break;
				}

				ShowWindow(this.Handle, SW_SHOWNOACTIVATE); 
				SetWindowPos(this.Handle, HWND_TOPMOST, this.Left, this.Top, 
				this.Width, this.Height, SWP_NOACTIVATE); 

				// Mirror of the slide-in: 40 steps of 2 pixels. Bottom corners move Top down to
				// keep the bottom edge fixed, while top corners keep Top and the bottom-anchored
				// controls ride up out of view.
				int sh=originalHeight/2;
				while(sh--!=0)
				{
					Height-=2;
					if (topdown)
					{
						Top+=2;
					}
					this.Refresh();
				}
				
				// At the end the height is 81 - 80 = 1, so Hide removes the remaining sliver.
				Hide();
			}
			catch (Exception)
			{
				Hide();
			}
		}

		private void panelBorder_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}


	}
}
