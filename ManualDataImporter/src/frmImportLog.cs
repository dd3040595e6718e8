/*
 * Shows a read-only, unwrapped, scrollable text under a one-line caption in a dialog whose only
 * button closes it. The first constructor turns an import log into that text, with a fixed title
 * and the file name as the caption.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Zobrazení protokolu importu nebo výsledku analýzy souboru.
	/// </summary>
	public class frmImportLog : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label labCaption;
		private System.Windows.Forms.TextBox texLog;
		private System.Windows.Forms.Button butClose;

		private void InitializeComponent()
		{
			this.labCaption = new System.Windows.Forms.Label();
			this.texLog = new System.Windows.Forms.TextBox();
			this.butClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labCaption
			// 
			this.labCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labCaption.AutoEllipsis = true;
			this.labCaption.Location = new System.Drawing.Point(12, 9);
			this.labCaption.Name = "labCaption";
			this.labCaption.Size = new System.Drawing.Size(536, 16);
			this.labCaption.TabIndex = 1;
			// 
			// texLog
			// 
			this.texLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.texLog.BackColor = System.Drawing.SystemColors.Window;
			this.texLog.Location = new System.Drawing.Point(12, 28);
			this.texLog.Multiline = true;
			this.texLog.Name = "texLog";
			this.texLog.ReadOnly = true;
			this.texLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.texLog.Size = new System.Drawing.Size(536, 300);
			this.texLog.TabIndex = 2;
			this.texLog.WordWrap = false;
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butClose.Location = new System.Drawing.Point(473, 337);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(75, 23);
			this.butClose.TabIndex = 0;
			this.butClose.Text = "Zavřít";
			this.butClose.UseVisualStyleBackColor = true;
			// 
			// frmImportLog
			// 
			this.AcceptButton = this.butClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butClose;
			this.ClientSize = new System.Drawing.Size(560, 372);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.labCaption);
			this.Controls.Add(this.texLog);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "frmImportLog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region constructors

		/// <summary>
		/// Protokol importu souboru; jméno souboru je nadpisem textu.
		/// </summary>
		public frmImportLog(string fileName, StringBuilder log) : this(log.ToString(), "Protokol importu", fileName)
		{
		}

		/// <summary>
		/// Sets the title, caption and text only after InitializeComponent, because that call
		/// creates the controls.
		/// </summary>
		public frmImportLog(string text, string title, string caption)
		{
			InitializeComponent();
			this.Text = title;
			labCaption.Text = caption;
			texLog.Text = text;
			// The close button has the focus, so the text is not shown all selected.
			texLog.Select(0, 0);
		}
		#endregion
	}
}
