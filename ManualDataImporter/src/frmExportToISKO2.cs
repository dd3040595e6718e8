/*
 * Collects ISKO2 export settings in a modal dialog and, once OK passes its checks, stores them in
 * ExportISKO2Setting, which stays null otherwise. Dates carry hours and minutes. The target file
 * is typed or picked with a save dialog that opens in the application's export directory, and a
 * name without an extension gets the ISKO2 one. Selected registrations come from
 * frmRegistrationSelect through _RegistrationColl, while choosing all of them is passed on as a
 * null collection.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Nastavení exportu do ISKO2: která data, rozsah dat, registrace, soubor a příznak exportu.
	/// </summary>
	public class frmExportToISKO2 : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.GroupBox grpData;
		private System.Windows.Forms.RadioButton radChangedOnly;
		private System.Windows.Forms.RadioButton radAllData;
		private System.Windows.Forms.CheckBox cheDatBegin;
		private System.Windows.Forms.DateTimePicker dtpDatBegin;
		private System.Windows.Forms.CheckBox cheDatEnd;
		private System.Windows.Forms.DateTimePicker dtpDatEnd;
		private System.Windows.Forms.GroupBox grpRegistration;
		private System.Windows.Forms.RadioButton radAllRegistration;
		private System.Windows.Forms.RadioButton radChosenRegistration;
		private System.Windows.Forms.Button butRegistrationSelect;
		private System.Windows.Forms.Label labRegistrationCount;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox texFileName;
		private System.Windows.Forms.Button butFileName;
		private System.Windows.Forms.CheckBox cheSetExportFlag;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		private void InitializeComponent()
		{
			this.grpData = new System.Windows.Forms.GroupBox();
			this.radChangedOnly = new System.Windows.Forms.RadioButton();
			this.radAllData = new System.Windows.Forms.RadioButton();
			this.cheDatBegin = new System.Windows.Forms.CheckBox();
			this.dtpDatBegin = new System.Windows.Forms.DateTimePicker();
			this.cheDatEnd = new System.Windows.Forms.CheckBox();
			this.dtpDatEnd = new System.Windows.Forms.DateTimePicker();
			this.grpRegistration = new System.Windows.Forms.GroupBox();
			this.radAllRegistration = new System.Windows.Forms.RadioButton();
			this.radChosenRegistration = new System.Windows.Forms.RadioButton();
			this.butRegistrationSelect = new System.Windows.Forms.Button();
			this.labRegistrationCount = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.texFileName = new System.Windows.Forms.TextBox();
			this.butFileName = new System.Windows.Forms.Button();
			this.cheSetExportFlag = new System.Windows.Forms.CheckBox();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.grpData.SuspendLayout();
			this.grpRegistration.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpData
			// 
			this.grpData.Controls.Add(this.radChangedOnly);
			this.grpData.Controls.Add(this.radAllData);
			this.grpData.Location = new System.Drawing.Point(12, 8);
			this.grpData.Name = "grpData";
			this.grpData.Size = new System.Drawing.Size(406, 46);
			this.grpData.TabIndex = 0;
			this.grpData.TabStop = false;
			this.grpData.Text = "Data";
			// 
			// radChangedOnly
			// 
			this.radChangedOnly.AutoSize = true;
			this.radChangedOnly.Checked = true;
			this.radChangedOnly.Location = new System.Drawing.Point(10, 19);
			this.radChangedOnly.Name = "radChangedOnly";
			this.radChangedOnly.Size = new System.Drawing.Size(120, 17);
			this.radChangedOnly.TabIndex = 0;
			this.radChangedOnly.TabStop = true;
			this.radChangedOnly.Text = "Jen změněná data";
			this.radChangedOnly.UseVisualStyleBackColor = true;
			// 
			// radAllData
			// 
			this.radAllData.AutoSize = true;
			this.radAllData.Location = new System.Drawing.Point(180, 19);
			this.radAllData.Name = "radAllData";
			this.radAllData.Size = new System.Drawing.Size(90, 17);
			this.radAllData.TabIndex = 1;
			this.radAllData.Text = "Všechna data";
			this.radAllData.UseVisualStyleBackColor = true;
			// 
			// cheDatBegin
			// 
			this.cheDatBegin.AutoSize = true;
			this.cheDatBegin.Location = new System.Drawing.Point(12, 66);
			this.cheDatBegin.Name = "cheDatBegin";
			this.cheDatBegin.Size = new System.Drawing.Size(40, 17);
			this.cheDatBegin.TabIndex = 1;
			this.cheDatBegin.Text = "Od:";
			this.cheDatBegin.UseVisualStyleBackColor = true;
			this.cheDatBegin.CheckedChanged += new System.EventHandler(this.cheDat_CheckedChanged);
			// 
			// dtpDatBegin
			// 
			this.dtpDatBegin.CustomFormat = "dd.MM.yyyy HH:mm";
			this.dtpDatBegin.Enabled = false;
			this.dtpDatBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDatBegin.Location = new System.Drawing.Point(70, 64);
			this.dtpDatBegin.Name = "dtpDatBegin";
			this.dtpDatBegin.Size = new System.Drawing.Size(150, 20);
			this.dtpDatBegin.TabIndex = 2;
			// 
			// cheDatEnd
			// 
			this.cheDatEnd.AutoSize = true;
			this.cheDatEnd.Location = new System.Drawing.Point(12, 94);
			this.cheDatEnd.Name = "cheDatEnd";
			this.cheDatEnd.Size = new System.Drawing.Size(40, 17);
			this.cheDatEnd.TabIndex = 3;
			this.cheDatEnd.Text = "Do:";
			this.cheDatEnd.UseVisualStyleBackColor = true;
			this.cheDatEnd.CheckedChanged += new System.EventHandler(this.cheDat_CheckedChanged);
			// 
			// dtpDatEnd
			// 
			this.dtpDatEnd.CustomFormat = "dd.MM.yyyy HH:mm";
			this.dtpDatEnd.Enabled = false;
			this.dtpDatEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDatEnd.Location = new System.Drawing.Point(70, 92);
			this.dtpDatEnd.Name = "dtpDatEnd";
			this.dtpDatEnd.Size = new System.Drawing.Size(150, 20);
			this.dtpDatEnd.TabIndex = 4;
			// 
			// grpRegistration
			// 
			this.grpRegistration.Controls.Add(this.radAllRegistration);
			this.grpRegistration.Controls.Add(this.radChosenRegistration);
			this.grpRegistration.Controls.Add(this.butRegistrationSelect);
			this.grpRegistration.Controls.Add(this.labRegistrationCount);
			this.grpRegistration.Location = new System.Drawing.Point(12, 122);
			this.grpRegistration.Name = "grpRegistration";
			this.grpRegistration.Size = new System.Drawing.Size(406, 50);
			this.grpRegistration.TabIndex = 5;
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
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 182);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Soubor:";
			// 
			// texFileName
			// 
			this.texFileName.Location = new System.Drawing.Point(12, 200);
			this.texFileName.Name = "texFileName";
			this.texFileName.Size = new System.Drawing.Size(370, 20);
			this.texFileName.TabIndex = 7;
			// 
			// butFileName
			// 
			this.butFileName.Location = new System.Drawing.Point(388, 198);
			this.butFileName.Name = "butFileName";
			this.butFileName.Size = new System.Drawing.Size(30, 23);
			this.butFileName.TabIndex = 8;
			this.butFileName.Text = "…";
			this.butFileName.UseVisualStyleBackColor = true;
			this.butFileName.Click += new System.EventHandler(this.butFileName_Click);
			// 
			// cheSetExportFlag
			// 
			this.cheSetExportFlag.AutoSize = true;
			this.cheSetExportFlag.Checked = true;
			this.cheSetExportFlag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cheSetExportFlag.Location = new System.Drawing.Point(12, 232);
			this.cheSetExportFlag.Name = "cheSetExportFlag";
			this.cheSetExportFlag.Size = new System.Drawing.Size(300, 17);
			this.cheSetExportFlag.TabIndex = 9;
			this.cheSetExportFlag.Text = "Označit exportovaná data příznakem exportu";
			this.cheSetExportFlag.UseVisualStyleBackColor = true;
			// 
			// butOk
			// 
			this.butOk.Location = new System.Drawing.Point(262, 262);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 10;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(343, 262);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 11;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = CApplication.ExportISKO2FileExtension;
			this.saveFileDialog1.Filter = "Soubory ISKO2 (*." + CApplication.ExportISKO2FileExtension + ")|*." + CApplication.ExportISKO2FileExtension + "|Všechny soubory (*.*)|*.*";
			this.saveFileDialog1.Title = "Export do ISKO2";
			// 
			// frmExportToISKO2
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(430, 297);
			this.Controls.Add(this.grpData);
			this.Controls.Add(this.cheDatBegin);
			this.Controls.Add(this.dtpDatBegin);
			this.Controls.Add(this.cheDatEnd);
			this.Controls.Add(this.dtpDatEnd);
			this.Controls.Add(this.grpRegistration);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.texFileName);
			this.Controls.Add(this.butFileName);
			this.Controls.Add(this.cheSetExportFlag);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportToISKO2";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export do ISKO2";
			this.grpData.ResumeLayout(false);
			this.grpData.PerformLayout();
			this.grpRegistration.ResumeLayout(false);
			this.grpRegistration.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private readonly CApplication _Application;
		// Registrace vybrané v frmRegistrationSelect, které je přestaví při zavření.
		private readonly CRegistrationColl _RegistrationColl = new CRegistrationColl();

		#region constructors

		public frmExportToISKO2(CApplication application)
		{
			InitializeComponent();
			_Application = application;
			// Bez sekund: rozsah se porovnává s časovými razítky včetně času.
			dtpDatBegin.Value = DateTime.Today;
			dtpDatEnd.Value = DateTime.Today;
			saveFileDialog1.InitialDirectory = _Application.ExportDirectory;
		}
		#endregion

		/// <summary>
		/// Nastavení exportu; platí po zavření tlačítkem OK.
		/// </summary>
		public CExportISKO2Setting ExportISKO2Setting { get; private set; }

		#region Events Handlers - Event Source = Designer

		/// <summary>
		/// Shared by both date check boxes; both pickers are refreshed from the current states
		/// regardless of which box fired.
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
		/// The dialog's result is ignored; the count label is refreshed from _RegistrationColl
		/// whether or not the user confirmed.
		/// </summary>
		private void butRegistrationSelect_Click(object sender, System.EventArgs e)
		{
			using(frmRegistrationSelect frm = new frmRegistrationSelect(_Application, _RegistrationColl))
				frm.ShowDialog(this);
			labRegistrationCount.Text = String.Format("Počet: {0}", _RegistrationColl.Count);
		}

		/// <summary>
		/// Seeds the dialog with the typed name; on OK the text box takes the full path the dialog
		/// returns, on cancel it keeps its text.
		/// </summary>
		private void butFileName_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.FileName = texFileName.Text.Trim();
			if(saveFileDialog1.ShowDialog(this) == DialogResult.OK)
				texFileName.Text = saveFileDialog1.FileName;
		}

		private void butOk_Click(object sender, System.EventArgs e)
		{
			string fileName = texFileName.Text.Trim();
			if(fileName.Length == 0)
			{
				MessageBox.Show(this, "Zadejte jméno souboru.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				texFileName.Focus();
				return;
			}
			if(radChosenRegistration.Checked && _RegistrationColl.Count == 0)
			{
				MessageBox.Show(this, "Vyberte alespoň jednu registraci.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Only a name with no extension is changed: "data" becomes "data." plus
			// CApplication.ExportISKO2FileExtension, while "data.txt" is kept as typed.
			if(Path.GetExtension(fileName).Length == 0)
				fileName += "." + CApplication.ExportISKO2FileExtension;

			// Anything other than "Všechna data" selects changed data only. The picker values are
			// stored even when their check boxes are off, and the Valid flags record the check
			// boxes.
			ExportISKO2Setting = new CExportISKO2Setting
			{
				ExportISKO2DataRestriction = radAllData.Checked ? CExportISKO2Setting.ExportISKO2DataRestrictionType.AllData : CExportISKO2Setting.ExportISKO2DataRestrictionType.ChangedOnly,
				DatBeginValid = cheDatBegin.Checked,
				DatBegin = dtpDatBegin.Value,
				DatEndValid = cheDatEnd.Checked,
				DatEnd = dtpDatEnd.Value,
				// null = všechny registrace
				RegistrationColl = radChosenRegistration.Checked ? _RegistrationColl : null,
				FileName = fileName,
				SetExportFlag = cheSetExportFlag.Checked,
			};
			// Closes the modal dialog with OK; the failed checks above return before this line,
			// leaving the dialog open.
			this.DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
