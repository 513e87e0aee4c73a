/*
 * Edits the regular expression of the step that makes infolets, and lists the infolets that it
 * finds (title, contents, date) each time the expression changes or the page becomes visible.
 */
using System;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class ExtractForm : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxExpression;
		private System.Windows.Forms.ListView listViewResult;
		private System.Windows.Forms.ColumnHeader columnTitle;
		private System.Windows.Forms.ColumnHeader columnContents;
		private System.Windows.Forms.ColumnHeader columnDate;

		/// <summary>
		/// The step being edited.
		/// </summary>
		InfoletExtractor fn;

		/// <summary>
		/// Setting the text raises TextChanged whenever the stored expression is not empty, so the
		/// step runs once and the list fills before the page is first shown.
		/// </summary>
		public ExtractForm(InfoletExtractor extractor)
		{
			InitializeComponent();

			fn = extractor;
			this.textBoxExpression.Text = fn.RegularExpression;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxExpression = new System.Windows.Forms.TextBox();
			this.listViewResult = new System.Windows.Forms.ListView();
			this.columnTitle = new System.Windows.Forms.ColumnHeader();
			this.columnContents = new System.Windows.Forms.ColumnHeader();
			this.columnDate = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Extract:";
			// 
			// textBoxExpression
			// 
			this.textBoxExpression.Location = new System.Drawing.Point(64, 0);
			this.textBoxExpression.Name = "textBoxExpression";
			this.textBoxExpression.Size = new System.Drawing.Size(224, 20);
			this.textBoxExpression.TabIndex = 1;
			this.textBoxExpression.Text = "";
			this.textBoxExpression.TextChanged += new System.EventHandler(this.textBoxExpression_TextChanged);
			// 
			// listViewResult
			// 
			this.listViewResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnTitle,
																							 this.columnContents,
																							 this.columnDate});
			this.listViewResult.Location = new System.Drawing.Point(0, 32);
			this.listViewResult.Name = "listViewResult";
			this.listViewResult.Size = new System.Drawing.Size(288, 232);
			this.listViewResult.TabIndex = 2;
			this.listViewResult.View = System.Windows.Forms.View.Details;
			this.columnTitle.Text = "Title";
			this.columnTitle.Width = 96;
			this.columnContents.Text = "Contents";
			this.columnContents.Width = 120;
			this.columnDate.Text = "Date";
			this.columnDate.Width = 68;
			// 
			// ExtractForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listViewResult,
																		  this.textBoxExpression,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExtractForm";
			this.Text = "Extract";
			this.VisibleChanged += new System.EventHandler(this.ExtractForm_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateResult()
		{
			// A bad expression throws inside RunNext, so the old list must not stay as its result.
			fn.Output = null;
			// Runs this step and the steps after it; the list is then built only from what the
			// step left in its Output.
			fn.RunNext();

			listViewResult.Items.Clear();
			// Null when the run produced nothing, so the list stays empty rather than showing
			// stale rows.
			InfoletCollection infolets = (InfoletCollection)fn.Output;
			if (infolets != null)
			{
				foreach (Infolet infolet in infolets)
				{
					listViewResult.Items.Add(new ListViewItem(new string[] {infolet.Title, infolet.ShortText, infolet.CreatedAt.ToShortDateString()}));
				}
			}
		}

		private void textBoxExpression_TextChanged(object sender, System.EventArgs e)
		{
			fn.RegularExpression = textBoxExpression.Text;
			UpdateResult();
		}

		private void ExtractForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// VisibleChanged also fires on hiding, so the step reruns only when the page appears,
			// picking up input that earlier pages may have changed.
			if (this.Visible)
			{
				UpdateResult();
			}
		}
	}
}
