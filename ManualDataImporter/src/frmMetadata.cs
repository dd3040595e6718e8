/*
 * Lets the user pick a metadata file from the application's data directory. On load, the file
 * names are fetched, sorted ignoring case and listed with their descriptions, and the current
 * metadata is preselected. OK stays disabled until a row is selected. Choosing a row by OK, Enter
 * or a double click assigns it to the application, and the dialog closes with OK only when that
 * assignment succeeds.
 */
using System;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Výběr souboru metadat z adresáře s daty.
	/// </summary>
	public class frmMetadata : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label labDirectory;
		private System.Windows.Forms.ListView lisMetadata;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;

		private void InitializeComponent()
		{
			this.labDirectory = new System.Windows.Forms.Label();
			this.lisMetadata = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labDirectory
			// 
			this.labDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labDirectory.AutoEllipsis = true;
			this.labDirectory.Location = new System.Drawing.Point(12, 9);
			this.labDirectory.Name = "labDirectory";
			this.labDirectory.Size = new System.Drawing.Size(496, 16);
			this.labDirectory.TabIndex = 0;
			// 
			// lisMetadata
			// 
			this.lisMetadata.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lisMetadata.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colName,
			this.colDescription});
			this.lisMetadata.FullRowSelect = true;
			this.lisMetadata.HideSelection = false;
			this.lisMetadata.Location = new System.Drawing.Point(12, 28);
			this.lisMetadata.MultiSelect = false;
			this.lisMetadata.Name = "lisMetadata";
			this.lisMetadata.Size = new System.Drawing.Size(496, 200);
			this.lisMetadata.TabIndex = 1;
			this.lisMetadata.UseCompatibleStateImageBehavior = false;
			this.lisMetadata.View = System.Windows.Forms.View.Details;
			this.lisMetadata.SelectedIndexChanged += new System.EventHandler(this.lisMetadata_SelectedIndexChanged);
			this.lisMetadata.DoubleClick += new System.EventHandler(this.lisMetadata_DoubleClick);
			// 
			// colName
			// 
			this.colName.Text = "Metadata";
			this.colName.Width = 150;
			// 
			// colDescription
			// 
			this.colDescription.Text = "Popis";
			this.colDescription.Width = 320;
			// 
			// butOk
			// 
			this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOk.Enabled = false;
			this.butOk.Location = new System.Drawing.Point(352, 237);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 2;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(433, 237);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// frmMetadata
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(520, 272);
			this.Controls.Add(this.labDirectory);
			this.Controls.Add(this.lisMetadata);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "frmMetadata";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Metadata";
			this.Load += new System.EventHandler(this.frmMetadata_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private readonly CApplication _Application;

		#region constructors

		public frmMetadata(CApplication application)
		{
			InitializeComponent();
			_Application = application;
		}
		#endregion

		#region Events Handlers - Event Source = Designer

		private void frmMetadata_Load(object sender, System.EventArgs e)
		{
			labDirectory.Text = "Soubory metadat v adresáři " + _Application.DataDirectory + ":";

			string[] names;
			try
			{
				names = _Application.GetMetadataFiles();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The list stays empty, so OK can never be enabled and only Cancel closes the
				// dialog.
				return;
			}

			Array.Sort(names, StringComparer.CurrentCultureIgnoreCase);
			foreach(string name in names)
			{
				ListViewItem item = lisMetadata.Items.Add(name);
				item.SubItems.Add(_Application.GetDescriptionFromMetadataFiles(name));
				// File names on Windows ignore case, so the current metadata is found either way.
				if(string.Equals(name, _Application.Metadata, StringComparison.OrdinalIgnoreCase))
				{
					item.Selected = true;
					item.Focused = true;
					item.EnsureVisible();
				}
			}
			// The description column takes the rest of the width.
			colDescription.Width = -2;
		}

		private void lisMetadata_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			butOk.Enabled = lisMetadata.SelectedItems.Count > 0;
		}

		private void lisMetadata_DoubleClick(object sender, System.EventArgs e)
		{
			// Without a selection, butOk_Click would fail on SelectedItems[0], so it runs only
			// while OK is enabled.
			if(butOk.Enabled)
				butOk_Click(sender, e);
		}

		private void butOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				// The setter loads the metadata; a failed load leaves the dialog open, so another
				// file can be chosen.
				_Application.Metadata = lisMetadata.SelectedItems[0].Text;
				// butOk has no DialogResult of its own, so the dialog closes only here, after the
				// assignment did not throw.
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception ex)
			{
				Cursor = Cursors.Default;
				MessageBox.Show(this, ex.Message, "Metadata", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Cursor = Cursors.Default;
		}

		#endregion
	}
}
