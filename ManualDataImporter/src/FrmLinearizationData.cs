/*
 * Collects the settings for Linearizator.Linearize on one primary registration: an optional
 * secondary source, a target, a start date, interval and padding in days, a minimum count of valid
 * values, an error code and a data flag. The constructor fills the lists from the primary
 * registration's RegistrationColl and the application's collections. It then wires the radio
 * buttons to enable the inputs that belong to them. When the form is first shown, the benzene
 * preset replaces the constructor's defaults. OK runs the linearization and closes the dialog only
 * if no exception was raised.
 */
using System;
using System.Windows.Forms;
using System.Linq;

namespace ManualDataImporter
{
	public partial class FrmLinearizationData : Form
	{
		private readonly CApplication _Application;
		private readonly CRegistration _PrimaryRegistration;

		public FrmLinearizationData()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The registration must not be null, since its ActiveFrom and Name are read here and in
		/// ShowPrimaryRegistration.
		/// </summary>
		internal FrmLinearizationData(CApplication application, CRegistration registration)
			: this()
		{
			this._Application = application;
			this._PrimaryRegistration = registration;

			this.RadTargetIsPrimaryReg.Checked = true;
			this.LisTargetReg.Enabled = false;

			this.RadDateStartByPrimaryReg.Checked = true;
			this.TexDateStartByManual.Enabled = false;
			// ValueChanged is wired only further down, so the weekday label is filled by hand on
			// the next line.
			this.TexDateStartByManual.Value = this._PrimaryRegistration.ActiveFrom;
			this.LabDateStartByManual.Text = $"({this.TexDateStartByManual.Value:dddd})";
			this.LabDateStartByManual.Enabled = false;

			this.ShowPrimaryRegistration();
			this.ShowSecondaryRegistrationList();
			this.ShowTargetRegistrationList();
			this.ShowErrorList();
			this.ShowFlagList();

			// events
			this.Shown += (sender, args) => this.SetForBenzen();

			this.RadDateStartByPrimaryReg.CheckedChanged += (sender, args) =>
			{
				this.TexDateStartByManual.Enabled = false;
				this.LabDateStartByManual.Enabled = false;
			};
			this.RadDateStartByManual.CheckedChanged += (sender, args) =>
			{
				this.TexDateStartByManual.Enabled = true;
				this.LabDateStartByManual.Enabled = true;
			};
			this.RadTargetIsPrimaryReg.CheckedChanged += (sender, args) => this.LisTargetReg.Enabled = false;
			this.RadTargetIsOtherReg.CheckedChanged += (sender, args) => this.LisTargetReg.Enabled = true;
			this.TexDateStartByManual.ValueChanged += (sender, args) =>
			{
				this.LabDateStartByManual.Text = $"({this.TexDateStartByManual.Value:dddd})";
			};
		}

		/// <summary>
		/// Preset values are interval 14, insert before 6, add after 7 and minimum valid count 10.
		/// The error code is chosen by its Id, -9929, which works because ShowErrorList sets
		/// ValueMember to Id.
		/// </summary>
		private void SetForBenzen()
		{
			this.RadDateStartByPrimaryReg.Checked = true;
			this.TexInterval.Value = 14;
			this.TexInsertBefore.Value = 6;
			this.TexAddAfter.Value = 7;
			this.TexValidCount.Value = 10;
			this.LisErrorCode.SelectedValue = -9929;
			this.LisDataFlag.SelectedItem = this._Application.DataFlagColl["REC"];
		}

		private void ShowPrimaryRegistration()
		{
			TexPrimaryReg.Text = _PrimaryRegistration.Name;
			RadDateStartByPrimaryReg.Text += $@" ({_PrimaryRegistration.ActiveFrom:dd.MM.yyyy HH:mm:ss dddd})";
		}

		private void ShowSecondaryRegistrationList()
		{
			// The empty first entry means no secondary source; the `as CRegistration` cast in
			// GoLinearize turns it into null.
			LisSecondaryReg.Items.Add(string.Empty);
			this.LisSecondaryReg.Items.AddRange(_PrimaryRegistration.RegistrationColl
				.Cast<CRegistration>().Where(it => it.Id != _PrimaryRegistration.Id).ToArray());
		}

		private void ShowTargetRegistrationList()
		{
			this.LisTargetReg.Items.AddRange(_PrimaryRegistration.RegistrationColl
				.Cast<CRegistration>().Where(it => it.Id != _PrimaryRegistration.Id).ToArray());

			// With no other registration the "other registration" option is disabled, so the
			// target can't come from an empty list.
			if (LisTargetReg.Items.Count > 0)
			{
				LisTargetReg.SelectedIndex = 0;
			}
			else
			{
				RadTargetIsOtherReg.Enabled = false;
			}
		}

		private void ShowErrorList()
		{
			// Binding through DataSource makes SelectedItem a CDataErrorCode, which GoLinearize
			// casts directly.
			LisErrorCode.DataSource = _Application.DataErrorCodeColl.Cast<CDataErrorCode>().OrderBy(it => it.Name).ToList();
			LisErrorCode.DisplayMember = "Name";
			LisErrorCode.ValueMember = "Id";
		}

		private void ShowFlagList()
		{
			// The empty entry means no flag; GoLinearize then passes a null flag.
			LisDataFlag.Items.Add(string.Empty);
			foreach (CDataFlag dataFlag in _Application.DataFlagColl)
			{
				LisDataFlag.Items.Add(dataFlag);
			}
		}

		private void ButCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void ButOk_Click(object sender, EventArgs e)
		{
			// The dialog stays open after a failure, so the user can change the settings and
			// retry.
			if (!GoLinearize())
			{
				return;
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void ButSetForBenzen_Click(object sender, EventArgs e)
		{
			SetForBenzen();
		}

		private bool GoLinearize()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				// The target and start date come from the primary registration unless the other
				// radio button is checked. The NumericUpDown decimals are truncated to int.
				Linearizator.Linearize(
					primaryReg: _PrimaryRegistration,
					secondaryReg: LisSecondaryReg.SelectedItem as CRegistration,
					targetReg: RadTargetIsPrimaryReg.Checked ? _PrimaryRegistration : LisTargetReg.SelectedItem as CRegistration,
					validValueType: this._Application.ValueTypeColl.DefaultValue,
					invalidValueType: this._Application.ValueTypeColl.ErrorValueType,
					dateStart: RadDateStartByPrimaryReg.Checked ? _PrimaryRegistration.ActiveFrom : TexDateStartByManual.Value,
					interval: (int)TexInterval.Value,
					insertBefore: (int)TexInsertBefore.Value,
					addAfter: (int)TexAddAfter.Value,
					validCount: (int)TexValidCount.Value,
					errorCode: ((CDataErrorCode)LisErrorCode.SelectedItem).Id,
					flag: (LisDataFlag.SelectedItem as CDataFlag)?.Abbrev
					);

				return true;
			}
			catch (Exception ex)
			{
				// Any exception, including one from reading the selections, is shown under the
				// dialog's title.
				MessageBox.Show(ex.Message, this.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				// Runs on both success and failure, so the wait cursor never stays on.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

	}
}
