/*
 * Shows the given sheet names in a list and lets the user confirm one with OK, Enter or a double
 * click. SheetName then returns the selected name, or null when nothing is selected.
 */
using System;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Výběr listu sešitu, který se bude importovat.
	/// </summary>
	public class frmSelectXLSSheet : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lisSheets;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lisSheets = new System.Windows.Forms.ListBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(150, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Sešit obsahuje více listů. Vyberte list:";
			// 
			// lisSheets
			// 
			this.lisSheets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lisSheets.IntegralHeight = false;
			this.lisSheets.Location = new System.Drawing.Point(12, 28);
			this.lisSheets.Name = "lisSheets";
			this.lisSheets.Size = new System.Drawing.Size(256, 160);
			this.lisSheets.TabIndex = 1;
			this.lisSheets.DoubleClick += new System.EventHandler(this.lisSheets_DoubleClick);
			// 
			// butOk
			// 
			this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOk.Location = new System.Drawing.Point(112, 197);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 2;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			// 
			// butCancel
			// 
			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(193, 197);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// frmSelectXLSSheet
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(280, 232);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lisSheets);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(220, 200);
			this.Name = "frmSelectXLSSheet";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Výběr listu";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region constructors

		public frmSelectXLSSheet(string[] sheetNames)
		{
			InitializeComponent();
			lisSheets.Items.AddRange(sheetNames);
			// The callers open this only for more than one sheet; the first one is offered.
			if(lisSheets.Items.Count > 0)
				lisSheets.SelectedIndex = 0;
		}
		#endregion

		#region Events Handlers - Event Source = Designer

		private void lisSheets_DoubleClick(object sender, System.EventArgs e)
		{
			// A double click with no item selected leaves the dialog open.
			if(lisSheets.SelectedItem != null)
				this.DialogResult = DialogResult.OK;
		}

		#endregion

		/// <summary>
		/// Jméno vybraného listu.
		/// </summary>
		public string SheetName
		{
			// The list holds the strings passed to the constructor, so the cast gives the chosen
			// name back.
			get{return lisSheets.SelectedItem as string;}
		}
	}
}
