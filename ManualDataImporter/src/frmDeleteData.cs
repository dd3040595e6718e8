/*
 * Collects the settings for deleting data and hands them back in DeleteDataSetting after OK. The
 * user deletes either data with or without the export flag, optionally bounded by begin and end
 * dates, for all or chosen registrations, or all data of chosen registrations. The CheckedChanged
 * handlers keep the date and registration controls enabled only where the current choice uses
 * them.
 */
using System;
using System.Windows.Forms;

namespace ManualDataImporter
{
	/// <summary>
	/// Co rušit: data s příznakem exportu (nebo bez něj) v rozsahu dat, nebo všechna data vybraných
	/// registrací.
	/// </summary>
	public class frmDeleteData : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.GroupBox grpData;
		private System.Windows.Forms.RadioButton radExported;
		private System.Windows.Forms.RadioButton radNotExported;
		private System.Windows.Forms.RadioButton radByRegistration;
		private System.Windows.Forms.CheckBox cheDatBegin;
		private System.Windows.Forms.DateTimePicker dtpDatBegin;
		private System.Windows.Forms.CheckBox cheDatEnd;
		private System.Windows.Forms.DateTimePicker dtpDatEnd;
		private System.Windows.Forms.GroupBox grpRegistration;
		private System.Windows.Forms.RadioButton radAllRegistration;
		private System.Windows.Forms.RadioButton radChosenRegistration;
		private System.Windows.Forms.Button butRegistrationSelect;
		private System.Windows.Forms.Label labRegistrationCount;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;

