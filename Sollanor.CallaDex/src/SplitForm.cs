/*
 * Previews a split step. The constructor copies the step's SplitTag into the pattern box, and
 * every edit of that box writes SplitTag back and calls UpdateResult. UpdateResult runs the step
 * with RunNext and lists each resulting section under a dashed separator. The preview is also
 * rebuilt whenever the panel becomes visible. The trim box is joined to TrimSubSections
 * the same way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	/// <summary>
    /// Summary description for SplitForm.
    /// </summary>
    public class SplitForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxContaining;
        private System.Windows.Forms.ComboBox comboBoxAdjustSplitLocation;
		private System.Windows.Forms.CheckBox checkBoxTrimSections;
		private System.Windows.Forms.RadioButton radioButtonSplit1;
		private System.Windows.Forms.RadioButton radioButtonSplit2;
		private System.Windows.Forms.TextBox textBoxStartingWith;
		private System.Windows.Forms.RichTextBox richTextBoxResult;
		private System.Windows.Forms.ComboBox comboBoxSplitAt;

        /// <summary>
        /// The step whose SplitTag this panel edits and whose Output it lists.
        /// </summary>
        SplitText fn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SplitForm(SplitText func)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// fn is assigned before the control texts are set, because setting them raises
			// TextChanged, and those handlers write SplitTag and run the step.
			fn = func;
			this.textBoxContaining.Text = fn.SplitTag;
			this.comboBoxSplitAt.Text = fn.SplitTag;
			this.checkBoxTrimSections.Checked = fn.TrimSubSections;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxContaining = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxAdjustSplitLocation = new System.Windows.Forms.ComboBox();
			this.checkBoxTrimSections = new System.Windows.Forms.CheckBox();
			this.radioButtonSplit1 = new System.Windows.Forms.RadioButton();
			this.radioButtonSplit2 = new System.Windows.Forms.RadioButton();
			this.textBoxStartingWith = new System.Windows.Forms.TextBox();
			this.richTextBoxResult = new System.Windows.Forms.RichTextBox();
			this.comboBoxSplitAt = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Split at:";
			// 
			// textBoxContaining
			// 
			this.textBoxContaining.Location = new System.Drawing.Point(152, 176);
			this.textBoxContaining.Name = "textBoxContaining";
			this.textBoxContaining.TabIndex = 1;
			this.textBoxContaining.Text = "****";
			this.textBoxContaining.Visible = false;
			this.textBoxContaining.TextChanged += new System.EventHandler(this.textBoxContaining_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 160);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Adjust split location:";
			this.label2.Visible = false;
			// 
			// comboBoxAdjustSplitLocation
			// 
			this.comboBoxAdjustSplitLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAdjustSplitLocation.Items.AddRange(new object[] {
																			 "-5",
																			 "-4",
																			 "-3",
																			 "-2",
																			 "-1",
																			 "0",
																			 "1",
																			 "2",
																			 "3",
																			 "4",
																			 "5"});
			this.comboBoxAdjustSplitLocation.Location = new System.Drawing.Point(160, 160);
			this.comboBoxAdjustSplitLocation.Name = "comboBoxAdjustSplitLocation";
			this.comboBoxAdjustSplitLocation.Size = new System.Drawing.Size(72, 21);
			this.comboBoxAdjustSplitLocation.TabIndex = 3;
			this.comboBoxAdjustSplitLocation.Visible = false;
			// 
			// checkBoxTrimSections
			// 
			this.checkBoxTrimSections.Location = new System.Drawing.Point(0, 32);
			this.checkBoxTrimSections.Name = "checkBoxTrimSections";
			this.checkBoxTrimSections.Size = new System.Drawing.Size(224, 24);
			this.checkBoxTrimSections.TabIndex = 4;
			this.checkBoxTrimSections.Text = "Trim sections";
			this.checkBoxTrimSections.CheckedChanged += new System.EventHandler(this.checkBoxTrimSections_CheckedChanged);
			// 
			// radioButtonSplit1
			// 
			this.radioButtonSplit1.Location = new System.Drawing.Point(32, 176);
			this.radioButtonSplit1.Name = "radioButtonSplit1";
			this.radioButtonSplit1.TabIndex = 5;
			this.radioButtonSplit1.Text = "rows containing:";
			this.radioButtonSplit1.Visible = false;
			// 
			// radioButtonSplit2
			// 
			this.radioButtonSplit2.Location = new System.Drawing.Point(32, 200);
			this.radioButtonSplit2.Name = "radioButtonSplit2";
			this.radioButtonSplit2.Size = new System.Drawing.Size(120, 24);
			this.radioButtonSplit2.TabIndex = 5;
			this.radioButtonSplit2.Text = "rows starting with:";
			this.radioButtonSplit2.Visible = false;
			// 
			// textBoxStartingWith
			// 
			this.textBoxStartingWith.Location = new System.Drawing.Point(152, 200);
			this.textBoxStartingWith.Name = "textBoxStartingWith";
			this.textBoxStartingWith.TabIndex = 1;
			this.textBoxStartingWith.Text = "****";
			this.textBoxStartingWith.Visible = false;
			// 
			// richTextBoxResult
			// 
			this.richTextBoxResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.richTextBoxResult.Location = new System.Drawing.Point(0, 56);
			this.richTextBoxResult.Name = "richTextBoxResult";
			this.richTextBoxResult.Size = new System.Drawing.Size(288, 208);
			this.richTextBoxResult.TabIndex = 7;
			this.richTextBoxResult.Text = "";
			// 
			// comboBoxSplitAt
			// 
			this.comboBoxSplitAt.Items.AddRange(new object[] {
																 "\\n",
																 "\\f",
																 " ",
																 "\\d+/\\d+/\\d+"});
			this.comboBoxSplitAt.Location = new System.Drawing.Point(48, 0);
			this.comboBoxSplitAt.Name = "comboBoxSplitAt";
			this.comboBoxSplitAt.Size = new System.Drawing.Size(192, 21);
			this.comboBoxSplitAt.TabIndex = 8;
			this.comboBoxSplitAt.TextChanged += new System.EventHandler(this.comboBoxSplitAt_TextChanged);
			this.comboBoxSplitAt.SelectedValueChanged += new System.EventHandler(this.comboBoxSplitAt_SelectedValueChanged);
			// 
			// SplitForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBoxSplitAt,
																		  this.richTextBoxResult,
																		  this.radioButtonSplit1,
																		  this.checkBoxTrimSections,
																		  this.comboBoxAdjustSplitLocation,
																		  this.label2,
																		  this.textBoxContaining,
																		  this.label1,
																		  this.radioButtonSplit2,
																		  this.textBoxStartingWith});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplitForm";
			this.Text = "Split";
			this.Load += new System.EventHandler(this.SplitForm_Load);
			this.VisibleChanged += new System.EventHandler(this.SplitForm_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void textBoxContaining_TextChanged(object sender, System.EventArgs e)
		{
			fn.SplitTag = textBoxContaining.Text;
			UpdateResult();
		}

		private void checkBoxTrimSections_CheckedChanged(object sender, System.EventArgs e)
		{
			fn.TrimSubSections = checkBoxTrimSections.Checked;
			UpdateResult();
		}

		private void UpdateResult()
		{
			// Output is read only after RunNext. A null Output leaves the previous preview in
			// place, and each element must be a Text or the foreach cast throws.
			fn.RunNext();

			Array textarray = (Array)fn.Output;
			if (textarray != null)
			{
				richTextBoxResult.Text = "";
				foreach (Text currText in textarray)
				{
					richTextBoxResult.AppendText(currText.ToString());
					// A separator line follows every section, including the last, so two sections
					// give two separator lines.
					richTextBoxResult.AppendText("------\n");
				}
			}
		}

		private void SplitForm_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				UpdateResult();
			}
		}

		private void SplitForm_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Picking a list entry can raise both this event and TextChanged, so the step may run
		/// twice with the same tag. Entries such as \n are passed on as typed, backslash included.
		/// </summary>
		private void comboBoxSplitAt_SelectedValueChanged(object sender, System.EventArgs e)
		{
			fn.SplitTag = comboBoxSplitAt.Text;
			UpdateResult();
		}

		private void comboBoxSplitAt_TextChanged(object sender, System.EventArgs e)
		{
			fn.SplitTag = comboBoxSplitAt.Text;
			UpdateResult();
		}
    }
}
