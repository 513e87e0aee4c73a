/*
 * Edits a step that drops the rows before and including a marker, and shows its output live. Each
 * control writes one setting of the step and reruns it through UpdateResult. Selecting text in the
 * preview and releasing the left button makes that text the new marker. A right click or the Clear
 * button empties the marker.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
    /// <summary>
    /// Summary description for StartForm.
    /// </summary>
    public class StartForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxRemoveBefore;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxRemoveAdditionalRows;

		private System.Windows.Forms.RichTextBox richTextBoxResult;
		private System.Windows.Forms.CheckBox checkBoxTrimRows;
		private System.Windows.Forms.Button buttonClear;

        /// <summary>
        /// The step being edited. Handlers read it, so the constructor assigns it before setting
        /// any control.
        /// </summary>
        TextRemoveRowsBeforeAndIncluding fn;
        /// <summary>
        /// The last non-empty selection in the preview, held until the next left mouse-up copies it
        /// into the marker box.
        /// </summary>
        string newText;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public StartForm(TextRemoveRowsBeforeAndIncluding func)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            fn = func;
			this.textBoxRemoveBefore.Text = fn.SearchFor;
			this.comboBoxRemoveAdditionalRows.Text = fn.RemoveTopRowCount.ToString();
			this.checkBoxTrimRows.Checked = fn.Trim;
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
			this.textBoxRemoveBefore = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxRemoveAdditionalRows = new System.Windows.Forms.ComboBox();
			this.checkBoxTrimRows = new System.Windows.Forms.CheckBox();
			this.richTextBoxResult = new System.Windows.Forms.RichTextBox();
			this.buttonClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Remove rows before:";
			// 
			// textBoxRemoveBefore
			// 
			this.textBoxRemoveBefore.Location = new System.Drawing.Point(120, 0);
			this.textBoxRemoveBefore.Name = "textBoxRemoveBefore";
			this.textBoxRemoveBefore.TabIndex = 1;
			this.textBoxRemoveBefore.Text = "****";
			this.textBoxRemoveBefore.TextChanged += new System.EventHandler(this.textBoxRemoveBefore_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Remove additional rows:";
			// 
			// comboBoxRemoveAdditionalRows
			// 
			this.comboBoxRemoveAdditionalRows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRemoveAdditionalRows.Items.AddRange(new object[] {
																			  "0",
																			  "1",
																			  "2",
																			  "3",
																			  "4",
																			  "5"});
			this.comboBoxRemoveAdditionalRows.Location = new System.Drawing.Point(136, 32);
			this.comboBoxRemoveAdditionalRows.Name = "comboBoxRemoveAdditionalRows";
			this.comboBoxRemoveAdditionalRows.Size = new System.Drawing.Size(72, 21);
			this.comboBoxRemoveAdditionalRows.TabIndex = 3;
			this.comboBoxRemoveAdditionalRows.SelectedIndexChanged += new System.EventHandler(this.comboBoxRemoveAdditionalRows_SelectedIndexChanged);
			// 
			// checkBoxTrimRows
			// 
			this.checkBoxTrimRows.Location = new System.Drawing.Point(0, 56);
			this.checkBoxTrimRows.Name = "checkBoxTrimRows";
			this.checkBoxTrimRows.Size = new System.Drawing.Size(224, 24);
			this.checkBoxTrimRows.TabIndex = 4;
			this.checkBoxTrimRows.Text = "Trim rows";
			this.checkBoxTrimRows.CheckedChanged += new System.EventHandler(this.checkBoxTrimRows_CheckedChanged);
			// 
			// richTextBoxResult
			// 
			this.richTextBoxResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.richTextBoxResult.Location = new System.Drawing.Point(0, 88);
			this.richTextBoxResult.Name = "richTextBoxResult";
			this.richTextBoxResult.Size = new System.Drawing.Size(288, 176);
			this.richTextBoxResult.TabIndex = 5;
			this.richTextBoxResult.Text = "";
			this.richTextBoxResult.MouseUp += new System.Windows.Forms.MouseEventHandler(this.richTextBoxResult_MouseUp);
			this.richTextBoxResult.SelectionChanged += new System.EventHandler(this.richTextBoxResult_SelectionChanged);
			// 
			// buttonClear
			// 
			this.buttonClear.Location = new System.Drawing.Point(232, 0);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(56, 23);
			this.buttonClear.TabIndex = 6;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// StartForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonClear,
																		  this.richTextBoxResult,
																		  this.checkBoxTrimRows,
																		  this.comboBoxRemoveAdditionalRows,
																		  this.label2,
																		  this.textBoxRemoveBefore,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "StartForm";
			this.Text = "Start";
			this.VisibleChanged += new System.EventHandler(this.StartForm_VisibleChanged);
			this.ResumeLayout(false);

		}
        #endregion

		private void textBoxRemoveBefore_TextChanged(object sender, System.EventArgs e)
		{
			fn.SearchFor = textBoxRemoveBefore.Text;
			UpdateResult();
		}

		private void comboBoxRemoveAdditionalRows_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list is a drop-down list holding the strings 0 to 5, so the parse receives one
			// of those.
			fn.RemoveTopRowCount = int.Parse(comboBoxRemoveAdditionalRows.SelectedItem.ToString());
			UpdateResult();
		}

		private void checkBoxTrimRows_CheckedChanged(object sender, System.EventArgs e)
		{
			fn.Trim = checkBoxTrimRows.Checked;
			UpdateResult();
		}

		private void UpdateResult()
		{
			fn.RunNext();

			// A null Output is shown as the text ERROR rather than leaving the previous preview.
			Text result = (Text)fn.Output;
			if (result != null)
			{
				this.richTextBoxResult.Text = result.ToString();
			}
			else
			{
				this.richTextBoxResult.Text = "ERROR";
			}
		}

		private void StartForm_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				UpdateResult();
			}
		}

		private void richTextBoxResult_SelectionChanged(object sender, System.EventArgs e)
		{
			// Empty selections, such as a plain click, are ignored so they don't overwrite a
			// pending selection.
			if (richTextBoxResult.SelectedText.Length > 0)
			{
				newText = richTextBoxResult.SelectedText;
			}
		}

		private void richTextBoxResult_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (newText != null)
				{
					// Setting the box raises its TextChanged, which updates SearchFor and reruns
					// the preview.
					textBoxRemoveBefore.Text = newText;
					// Cleared after use so that a later click without a new selection doesn't set
					// the marker again.
					newText = null;
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				textBoxRemoveBefore.Text = "";
			}
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			textBoxRemoveBefore.Text = "";
		}
    }
}
