/*
 * The wizard's first page: the user gives the address and loads the page. Loading runs the
 * navigation step and every step after it, so that each later page has its input. The step waits
 * for the page, so it runs on a thread of its own, and the preview shows the page's text.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class BrowserForm : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxUrl;
		private System.Windows.Forms.Button buttonLoad;
		private System.Windows.Forms.RichTextBox richTextBoxResult;

		/// <summary>
		/// The navigation step being edited; its Next links lead through the rest of the steps.
		/// </summary>
		NavigateHtml fn;

		delegate void ShowResultDelegate();

		public BrowserForm(NavigateHtml navigate, WebPageToInfoletsFunction function)
		{
			InitializeComponent();

			fn = navigate;
			this.textBoxUrl.Text = fn.URL;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxUrl = new System.Windows.Forms.TextBox();
			this.buttonLoad = new System.Windows.Forms.Button();
			this.richTextBoxResult = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Address:";
			// 
			// textBoxUrl
			// 
			this.textBoxUrl.Location = new System.Drawing.Point(56, 0);
			this.textBoxUrl.Name = "textBoxUrl";
			this.textBoxUrl.Size = new System.Drawing.Size(176, 20);
			this.textBoxUrl.TabIndex = 1;
			this.textBoxUrl.Text = "";
			// 
			// buttonLoad
			// 
			this.buttonLoad.Location = new System.Drawing.Point(232, 0);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(56, 23);
			this.buttonLoad.TabIndex = 2;
			this.buttonLoad.Text = "Load";
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			// 
			// richTextBoxResult
			// 
			this.richTextBoxResult.Location = new System.Drawing.Point(0, 32);
			this.richTextBoxResult.Name = "richTextBoxResult";
			this.richTextBoxResult.ReadOnly = true;
			this.richTextBoxResult.Size = new System.Drawing.Size(288, 232);
			this.richTextBoxResult.TabIndex = 3;
			this.richTextBoxResult.Text = "";
			// 
			// BrowserForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.richTextBoxResult,
																		  this.buttonLoad,
																		  this.textBoxUrl,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "BrowserForm";
			this.Text = "Browser";
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonLoad_Click(object sender, System.EventArgs e)
		{
			fn.URL = textBoxUrl.Text;
			fn.Output = null;
			// A load that fails stops at this step, so the later steps drop the page loaded before.
			for (Function step = fn.Next; step != null; step = step.Next)
			{
				step.Input = null;
				step.Output = null;
			}
			buttonLoad.Enabled = false;
			richTextBoxResult.Text = "Loading...";
			new Thread(new ThreadStart(this.LoadThread)).Start();
		}

		private void LoadThread()
		{
			fn.RunNext();
			this.BeginInvoke(new ShowResultDelegate(this.ShowResult));
		}

		private void ShowResult()
		{
			buttonLoad.Enabled = true;
			Explorer exp = (Explorer)fn.Output;
			if (exp != null)
			{
				this.richTextBoxResult.Text = exp.InnerText;
			}
			else
			{
				this.richTextBoxResult.Text = "ERROR";
			}
		}
	}
}
