/*
 * Collects settings for a universal-format export in a modal dialog and, once OK passes its
 * checks, stores them in ExportAllSetting and ExportDirectory for the caller. Both properties stay
 * null if the dialog is cancelled or validation fails. The constructor seeds today's dates, the
 * given directory, the first encoding and every extra-data column pre-checked. The change handlers
 * keep pickers, the select button, the extension label and the encoding box in step with the
 * choices.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Nastavení exportu v univerzálním tvaru: registrace, rozsah dní, doplňující údaje, typ a jméno
	/// souboru v adresáři pro export a kódování.
	/// </summary>
	public class frmExportToAll : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.GroupBox grpRegistration;
		private System.Windows.Forms.RadioButton radAllRegistration;
		private System.Windows.Forms.RadioButton radChosenRegistration;
		private System.Windows.Forms.Button butRegistrationSelect;
		private System.Windows.Forms.Label labRegistrationCount;
		private System.Windows.Forms.CheckBox cheDatBegin;
		private System.Windows.Forms.DateTimePicker dtpDatBegin;
		private System.Windows.Forms.CheckBox cheDatEnd;
		private System.Windows.Forms.DateTimePicker dtpDatEnd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox lisExtraData;
		private System.Windows.Forms.GroupBox grpFileType;
		private System.Windows.Forms.RadioButton radCSV;
		private System.Windows.Forms.RadioButton radDBF;
		private System.Windows.Forms.RadioButton radXLS;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox texExportDirectory;
		private System.Windows.Forms.Button butExportDirectory;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox texFileName;
		private System.Windows.Forms.Label labExtension;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbEncoding;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

		private void InitializeComponent()
		{
			this.grpRegistration = new System.Windows.Forms.GroupBox();
			this.radAllRegistration = new System.Windows.Forms.RadioButton();
			this.radChosenRegistration = new System.Windows.Forms.RadioButton();
			this.butRegistrationSelect = new System.Windows.Forms.Button();
			this.labRegistrationCount = new System.Windows.Forms.Label();
			this.cheDatBegin = new System.Windows.Forms.CheckBox();
			this.dtpDatBegin = new System.Windows.Forms.DateTimePicker();
			this.cheDatEnd = new System.Windows.Forms.CheckBox();
			this.dtpDatEnd = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.lisExtraData = new System.Windows.Forms.CheckedListBox();
			this.grpFileType = new System.Windows.Forms.GroupBox();
			this.radCSV = new System.Windows.Forms.RadioButton();
			this.radDBF = new System.Windows.Forms.RadioButton();
			this.radXLS = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.texExportDirectory = new System.Windows.Forms.TextBox();
			this.butExportDirectory = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.texFileName = new System.Windows.Forms.TextBox();
			this.labExtension = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbEncoding = new System.Windows.Forms.ComboBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.grpRegistration.SuspendLayout();
			this.grpFileType.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpRegistration
			// 
			this.grpRegistration.Controls.Add(this.radAllRegistration);
			this.grpRegistration.Controls.Add(this.radChosenRegistration);
			this.grpRegistration.Controls.Add(this.butRegistrationSelect);
			this.grpRegistration.Controls.Add(this.labRegistrationCount);
			this.grpRegistration.Location = new System.Drawing.Point(12, 8);
			this.grpRegistration.Name = "grpRegistration";
			this.grpRegistration.Size = new System.Drawing.Size(406, 50);
			this.grpRegistration.TabIndex = 0;
			this.grpRegistration.TabStop = false;
			this.grpRegistration.Text = "Registrace";
			// 
			// radAllRegistration
			// 
			this.radAllRegistration.AutoSize = true;
			this.radAllRegistration.Checked = true;
			this.radAllRegistration.Location = new System.Drawing.Point(10, 21);
			this.radAllRegistration.Name = "radAllRegistration";
			this.radAllRegistration.Size = new System.Drawing.Size(65, 17);
			this.radAllRegistration.TabIndex = 0;
			this.radAllRegistration.TabStop = true;
			this.radAllRegistration.Text = "Všechny";
			this.radAllRegistration.UseVisualStyleBackColor = true;
			// 
			// radChosenRegistration
			// 
			this.radChosenRegistration.AutoSize = true;
			this.radChosenRegistration.Location = new System.Drawing.Point(100, 21);
			this.radChosenRegistration.Name = "radChosenRegistration";
			this.radChosenRegistration.Size = new System.Drawing.Size(65, 17);
			this.radChosenRegistration.TabIndex = 1;
			this.radChosenRegistration.Text = "Vybrané";
			this.radChosenRegistration.UseVisualStyleBackColor = true;
			this.radChosenRegistration.CheckedChanged += new System.EventHandler(this.radChosenRegistration_CheckedChanged);
			// 
			// butRegistrationSelect
			// 
			this.butRegistrationSelect.Enabled = false;
			this.butRegistrationSelect.Location = new System.Drawing.Point(180, 17);
			this.butRegistrationSelect.Name = "butRegistrationSelect";
			this.butRegistrationSelect.Size = new System.Drawing.Size(75, 23);
			this.butRegistrationSelect.TabIndex = 2;
			this.butRegistrationSelect.Text = "Vybrat…";
			this.butRegistrationSelect.UseVisualStyleBackColor = true;
			this.butRegistrationSelect.Click += new System.EventHandler(this.butRegistrationSelect_Click);
			// 
			// labRegistrationCount
			// 
			this.labRegistrationCount.AutoSize = true;
			this.labRegistrationCount.Location = new System.Drawing.Point(270, 22);
			this.labRegistrationCount.Name = "labRegistrationCount";
			this.labRegistrationCount.Size = new System.Drawing.Size(47, 13);
			this.labRegistrationCount.TabIndex = 3;
			this.labRegistrationCount.Text = "Počet: 0";
			// 
			// cheDatBegin
			// 
			this.cheDatBegin.AutoSize = true;
			this.cheDatBegin.Location = new System.Drawing.Point(12, 70);
			this.cheDatBegin.Name = "cheDatBegin";
			this.cheDatBegin.Size = new System.Drawing.Size(40, 17);
			this.cheDatBegin.TabIndex = 1;
			this.cheDatBegin.Text = "Od:";
			this.cheDatBegin.UseVisualStyleBackColor = true;
			this.cheDatBegin.CheckedChanged += new System.EventHandler(this.cheDat_CheckedChanged);
			// 
			// dtpDatBegin
			// 
			this.dtpDatBegin.Enabled = false;
			this.dtpDatBegin.CustomFormat = "dd.MM.yyyy";
			this.dtpDatBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDatBegin.Location = new System.Drawing.Point(70, 68);
			this.dtpDatBegin.Name = "dtpDatBegin";
			this.dtpDatBegin.Size = new System.Drawing.Size(110, 20);
			this.dtpDatBegin.TabIndex = 2;
			// 
			// cheDatEnd
			// 
			this.cheDatEnd.AutoSize = true;
			this.cheDatEnd.Location = new System.Drawing.Point(210, 70);
			this.cheDatEnd.Name = "cheDatEnd";
			this.cheDatEnd.Size = new System.Drawing.Size(40, 17);
			this.cheDatEnd.TabIndex = 3;
			this.cheDatEnd.Text = "Do:";
			this.cheDatEnd.UseVisualStyleBackColor = true;
			this.cheDatEnd.CheckedChanged += new System.EventHandler(this.cheDat_CheckedChanged);
			// 
			// dtpDatEnd
			// 
			this.dtpDatEnd.Enabled = false;
			this.dtpDatEnd.CustomFormat = "dd.MM.yyyy";
			this.dtpDatEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDatEnd.Location = new System.Drawing.Point(268, 68);
			this.dtpDatEnd.Name = "dtpDatEnd";
			this.dtpDatEnd.Size = new System.Drawing.Size(110, 20);
			this.dtpDatEnd.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 98);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Doplňující údaje:";
			// 
			// lisExtraData
			// 
			this.lisExtraData.CheckOnClick = true;
			this.lisExtraData.IntegralHeight = false;
			this.lisExtraData.Location = new System.Drawing.Point(12, 116);
			this.lisExtraData.Name = "lisExtraData";
			this.lisExtraData.Size = new System.Drawing.Size(406, 80);
			this.lisExtraData.TabIndex = 6;
			// 
			// grpFileType
			// 
			this.grpFileType.Controls.Add(this.radCSV);
			this.grpFileType.Controls.Add(this.radDBF);
			this.grpFileType.Controls.Add(this.radXLS);
			this.grpFileType.Location = new System.Drawing.Point(12, 204);
			this.grpFileType.Name = "grpFileType";
			this.grpFileType.Size = new System.Drawing.Size(406, 46);
			this.grpFileType.TabIndex = 7;
			this.grpFileType.TabStop = false;
			this.grpFileType.Text = "Typ souboru";
			// 
			// radCSV
			// 
			this.radCSV.AutoSize = true;
			this.radCSV.Checked = true;
			this.radCSV.Location = new System.Drawing.Point(10, 19);
			this.radCSV.Name = "radCSV";
			this.radCSV.Size = new System.Drawing.Size(46, 17);
			this.radCSV.TabIndex = 0;
			this.radCSV.TabStop = true;
			this.radCSV.Text = "CSV";
			this.radCSV.UseVisualStyleBackColor = true;
			this.radCSV.CheckedChanged += new System.EventHandler(this.radFileType_CheckedChanged);
			// 
			// radDBF
			// 
			this.radDBF.AutoSize = true;
			this.radDBF.Location = new System.Drawing.Point(100, 19);
			this.radDBF.Name = "radDBF";
			this.radDBF.Size = new System.Drawing.Size(46, 17);
			this.radDBF.TabIndex = 1;
			this.radDBF.Text = "DBF";
			this.radDBF.UseVisualStyleBackColor = true;
			this.radDBF.CheckedChanged += new System.EventHandler(this.radFileType_CheckedChanged);
			// 
			// radXLS
			// 
			this.radXLS.AutoSize = true;
			this.radXLS.Location = new System.Drawing.Point(190, 19);
			this.radXLS.Name = "radXLS";
			this.radXLS.Size = new System.Drawing.Size(46, 17);
			this.radXLS.TabIndex = 2;
			this.radXLS.Text = "XLS";
			this.radXLS.UseVisualStyleBackColor = true;
			this.radXLS.CheckedChanged += new System.EventHandler(this.radFileType_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 262);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(50, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Adresář:";
			// 
			// texExportDirectory
			// 
			this.texExportDirectory.Location = new System.Drawing.Point(80, 259);
			this.texExportDirectory.Name = "texExportDirectory";
			this.texExportDirectory.Size = new System.Drawing.Size(302, 20);
			this.texExportDirectory.TabIndex = 9;
			// 
			// butExportDirectory
			// 
			this.butExportDirectory.Location = new System.Drawing.Point(388, 257);
			this.butExportDirectory.Name = "butExportDirectory";
			this.butExportDirectory.Size = new System.Drawing.Size(30, 23);
			this.butExportDirectory.TabIndex = 10;
			this.butExportDirectory.Text = "…";
			this.butExportDirectory.UseVisualStyleBackColor = true;
			this.butExportDirectory.Click += new System.EventHandler(this.butExportDirectory_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 290);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(45, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "Soubor:";
			// 
			// texFileName
			// 
			this.texFileName.Location = new System.Drawing.Point(80, 287);
			this.texFileName.Name = "texFileName";
			this.texFileName.Size = new System.Drawing.Size(302, 20);
			this.texFileName.TabIndex = 12;
			this.texFileName.Text = "export";
			// 
			// labExtension
			// 
			this.labExtension.AutoSize = true;
			this.labExtension.Location = new System.Drawing.Point(385, 290);
			this.labExtension.Name = "labExtension";
			this.labExtension.Size = new System.Drawing.Size(30, 13);
			this.labExtension.TabIndex = 13;
			this.labExtension.Text = ".csv";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 318);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 13);
			this.label4.TabIndex = 14;
			this.label4.Text = "Kódování:";
			// 
			// cmbEncoding
			// 
			this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEncoding.Items.AddRange(new object[] {
			"windows-1250",
			"iso-8859-2",
			"utf-8"});
			this.cmbEncoding.Location = new System.Drawing.Point(80, 315);
			this.cmbEncoding.Name = "cmbEncoding";
			this.cmbEncoding.Size = new System.Drawing.Size(150, 21);
			this.cmbEncoding.TabIndex = 15;
			// 
			// butOk
			// 
			this.butOk.Location = new System.Drawing.Point(262, 350);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 16;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(343, 350);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 17;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Vyberte adresář pro export.";
			// 
			// frmExportToAll
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(430, 385);
			this.Controls.Add(this.grpRegistration);
			this.Controls.Add(this.cheDatBegin);
			this.Controls.Add(this.dtpDatBegin);
			this.Controls.Add(this.cheDatEnd);
			this.Controls.Add(this.dtpDatEnd);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lisExtraData);
			this.Controls.Add(this.grpFileType);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.texExportDirectory);
			this.Controls.Add(this.butExportDirectory);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.texFileName);
			this.Controls.Add(this.labExtension);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cmbEncoding);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportToAll";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export v univerzálním tvaru";
			this.grpRegistration.ResumeLayout(false);
			this.grpRegistration.PerformLayout();
			this.grpFileType.ResumeLayout(false);
			this.grpFileType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private readonly CApplication _Application;
		// Registrace vybrané v frmRegistrationSelect, které je přestaví při zavření.
		private readonly CRegistrationColl _RegistrationColl = new CRegistrationColl();

		#region constructors

		public frmExportToAll(CApplication application, string exportDirectory)
		{
			InitializeComponent();
			_Application = application;
			dtpDatBegin.Value = DateTime.Today;
			dtpDatEnd.Value = DateTime.Today;
			texExportDirectory.Text = exportDirectory;
			// Index 0 ensures SelectedItem holds one of the three listed names, so the cast and
			// Encoding.GetEncoding in butOk_Click have a value even if the user never touches the
			// box.
			cmbEncoding.SelectedIndex = 0;
			// Sloupce doplňujících údajů z metadat: měřicích programů, pak registrací.
			foreach(CExtraDataColl extraDataColl in new CExtraDataColl[] { CMeasuringProgramColl.ExtraDataColl, CRegistrationColl.ExtraDataColl })
			{
				// Items are the CExtraDataColumn objects themselves, added checked, so by default
				// every column is exported; butOk_Click reads them back from CheckedItems.
				foreach(CExtraDataColumn column in extraDataColl)
					lisExtraData.Items.Add(column, true);
			}
		}
		#endregion

		/// <summary>
		/// Nastavení exportu; platí po zavření tlačítkem OK.
		/// </summary>
		public CExportAllSetting ExportAllSetting { get; private set; }

		/// <summary>
		/// Adresář pro export, do kterého se soubor zapíše.
		/// </summary>
		public string ExportDirectory { get; private set; }

		/// <summary>
		/// Uses the same precedence as radFileType_CheckedChanged (DBF, then XLS, otherwise CSV),
		/// so the enum and the extension shown in labExtension agree.
		/// </summary>
		private ExportFileTypeEnum ExportFileType
		{
			get { return radDBF.Checked ? ExportFileTypeEnum.AsDBF : radXLS.Checked ? ExportFileTypeEnum.AsXLS : ExportFileTypeEnum.AsCSV; }
		}

		#region Events Handlers - Event Source = Designer

		/// <summary>
		/// Shared by both date check boxes; it refreshes both pickers from the current check
		/// states, so it does not matter which box raised it.
		/// </summary>
		private void cheDat_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpDatBegin.Enabled = cheDatBegin.Checked;
			dtpDatEnd.Enabled = cheDatEnd.Checked;
		}

		private void radChosenRegistration_CheckedChanged(object sender, System.EventArgs e)
		{
			butRegistrationSelect.Enabled = radChosenRegistration.Checked;
		}

		/// <summary>
		/// The result of ShowDialog is ignored; the count label is refreshed from _RegistrationColl
		/// either way.
		/// </summary>
		private void butRegistrationSelect_Click(object sender, System.EventArgs e)
		{
			using(frmRegistrationSelect frm = new frmRegistrationSelect(_Application, _RegistrationColl))
				frm.ShowDialog(this);
			labRegistrationCount.Text = String.Format("Počet: {0}", _RegistrationColl.Count);
		}

		/// <summary>
		/// Wired to all three type buttons and reads their current state rather than the sender, so
		/// the label is right after both the unchecked and the newly checked button raise the
		/// event.
		/// </summary>
		private void radFileType_CheckedChanged(object sender, System.EventArgs e)
		{
			labExtension.Text = radDBF.Checked ? ".dbf" : radXLS.Checked ? ".xls" : ".csv";
			// Sešit XLS kódování nepoužívá.
			cmbEncoding.Enabled = !radXLS.Checked;
		}

		private void butExportDirectory_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1.SelectedPath = texExportDirectory.Text.Trim();
			if(folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
				texExportDirectory.Text = folderBrowserDialog1.SelectedPath;
		}

		/// <summary>
		/// Checks run directory, then file name, then registrations; the first failure shows an
		/// error and returns without setting DialogResult, so the dialog stays open.
		/// </summary>
		private void butOk_Click(object sender, System.EventArgs e)
		{
			string exportDirectory = texExportDirectory.Text.Trim();
			string fileName = texFileName.Text.Trim();
			if(!Directory.Exists(exportDirectory))
			{
				MessageBox.Show(this, "Adresář \"" + exportDirectory + "\" neexistuje.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				texExportDirectory.Focus();
				return;
			}
			if(fileName.Length == 0)
			{
				MessageBox.Show(this, "Zadejte jméno souboru.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				texFileName.Focus();
				return;
			}
			// Export bez registrací nemá z čeho sestavit tabulku.
			if(radChosenRegistration.Checked && _RegistrationColl.Count == 0)
			{
				MessageBox.Show(this, "Vyberte alespoň jednu registraci.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			ExportDirectory = exportDirectory;
			// ChangeExtension replaces any typed extension with the label's, and Combine prefixes
			// the directory: name "report.txt" with DBF chosen becomes report.dbf in that
			// directory. All registrations are fetched from _Application only now, and the
			// encoding is built even for XLS, whose disabled combo keeps its selection.
			ExportAllSetting = new CExportAllSetting
			{
				RegistrationColl = radChosenRegistration.Checked ? _RegistrationColl : _Application.GetRegistrationColl(),
				DatBeginValid = cheDatBegin.Checked,
				DatBegin = dtpDatBegin.Value,
				DatEndValid = cheDatEnd.Checked,
				DatEnd = dtpDatEnd.Value,
				ExportFileType = ExportFileType,
				FileName = Path.Combine(exportDirectory, Path.ChangeExtension(fileName, labExtension.Text)),
				Encoding = Encoding.GetEncoding((string) cmbEncoding.SelectedItem),
			};
			foreach(CExtraDataColumn column in lisExtraData.CheckedItems)
				ExportAllSetting.ExtraDataColl.Add(column);
			this.DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
