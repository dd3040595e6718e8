/*
 * Asks for a search text in a small modal dialog. GetSearchText fills in the previous text and
 * selects it, so typing replaces it, and returns the edited text only when the dialog ends with
 * OK.
 */
using System;
using System.Windows.Forms;

namespace IDEA.Forms
{
	/// <summary>
	/// Dotaz na hledaný text.
	/// </summary>
	public class frmFindText : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox texFind;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.texFind = new System.Windows.Forms.TextBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Hledaný text:";
			// 
			// texFind
			// 
			this.texFind.Location = new System.Drawing.Point(90, 12);
			this.texFind.Name = "texFind";
			this.texFind.Size = new System.Drawing.Size(230, 20);
			this.texFind.TabIndex = 1;
			// 
			// butOk
			// 
			this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOk.Location = new System.Drawing.Point(164, 44);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 2;
			this.butOk.Text = "Najít";
			this.butOk.UseVisualStyleBackColor = true;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(245, 44);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// frmFindText
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(332, 79);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.texFind);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFindText";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Najít";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region constructors

		public frmFindText()
		{
			InitializeComponent();
		}
		#endregion

		#region methods

		/// <summary>
		/// Zeptá se na hledaný text, předvyplní předchozí. Po zrušení vrací null.
		/// </summary>
		public static string GetSearchText(string previous)
		{
			using(frmFindText frm = new frmFindText())
			{
				frm.texFind.Text = previous;
				frm.texFind.SelectAll();
				// Esc, Zrušit or closing the window all give Cancel, which returns null.
				if(frm.ShowDialog() != DialogResult.OK)
					return null;

				return frm.texFind.Text;
			}
		}

		#endregion
	}
}
