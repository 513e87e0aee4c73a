/*
 * Edits how often the schedule runs its function, in seconds, and whether it is on.
 */
using System;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class ScheduleForm : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownInterval;
		private System.Windows.Forms.CheckBox checkBoxOn;

		/// <summary>
		/// The schedule being edited.
		/// </summary>
		ScheduleFunction fn;

		public ScheduleForm(ScheduleFunction schedule)
		{
			InitializeComponent();

			fn = schedule;
			// A value outside 1 to 604800 seconds (one week) makes NumericUpDown throw; a
			// differing value raises ValueChanged, which writes the same interval back.
			this.numericUpDownInterval.Value = (decimal)fn.Interval.TotalSeconds;
			this.checkBoxOn.Checked = fn.On;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownInterval = new System.Windows.Forms.NumericUpDown();
			this.checkBoxOn = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Run every (seconds):";
			// 
			// numericUpDownInterval
			// 
			this.numericUpDownInterval.Location = new System.Drawing.Point(136, 0);
			this.numericUpDownInterval.Maximum = new decimal(604800);
			this.numericUpDownInterval.Minimum = new decimal(1);
			this.numericUpDownInterval.Name = "numericUpDownInterval";
			this.numericUpDownInterval.Size = new System.Drawing.Size(80, 20);
			this.numericUpDownInterval.TabIndex = 1;
			this.numericUpDownInterval.Value = new decimal(3600);
			this.numericUpDownInterval.ValueChanged += new System.EventHandler(this.numericUpDownInterval_ValueChanged);
			// 
			// checkBoxOn
			// 
			this.checkBoxOn.Location = new System.Drawing.Point(0, 32);
			this.checkBoxOn.Name = "checkBoxOn";
			this.checkBoxOn.Size = new System.Drawing.Size(224, 24);
			this.checkBoxOn.TabIndex = 2;
			this.checkBoxOn.Text = "On";
			this.checkBoxOn.CheckedChanged += new System.EventHandler(this.checkBoxOn_CheckedChanged);
			// 
			// ScheduleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.checkBoxOn,
																		  this.numericUpDownInterval,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ScheduleForm";
			this.Text = "Schedule";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void numericUpDownInterval_ValueChanged(object sender, System.EventArgs e)
		{
			// Edits apply to the schedule at once, with no separate confirm step; for example 90
			// gives a TimeSpan of one and a half minutes.
			fn.Interval = TimeSpan.FromSeconds((double)numericUpDownInterval.Value);
		}

		private void checkBoxOn_CheckedChanged(object sender, System.EventArgs e)
		{
			fn.On = checkBoxOn.Checked;
		}
	}
}
