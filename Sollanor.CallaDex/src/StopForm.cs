/*
 * Edits a step that drops the rows after and including a marker, plus a chosen number of further
 * rows from the bottom, and previews its output. The constructor loads SearchFor,
 * RemoveBottomRowCount and Trim into the controls. Each control's handler writes its setting back
 * and reruns the step through UpdateResult. Releasing the left button over a selection in the
 * preview copies the selection into the marker's box, and a right click or Clear empties it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
    /// <summary>
    /// Summary description for StopForm.
    /// </summary>
    public class StopForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxRemoveAfter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxRemoveAdditionalRows;

        private System.Windows.Forms.RichTextBox richTextBoxResult;
		private System.Windows.Forms.CheckBox checkBoxTrim;
		private System.Windows.Forms.Button buttonClear;

        /// <summary>
        /// The step whose settings the handlers write and whose Output the preview shows.
        /// </summary>
        TextRemoveRowsAfterAndIncluding fn;
        /// <summary>
        /// A selection captured in the preview, waiting for the next left mouse-up.
        /// </summary>
        string newText;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public StopForm(TextRemoveRowsAfterAndIncluding func)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// Assigned before the controls are set, because setting them raises handlers that
			// dereference fn.
			fn = func;
			this.textBoxRemoveAfter.Text = fn.SearchFor;
			this.comboBoxRemoveAdditionalRows.Text = fn.RemoveBottomRowCount.ToString();
			this.checkBoxTrim.Checked = fn.Trim;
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
            this.textBoxRemoveAfter = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxRemoveAdditionalRows = new System.Windows.Forms.ComboBox();
            this.checkBoxTrim = new System.Windows.Forms.CheckBox();
            this.richTextBoxResult = new System.Windows.Forms.RichTextBox();
			this.buttonClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.Location = new System.Drawing.Point(0, 184);
			this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Remove rows after:";
            // 
            // textBoxRemoveAfter
            // 
			this.textBoxRemoveAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.textBoxRemoveAfter.Location = new System.Drawing.Point(112, 184);
			this.textBoxRemoveAfter.Name = "textBoxRemoveAfter";
            this.textBoxRemoveAfter.TabIndex = 1;
            this.textBoxRemoveAfter.Text = "****";
            this.textBoxRemoveAfter.TextChanged += new System.EventHandler(this.textBoxRemoveAfter_TextChanged);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.Location = new System.Drawing.Point(0, 216);
			this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Remove additional rows:";
            // 
            // comboBoxRemoveAdditionalRows
            // 
			this.comboBoxRemoveAdditionalRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxRemoveAdditionalRows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRemoveAdditionalRows.Items.AddRange(new object[] {
																			  "0",
																			  "1",
																			  "2",
																			  "3",
																			  "4",
			                                                                  "5"});
			this.comboBoxRemoveAdditionalRows.Location = new System.Drawing.Point(128, 216);
			this.comboBoxRemoveAdditionalRows.Name = "comboBoxRemoveAdditionalRows";
            this.comboBoxRemoveAdditionalRows.Size = new System.Drawing.Size(72, 21);
            this.comboBoxRemoveAdditionalRows.TabIndex = 3;
            this.comboBoxRemoveAdditionalRows.SelectedIndexChanged += new System.EventHandler(this.comboBoxRemoveAdditionalRows_SelectedIndexChanged);
            // 
            // checkBoxTrim
            // 
			this.checkBoxTrim.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxTrim.Location = new System.Drawing.Point(0, 240);
			this.checkBoxTrim.Name = "checkBoxTrim";
            this.checkBoxTrim.Size = new System.Drawing.Size(224, 24);
            this.checkBoxTrim.TabIndex = 4;
            this.checkBoxTrim.Text = "Trim rows";
            this.checkBoxTrim.CheckedChanged += new System.EventHandler(this.checkBoxTrim_CheckedChanged);
            // 
            // richTextBoxResult
            // 
			this.richTextBoxResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                                                                                 | System.Windows.Forms.AnchorStyles.Left) 
                                                                                               | System.Windows.Forms.AnchorStyles.Right));
			this.richTextBoxResult.Name = "richTextBoxResult";
			this.richTextBoxResult.Size = new System.Drawing.Size(288, 176);
            this.richTextBoxResult.TabIndex = 6;
            this.richTextBoxResult.Text = "";
            this.richTextBoxResult.MouseUp += new System.Windows.Forms.MouseEventHandler(this.richTextBoxResult_MouseUp);
            this.richTextBoxResult.SelectionChanged += new System.EventHandler(this.richTextBoxResult_SelectionChanged);
			// 
			// buttonClear
			// 
			this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClear.Location = new System.Drawing.Point(224, 184);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(56, 23);
			this.buttonClear.TabIndex = 7;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// StopForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonClear,
																		  this.richTextBoxResult,
																		  this.checkBoxTrim,
																		  this.comboBoxRemoveAdditionalRows,
																		  this.label2,
																		  this.textBoxRemoveAfter,
																		  this.label1});

			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "StopForm";
			this.Text = "Stop";
			this.VisibleChanged += new System.EventHandler(this.StopForm_VisibleChanged);
			this.ResumeLayout(false);
		}
        #endregion

        private void UpdateResult()
        {
			fn.RunNext();

            // The cast is direct, so an Output of another type throws, while a null Output shows
            // ERROR.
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

        private void textBoxRemoveAfter_TextChanged(object sender, System.EventArgs e)
        {
            fn.SearchFor = textBoxRemoveAfter.Text;
            UpdateResult();
        }

        private void comboBoxRemoveAdditionalRows_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// The items are the strings 0 to 5, so the parse yields a count in that range.
			fn.RemoveBottomRowCount = int.Parse(comboBoxRemoveAdditionalRows.SelectedItem.ToString());
			UpdateResult();
        }

        private void checkBoxTrim_CheckedChanged(object sender, System.EventArgs e)
        {
            fn.Trim = checkBoxTrim.Checked;
            UpdateResult();
        }

        private void StopForm_VisibleChanged(object sender, System.EventArgs e)
        {
            // The preview is rebuilt only when the panel becomes visible, not when it is hidden.
            if (this.Visible)
            {
                UpdateResult();
            }
        }


        private void richTextBoxResult_SelectionChanged(object sender, System.EventArgs e)
        {
            // Ignoring empty selections keeps a pending selection from being lost to a plain
            // click.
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
                    textBoxRemoveAfter.Text = newText;
                    // Reset so that only a fresh selection sets the marker on the next left
                    // release.
                    newText = null;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Emptying the box raises TextChanged, which sets SearchFor to an empty string and
                // reruns the step.
                textBoxRemoveAfter.Text = "";
            }
        }

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			// Same effect as a right click in the preview.
			textBoxRemoveAfter.Text = "";
		}
    }
}