		private void InitializeComponent()
		{
			this.grpData = new System.Windows.Forms.GroupBox();
			this.radExported = new System.Windows.Forms.RadioButton();
			this.radNotExported = new System.Windows.Forms.RadioButton();
			this.radByRegistration = new System.Windows.Forms.RadioButton();
			this.cheDatBegin = new System.Windows.Forms.CheckBox();
			this.dtpDatBegin = new System.Windows.Forms.DateTimePicker();
			this.cheDatEnd = new System.Windows.Forms.CheckBox();
			this.dtpDatEnd = new System.Windows.Forms.DateTimePicker();
			this.grpRegistration = new System.Windows.Forms.GroupBox();
			this.radAllRegistration = new System.Windows.Forms.RadioButton();
			this.radChosenRegistration = new System.Windows.Forms.RadioButton();
			this.butRegistrationSelect = new System.Windows.Forms.Button();
			this.labRegistrationCount = new System.Windows.Forms.Label();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.grpData.SuspendLayout();
			this.grpRegistration.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpData
			// 
			this.grpData.Controls.Add(this.radExported);
			this.grpData.Controls.Add(this.radNotExported);
			this.grpData.Controls.Add(this.radByRegistration);
			this.grpData.Location = new System.Drawing.Point(12, 8);
			this.grpData.Name = "grpData";
			this.grpData.Size = new System.Drawing.Size(406, 90);
			this.grpData.TabIndex = 0;
			this.grpData.TabStop = false;
			this.grpData.Text = "Zrušit";
			// 
			// radExported
			// 
			this.radExported.AutoSize = true;
			this.radExported.Checked = true;
			this.radExported.Location = new System.Drawing.Point(10, 19);
			this.radExported.Name = "radExported";
			this.radExported.Size = new System.Drawing.Size(110, 17);
			this.radExported.TabIndex = 0;
			this.radExported.TabStop = true;
			this.radExported.Text = "Exportovaná data";
			this.radExported.UseVisualStyleBackColor = true;
			// 
			// radNotExported
			// 
			this.radNotExported.AutoSize = true;
			this.radNotExported.Location = new System.Drawing.Point(10, 42);
			this.radNotExported.Name = "radNotExported";
			this.radNotExported.Size = new System.Drawing.Size(120, 17);
			this.radNotExported.TabIndex = 1;
			this.radNotExported.Text = "Neexportovaná data";
			this.radNotExported.UseVisualStyleBackColor = true;
			// 
			// radByRegistration
			// 
			this.radByRegistration.AutoSize = true;
			this.radByRegistration.Location = new System.Drawing.Point(10, 65);
			this.radByRegistration.Name = "radByRegistration";
			this.radByRegistration.Size = new System.Drawing.Size(220, 17);
			this.radByRegistration.TabIndex = 2;
			this.radByRegistration.Text = "Všechna data vybraných registrací";
			this.radByRegistration.UseVisualStyleBackColor = true;
			this.radByRegistration.CheckedChanged += new System.EventHandler(this.radByRegistration_CheckedChanged);
			// 
			// cheDatBegin
			// 
			this.cheDatBegin.AutoSize = true;
			this.cheDatBegin.Location = new System.Drawing.Point(12, 110);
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
			this.dtpDatBegin.Location = new System.Drawing.Point(70, 108);
			this.dtpDatBegin.Name = "dtpDatBegin";
			this.dtpDatBegin.Size = new System.Drawing.Size(150, 20);
			this.dtpDatBegin.TabIndex = 2;
			// 
			// cheDatEnd
			// 
			this.cheDatEnd.AutoSize = true;
			this.cheDatEnd.Location = new System.Drawing.Point(12, 138);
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
			this.dtpDatEnd.Location = new System.Drawing.Point(70, 136);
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
			this.grpRegistration.Location = new System.Drawing.Point(12, 166);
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
			// butOk
			// 
			this.butOk.Location = new System.Drawing.Point(262, 228);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 6;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(343, 228);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 7;
			this.butCancel.Text = "Zrušit";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// frmDeleteData
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(430, 263);
			this.Controls.Add(this.grpData);
			this.Controls.Add(this.cheDatBegin);
			this.Controls.Add(this.dtpDatBegin);
			this.Controls.Add(this.cheDatEnd);
			this.Controls.Add(this.dtpDatEnd);
			this.Controls.Add(this.grpRegistration);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDeleteData";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rušení dat";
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

		public frmDeleteData(CApplication application)
		{
			InitializeComponent();
			_Application = application;
			// Bez sekund: rozsah se porovnává s časovými razítky včetně času.
			dtpDatBegin.Value = DateTime.Today;
			dtpDatEnd.Value = DateTime.Today;
		}
		#endregion

		/// <summary>
		/// Co zrušit; platí po zavření tlačítkem OK.
		/// </summary>
		public CDeleteDataSetting DeleteDataSetting { get; private set; }

		#region Events Handlers - Event Source = Designer

		private void cheDat_CheckedChanged(object sender, System.EventArgs e)
		{
			// A picker is enabled only when its check box is both checked and enabled, so it
			// follows radByRegistration disabling the check boxes too.
			dtpDatBegin.Enabled = cheDatBegin.Checked && cheDatBegin.Enabled;
			dtpDatEnd.Enabled = cheDatEnd.Checked && cheDatEnd.Enabled;
		}

		private void radByRegistration_CheckedChanged(object sender, System.EventArgs e)
		{
			// Rušení podle registrací nebere ohled na data ani příznak exportu a potřebuje výběr.
			cheDatBegin.Enabled = cheDatEnd.Enabled = !radByRegistration.Checked;
			// Called directly because changing the check boxes' Enabled raises no CheckedChanged,
			// so the pickers would otherwise keep their old state.
			cheDat_CheckedChanged(sender, e);
			// Checking Vybrané unchecks Všechny through the radio group and enables the select
			// button through its own handler; leaving radByRegistration re-enables Všechny but
			// leaves Vybrané checked.
			radAllRegistration.Enabled = !radByRegistration.Checked;
			if(radByRegistration.Checked)
				radChosenRegistration.Checked = true;
		}

		private void radChosenRegistration_CheckedChanged(object sender, System.EventArgs e)
		{
			butRegistrationSelect.Enabled = radChosenRegistration.Checked;
		}

		private void butRegistrationSelect_Click(object sender, System.EventArgs e)
		{
			using(frmRegistrationSelect frm = new frmRegistrationSelect(_Application, _RegistrationColl))
				frm.ShowDialog(this);
			// The count is refreshed whatever the picker's result, because the collection is
			// shared with it.
			labRegistrationCount.Text = String.Format("Počet: {0}", _RegistrationColl.Count);
		}

		private void butOk_Click(object sender, System.EventArgs e)
		{
			// This also covers the by-registration mode, because that mode forces Vybrané on.
			if(radChosenRegistration.Checked && _RegistrationColl.Count == 0)
			{
				MessageBox.Show(this, "Vyberte alespoň jednu registraci.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if(radByRegistration.Checked)
				DeleteDataSetting = new CDeleteDataSetting(_RegistrationColl);
			else
				DeleteDataSetting = new CDeleteDataSetting
				{
					Exported = radExported.Checked,
					DatBeginValid = cheDatBegin.Checked,
					DatBegin = dtpDatBegin.Value,
					DatEndValid = cheDatEnd.Checked,
					DatEnd = dtpDatEnd.Value,
					// null = všechny registrace
					RegistrationColl = radChosenRegistration.Checked ? _RegistrationColl : null,
				};
			// butOk has no DialogResult of its own, so the dialog closes only here, after
			// validation passes.
			this.DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
