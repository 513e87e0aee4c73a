/*
 * Shows the pages added with AddForm one at a time inside it, with Back, Next and Finish. The
 * pages are borderless forms that rerun their step when they become visible. Finish closes the
 * wizard with DialogResult.OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class WizardForm : Form
	{
		private System.Windows.Forms.Panel panelPage;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonFinish;

		private ArrayList forms = new ArrayList();
		private int current = -1;

		public WizardForm()
		{
			InitializeComponent();
		}

		public void AddForm(Form form)
		{
			form.TopLevel = false;
			// The wizard scales its pages with the rest of its controls; a page that scaled itself
			// as well would not fit the panel.
			form.AutoScale = false;
			form.Visible = false;
			form.Location = new Point(0, 0);
			panelPage.Controls.Add(form);
			forms.Add(form);
			if (current == -1)
				ShowPage(0);
			else
				UpdateButtons();
		}

		private void ShowPage(int index)
		{
			if (current != -1)
				((Form)forms[current]).Visible = false;
			current = index;
			((Form)forms[current]).Visible = true;
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			buttonBack.Enabled = current > 0;
			buttonNext.Enabled = current < forms.Count - 1;
			buttonFinish.Enabled = current == forms.Count - 1;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelPage = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonFinish = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panelPage
			// 
			this.panelPage.Location = new System.Drawing.Point(8, 8);
			this.panelPage.Name = "panelPage";
			this.panelPage.Size = new System.Drawing.Size(292, 266);
			this.panelPage.TabIndex = 0;
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(64, 282);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.TabIndex = 1;
			this.buttonBack.Text = "< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(144, 282);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonFinish
			// 
			this.buttonFinish.Location = new System.Drawing.Point(224, 282);
			this.buttonFinish.Name = "buttonFinish";
			this.buttonFinish.TabIndex = 3;
			this.buttonFinish.Text = "Finish";
			this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
			// 
			// WizardForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(308, 314);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonFinish,
																		  this.buttonNext,
																		  this.buttonBack,
																		  this.panelPage});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WizardForm";
			this.Text = "Wizard";
			this.Load += new System.EventHandler(this.WizardForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void WizardForm_Load(object sender, System.EventArgs e)
		{
			// Mono's ShowDialog disables every open form before the wizard loads, the page shown
			// in the wizard among them.
			if (current != -1)
				((Form)forms[current]).Enabled = true;
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			ShowPage(current - 1);
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			ShowPage(current + 1);
		}

		private void buttonFinish_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}
