/*
 * Dialog that edits one ValueTranslateRuleItem: a comparison operator and a numeric value identify
 * an error, and the rule either keeps the value as the error code or replaces it with a chosen
 * CDataErrorCode. The parameterless constructor fills the operator list. The editing constructor
 * then copies the item into the controls and fills the error-code list. butOk_Click writes the
 * controls back into that same item and closes with DialogResult.OK, while Storno skips validation
 * and leaves the item untouched.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;


#endregion

namespace ManualDataImporter
{
	/// <summary>
	/// Editor pravidla pro PouzeTransformovatHodnotu
	/// </summary>
	internal class frmValueRuleEdit : System.Windows.Forms.Form
	{
		/// <summary>
		/// The editing constructor replaces this; with the parameterless constructor the form edits
		/// this fresh instance.
		/// </summary>
		private ValueTranslateRuleItem m_EditedObject = new ValueTranslateRuleItem();
		/// <summary>
		/// Last error code read from comReplacingValue; butOk_Click sets it to null when the keep
		/// option is chosen, and that is what lands in ReplacingValue.
		/// </summary>
		private CDataErrorCode m_ReplacingValue;
		#region Inner classes
        /// <summary>
        /// Pairs an operator enum value with the symbol the combo box shows through DisplayMember
        /// "Name".
        /// </summary>
        private class CValueComparationMethodWrapper
        {
            private ValueTranslateRuleItem.ValueComparationMethodEnum m_ValueComparationMethod;
            private string m_AsString;
            public CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum valueComparationMethod, string asString)
            {
                m_ValueComparationMethod = valueComparationMethod;
                m_AsString = asString;
            }
            public CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum valueComparationMethod)
            {
                m_ValueComparationMethod = valueComparationMethod;
                m_AsString = "?";
            }

            public string Name
            {
                get { return m_AsString; }
            }
            public ValueTranslateRuleItem.ValueComparationMethodEnum ValueComparationMethod
            {
                get { return m_ValueComparationMethod; }
            }
            /// <summary>
            /// Compares the wrapped enum value with obj itself, so a wrapper is compared against a
            /// bare enum value, which is what ShowEditedObject assigns to SelectedItem.
            /// </summary>
            public override bool Equals(object obj)
            {
                return m_ValueComparationMethod.Equals(obj);
            }
            #region GetHashCode
            /// <summary>
            /// Hashes the same enum value that Equals compares.
            /// </summary>
            public override int GetHashCode()
            {
                return m_ValueComparationMethod.GetHashCode();
            }
            #endregion
        }
		#endregion

		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.TextBox texComparationValue;
		private System.Windows.Forms.ComboBox comReplacingValue;
		private System.Windows.Forms.GroupBox groErrIdentification;
		private System.Windows.Forms.Label labValue;

		private System.Windows.Forms.ComboBox comValueComparationMethod;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.RadioButton radReplaceValue;
		private System.Windows.Forms.RadioButton radKeepValue;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.IContainer components;

		#region Constructors

		public frmValueRuleEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            comValueComparationMethod.Items.Add(new CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsLessThan, "<"));
            comValueComparationMethod.Items.Add(new CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsLessOrEqualThan, "<="));
            comValueComparationMethod.Items.Add(new CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsEqualTo, "="));
            comValueComparationMethod.Items.Add(new CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsGreaterOrEqualThan, ">="));
            comValueComparationMethod.Items.Add(new CValueComparationMethodWrapper(ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsGreaterThan, ">"));
            // Selects "<" as the default until ShowEditedObject picks the item's operator.
            comValueComparationMethod.SelectedIndex = 0;
            comValueComparationMethod.DisplayMember = "Name";
            comValueComparationMethod.ValueMember = "ValueComparationMethod";

		}

		/// <summary>
		/// Runs the parameterless constructor first so the operator items exist before
		/// ShowEditedObject selects one. If ReplacingValue is null, dataErrorCodeColl must hold at
		/// least one code, since SelectedIndex = 0 on an empty list throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public frmValueRuleEdit(ValueTranslateRuleItem editedObject, CDataErrorCodeColl dataErrorCodeColl)
			:this()
		{
			m_EditedObject = editedObject;
			ShowEditedObject();
			comReplacingValue.DisplayMember = "Name";
			// Adds codes in the order of the collection's sorted list, each shown by its Name
			// property.
			foreach(CDataErrorCode dataErrorCode in dataErrorCodeColl.GetSortedList().Values)
			{
				comReplacingValue.Items.Add(dataErrorCode);
			}

			// With no replacing value the first code is preselected, so the disabled combo is not
			// blank if the user later switches to the replace option.
			if (editedObject.ReplacingValue == null)
			{
				comReplacingValue.SelectedIndex = 0;
			}
			else
			{
				comReplacingValue.SelectedItem = editedObject.ReplacingValue;
			}
			m_ReplacingValue = comReplacingValue.SelectedItem as CDataErrorCode;

		}

		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on explicit disposal, then lets the base form
			// release its handle.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			texComparationValue = new System.Windows.Forms.TextBox();
			butOk = new System.Windows.Forms.Button();
			groErrIdentification = new System.Windows.Forms.GroupBox();
			comValueComparationMethod = new System.Windows.Forms.ComboBox();
			labValue = new System.Windows.Forms.Label();
			comReplacingValue = new System.Windows.Forms.ComboBox();
			butCancel = new System.Windows.Forms.Button();
			errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
			radReplaceValue = new System.Windows.Forms.RadioButton();
			radKeepValue = new System.Windows.Forms.RadioButton();
			groupBox1 = new System.Windows.Forms.GroupBox();
			groErrIdentification.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(errorProvider1)).BeginInit();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// texComparationValue
			// 
			texComparationValue.Location = new System.Drawing.Point(142, 19);
			texComparationValue.MaxLength = 6;
			texComparationValue.Name = "texComparationValue";
			texComparationValue.Size = new System.Drawing.Size(56, 20);
			texComparationValue.TabIndex = 2;
			texComparationValue.Text = "0";
			texComparationValue.Validated += new System.EventHandler(texComparationValue_Validated);
			texComparationValue.Validating += new System.ComponentModel.CancelEventHandler(texComparationValue_Validating);
			// 
			// butOk
			// 
			butOk.Location = new System.Drawing.Point(258, 200);
			butOk.Name = "butOk";
			butOk.Size = new System.Drawing.Size(64, 24);
			butOk.TabIndex = 4;
			butOk.Text = "&OK";
			butOk.Click += new System.EventHandler(butOk_Click);
			// 
			// groErrIdentification
			// 
			groErrIdentification.Controls.Add(comValueComparationMethod);
			groErrIdentification.Controls.Add(labValue);
			groErrIdentification.Controls.Add(texComparationValue);
			groErrIdentification.Location = new System.Drawing.Point(12, 12);
			groErrIdentification.Name = "groErrIdentification";
			groErrIdentification.Size = new System.Drawing.Size(380, 56);
			groErrIdentification.TabIndex = 0;
			groErrIdentification.TabStop = false;
			groErrIdentification.Text = "Identifikace chyby";
			// 
			// comValueComparationMethod
			// 
			comValueComparationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comValueComparationMethod.Location = new System.Drawing.Point(88, 19);
			comValueComparationMethod.Name = "comValueComparationMethod";
			comValueComparationMethod.Size = new System.Drawing.Size(48, 21);
			comValueComparationMethod.TabIndex = 1;
			// 
			// labValue
			// 
			labValue.AutoSize = true;
			labValue.Location = new System.Drawing.Point(6, 22);
			labValue.Name = "labValue";
			labValue.Size = new System.Drawing.Size(61, 13);
			labValue.TabIndex = 0;
			labValue.Text = "HODNOTA";
			// 
			// comReplacingValue
			// 
			comReplacingValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comReplacingValue.Location = new System.Drawing.Point(28, 65);
			comReplacingValue.MaxLength = 6;
			comReplacingValue.Name = "comReplacingValue";
			comReplacingValue.Size = new System.Drawing.Size(346, 21);
			comReplacingValue.TabIndex = 3;
			comReplacingValue.Validating += new System.ComponentModel.CancelEventHandler(comReplacingValue_Validating);
			comReplacingValue.Validated += new System.EventHandler(comReplacingValue_Validated);
			// 
			// butCancel
			// 
			butCancel.CausesValidation = false;
			butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			butCancel.Location = new System.Drawing.Point(328, 200);
			butCancel.Name = "butCancel";
			butCancel.Size = new System.Drawing.Size(64, 24);
			butCancel.TabIndex = 5;
			butCancel.Text = "&Storno";
			butCancel.Click += new System.EventHandler(butCancel_Click);
			// 
			// errorProvider1
			// 
			errorProvider1.ContainerControl = this;
			// 
			// radReplaceValue
			// 
			radReplaceValue.AutoSize = true;
			radReplaceValue.Location = new System.Drawing.Point(9, 42);
			radReplaceValue.Name = "radReplaceValue";
			radReplaceValue.Size = new System.Drawing.Size(210, 17);
			radReplaceValue.TabIndex = 2;
			radReplaceValue.Text = "HODNOTU nahradit chybovým kódem:";
			radReplaceValue.CheckedChanged += new System.EventHandler(radReplaceValue_CheckedChanged);
			// 
			// radKeepValue
			// 
			radKeepValue.AutoSize = true;
			radKeepValue.Location = new System.Drawing.Point(9, 19);
			radKeepValue.Name = "radKeepValue";
			radKeepValue.Size = new System.Drawing.Size(279, 17);
			radKeepValue.TabIndex = 1;
			radKeepValue.Text = "HODNOTU ponechat a identifikovat ji jako kód chyby";
			radKeepValue.CheckedChanged += new System.EventHandler(radKeepValue_CheckedChanged);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(radKeepValue);
			groupBox1.Controls.Add(comReplacingValue);
			groupBox1.Controls.Add(radReplaceValue);
			groupBox1.Location = new System.Drawing.Point(12, 74);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(380, 120);
			groupBox1.TabIndex = 6;
			groupBox1.TabStop = false;
			groupBox1.Text = "Akce při identifikaci chyby";
			// 
			// frmValueRuleEdit
			// 
			AcceptButton = butOk;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = butCancel;
			ClientSize = new System.Drawing.Size(403, 234);
			Controls.Add(groupBox1);
			Controls.Add(butCancel);
			Controls.Add(groErrIdentification);
			Controls.Add(butOk);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmValueRuleEdit";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Identifikace chybového kódu";
			groErrIdentification.ResumeLayout(false);
			groErrIdentification.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(errorProvider1)).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Writes operator, value and replacing code into the edited item in place, so the caller
		/// sees the changes through its own reference.
		/// </summary>
		private void butOk_Click(object sender, System.EventArgs e)
		{
			m_EditedObject.ValueComparationMethod = ((CValueComparationMethodWrapper)comValueComparationMethod.SelectedItem).ValueComparationMethod;
			// Parses with the current culture, as the Validating check does; "2,5" or "2.5" is
			// accepted depending on the decimal separator.
			m_EditedObject.ComparationValue = Convert.ToDouble(texComparationValue.Text);
            // With keep selected the rule stores null, which ShowEditedObject reads back as the
            // keep option.
            if (radReplaceValue.Checked)
            {
                m_ReplacingValue = comReplacingValue.SelectedItem as CDataErrorCode;
            }
            else
            {
                m_ReplacingValue = null;
            }
            m_EditedObject.ReplacingValue = m_ReplacingValue;
			DialogResult = DialogResult.OK;
			Close ();
		}

		/// <summary>
		/// Gives the same result as the button's designer DialogResult setting; the edited item is
		/// not touched.
		/// </summary>
		private void butCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close ();
		}

		/// <summary>
		/// Copies the edited item into the controls; checking a radio button raises its
		/// CheckedChanged handler, which then sets comReplacingValue.Enabled.
		/// </summary>
		private void ShowEditedObject()
		{
			comReplacingValue.Enabled = true;
			butOk.Enabled = true;
			texComparationValue.Text = m_EditedObject.ComparationValue.ToString();
			if (m_EditedObject.ReplacingValue == null)
			{
				radKeepValue.Checked = true;
			}
			else
			{
				radReplaceValue.Checked = true;
				comReplacingValue.SelectedItem = m_EditedObject.ReplacingValue;
			}
			comValueComparationMethod.SelectedItem = m_EditedObject.ValueComparationMethod;
		}

		/// <summary>
		/// Keeps the cached code in step with the selection whenever the combo loses focus.
		/// </summary>
		private void comReplacingValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_ReplacingValue = comReplacingValue.SelectedItem as CDataErrorCode;
		}

		private void comReplacingValue_Validated(object sender, System.EventArgs e)
		{
			errorProvider1.SetError(sender as Control, string.Empty);
		}

		/// <summary>
		/// Any parse failure, including empty text, shows "Neplatná hodnota." and cancels, so focus
		/// stays in the box; "1x" fails, while "12.5" passes where the decimal separator is a dot.
		/// </summary>
		private void texComparationValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Convert.ToDouble(((Control)sender).Text);
			}
			catch
			{
				errorProvider1.SetError(sender as Control, "Neplatná hodnota.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Clears the error once the text has parsed.
		/// </summary>
		private void texComparationValue_Validated(object sender, System.EventArgs e)
		{
			errorProvider1.SetError(sender as Control, string.Empty);
		}


		/// <summary>
		/// Both radio handlers compute the same state, because unchecking one and checking the
		/// other each raise CheckedChanged.
		/// </summary>
		private void radKeepValue_CheckedChanged(object sender, System.EventArgs e)
		{
			comReplacingValue.Enabled = radReplaceValue.Checked;
		}

		private void radReplaceValue_CheckedChanged(object sender, System.EventArgs e)
		{
			comReplacingValue.Enabled = radReplaceValue.Checked;
		}
	}
}
