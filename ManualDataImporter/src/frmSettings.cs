/*
 * Edits two application settings, the data directory and whether to warn before an import, in a
 * fixed dialog filled from the current values. The directory can be typed or chosen with a folder
 * browser. OK accepts it only if the trimmed path exists, then writes both values and closes,
 * while Cancel writes nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Nastavení programu: adresář s daty a upozornění před importem.
	/// </summary>
	public class frmSettings : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox texDataDirectory;
		private System.Windows.Forms.Button butDataDirectory;
		private System.Windows.Forms.CheckBox cheImportWarningEnable;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.texDataDirectory = new System.Windows.Forms.TextBox();
			this.butDataDirectory = new System.Windows.Forms.Button();
			this.cheImportWarningEnable = new System.Windows.Forms.CheckBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Adresář s daty:";
			// 
			// texDataDirectory
			// 
			this.texDataDirectory.Location = new System.Drawing.Point(12, 30);
			this.texDataDirectory.Name = "texDataDirectory";
			this.texDataDirectory.Size = new System.Drawing.Size(370, 20);
			this.texDataDirectory.TabIndex = 1;
			// 
			// butDataDirectory
			// 
			this.butDataDirectory.Location = new System.Drawing.Point(388, 28);
			this.butDataDirectory.Name = "butDataDirectory";
			this.butDataDirectory.Size = new System.Drawing.Size(30, 23);
			this.butDataDirectory.TabIndex = 2;
			this.butDataDirectory.Text = "…";
			this.butDataDirectory.UseVisualStyleBackColor = true;
			this.butDataDirectory.Click += new System.EventHandler(this.butDataDirectory_Click);
			// 
			// cheImportWarningEnable
			// 
			this.cheImportWarningEnable.AutoSize = true;
			this.cheImportWarningEnable.Location = new System.Drawing.Point(12, 64);
			this.cheImportWarningEnable.Name = "cheImportWarningEnable";
			this.cheImportWarningEnable.Size = new System.Drawing.Size(330, 17);
			this.cheImportWarningEnable.TabIndex = 3;
			this.cheImportWarningEnable.Text = "Před importem upozornit na národní nastavení desetinného čísla";
			this.cheImportWarningEnable.UseVisualStyleBackColor = true;
			// 
			// butOk
			// 
			this.butOk.Location = new System.Drawing.Point(262, 96);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 4;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(343, 96);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 5;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Vyberte adresář s daty (soubory metadat a dat).";
			// 
			// frmSettings
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(430, 131);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.texDataDirectory);
			this.Controls.Add(this.butDataDirectory);
			this.Controls.Add(this.cheImportWarningEnable);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Možnosti";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private readonly CApplication _Application;

		#region constructors

		public frmSettings(CApplication application)
		{
			InitializeComponent();
			_Application = application;
			texDataDirectory.Text = _Application.DataDirectory;
			cheImportWarningEnable.Checked = _Application.IsImportWarningEnable;
		}
		#endregion

		#region Events Handlers - Event Source = Designer

		private void butDataDirectory_Click(object sender, System.EventArgs e)
		{
			// The browser starts in the directory typed so far; cancelling it leaves the text
			// unchanged.
			folderBrowserDialog1.SelectedPath = texDataDirectory.Text.Trim();
			if(folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
				texDataDirectory.Text = folderBrowserDialog1.SelectedPath;
		}

		private void butOk_Click(object sender, System.EventArgs e)
		{
			string dataDirectory = texDataDirectory.Text.Trim();
			// The metadata files are listed from this directory, so it has to exist.
			if(!Directory.Exists(dataDirectory))
			{
				MessageBox.Show(this, "Adresář \"" + dataDirectory + "\" neexistuje.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// OK has no DialogResult of its own, so returning here keeps the dialog open with
				// the focus on the bad path.
				texDataDirectory.Focus();
				return;
			}

			// Only OK writes the settings; the DataDirectory setter tells the main window when
			// the directory changes.
			_Application.DataDirectory = dataDirectory;
			_Application.IsImportWarningEnable = cheImportWarningEnable.Checked;
			this.DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
