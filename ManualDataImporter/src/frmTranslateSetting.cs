/*
 * A modal settings dialog that shows one ImportRules object across five tabs: date and time format
 * and completion, value conversion errors and error-code rules, column identifiers, value
 * substitution, and flag identification. The constructor builds the controls, fills the identifier
 * grid, the flag list and both error-code combo boxes. The Load handler then calls
 * ShowEditedObject, which pushes the stored settings into the controls with most write-back
 * handlers detached, builds the value-rule list and the substitution grid, and reattaches the
 * handlers. From then on each control event writes its own setting into the shared _ImportRules.
 * Grid rows reach their model objects through UserData, and value rules are edited in a separate
 * frmValueRuleEdit dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C2Extenders;

namespace ManualDataImporter
{
	/// <summary>
	/// Edits the given ImportRules in place: each handler writes straight into it and there is no
	/// apply step. The close button's DialogResult is Cancel, yet changes already written stay.
	/// </summary>
	internal class frmTranslateSetting : Form
	{
		/// <summary>
		/// Supplies the data flags, the registrations and the component and method abbreviations
		/// that the substitution tab offers.
		/// </summary>
		private readonly CApplication _Application;
		/// <summary>
		/// The rules object being edited. It is shared with the caller, and every handler below
		/// reads or writes it directly.
		/// </summary>
		private readonly ImportRules _ImportRules;
		/// <summary>
		/// Column names offered in the identifier grid. It may be null, in which case the
		/// column-name cell gets an empty choice list.
		/// </summary>
		private readonly List<string> _ColumnNames;
		/// <summary>
		/// Kept for frmValueRuleEdit when a value rule is added or edited. The constructor also
		/// fills both error-code combo boxes from its sorted list.
		/// </summary>
		private readonly CDataErrorCodeColl _DataErrorCodeColl;

		private TabControl tabControl1;
		private TabPage tabDateTime;
		private TabPage tabValues;
		private Label label1;
		private Label label3;
		private TextBox texDateReplaceYear;
		private CheckBox cheDateReplaceMonth;
		private CheckBox cheDateReplaceYear;
		private RadioButton radDateRDM;
		private RadioButton radDateRMD;
		private RadioButton radDateMDR;
		private RadioButton redDateSeparate;
		private RadioButton radDateDMR;
		private Button butClose;
		private ComboBox comDateReplaceMonth;
		private ErrorProvider errorProvider1;
		private ListBox lisValueRuleColl;
		private Button butAddValueRule;
		private Button butDeleteValueRule;
		private Button butEditValueRule;
		private RadioButton radThrowError;
		private RadioButton radReplaceValue;
		private ComboBox comErrorReplaceValue;
		private ComboBox comMissingReplaceValue;
		private Label label4;
		private TabPage tabIdentifiers;
		private Label label10;
		private C1.Win.C1FlexGrid.C1FlexGrid lisColumnIdentifiers;
		private TabPage tabOther;
		private GroupBox groupBox1;
		private RadioButton radFlagByStr;
		private RadioButton radFlagByInt;
		private ComboBox comDateReplaceDay;
		private CheckBox cheDateReplaceDay;
		private ComboBox comDateReplaceSecond;
		private CheckBox cheDateReplaceSecond;
		private ComboBox comDateReplaceMinute;
		private CheckBox cheDateReplaceMinute;
		private ComboBox comDateReplaceHour;
		private CheckBox cheDateReplaceHour;
		private GroupBox groupBox3;
		private GroupBox groupBox2;
		private TabPage tabSubstitution;
		private Label label2;
		private Button butRemoveSubstitution;
		private Button butAddSubstitution;
		private CheckBox cheEnabledSubstitution;
		private C1FlexGrid lisSubstitutionColl;
		private RadioButton radMissingValueReplaced;
		private RadioButton radMissingValueIgnored;
		private Panel panel1;
		private Button butAddSubstitutionsByRegistrations;
		private ComboBox lisFlagList;
		private CheckBox cheFlagEnabled;
		private Panel panSubstitution;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The public constructor chains to this one, so the radio Tags and the numeric combo items
		/// exist before any rule value is shown. Any exception thrown while setting them up is
		/// caught and dropped here.
		/// </summary>
		public frmTranslateSetting()
		{
			InitializeComponent();

			try
			{
				// radDateFormat and ErrorConvertBehavior_Changed cast these Tag values back to the
				// enums, so a radio button without its Tag would fail that cast.
				redDateSeparate.Tag = DateTranslateRule.DateFormatEnum.Separate;
				radDateDMR.Tag = DateTranslateRule.DateFormatEnum.DMR;
				radDateMDR.Tag = DateTranslateRule.DateFormatEnum.MDR;
				radDateRDM.Tag = DateTranslateRule.DateFormatEnum.RDM;
				radDateRMD.Tag = DateTranslateRule.DateFormatEnum.RMD;
				radThrowError.Tag = ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError;
				radReplaceValue.Tag = ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ReplaceValue;
				// Items are plain unpadded strings such as "1" to "12". Setting Text to an int's
				// ToString() in ShowEditedObject therefore finds its item, and the
				// SelectedIndexChanged handlers can parse Text back with Convert.ToInt32.
				AddValueRangeToCombo(comDateReplaceMonth, 1, 12);
				AddValueRangeToCombo(comDateReplaceDay, 1, 31);
				AddValueRangeToCombo(comDateReplaceHour, 0, 23);
				AddValueRangeToCombo(comDateReplaceMinute, 0, 59);
				AddValueRangeToCombo(comDateReplaceSecond, 0, 59);
			}
			catch
			{ }
		}

		/// <summary>
		/// Adds every integer from valueFrom to valueTo inclusive, after removing any existing
		/// items.
		/// </summary>
		private void AddValueRangeToCombo(ComboBox comboBox, int valueFrom, int valueTo)
		{
			// Clearing first means a repeated call leaves exactly valueTo - valueFrom + 1 items,
			// for example 12 items for months 1 to 12 and 60 for minutes 0 to 59.
			comboBox.Items.Clear();

			for (int i = valueFrom; i <= valueTo; i++)
			{
				// The text is unpadded, so minute 5 is stored as "5" and not "05". Reading it back
				// with Convert.ToInt32 gives 5 again.
				comboBox.Items.Add(i.ToString());
			}
		}

		/// <summary>
		/// Fills the identifier grid and the flag list now. The remaining settings are shown by the
		/// Load handler.
		/// </summary>
		public frmTranslateSetting(CApplication application, ImportRules importRules, List<string> columnNames, CDataErrorCodeColl dataErrorCodeColl, bool dateSeparateEnabled) : this()
		{
			_Application = application;
			_ImportRules = importRules;
			_ColumnNames = columnNames;
			// ShowDataFlagColl reads _ImportRules, so it must run after the assignment above. It
			// also attaches the SetFlag handlers once the initial selection has been set.
			ShowDataFlagColl(_Application.DataFlagColl);
			// Builds the identifier grid from _ColumnNames and the rules, both assigned just
			// above. The other tabs wait for the Load handler.
			ShowImportRules();
			_DataErrorCodeColl = dataErrorCodeColl;
			// A disabled separate-columns radio also makes ShowEditedObject replace the enum's
			// zero date format with DMR.
			redDateSeparate.Enabled = dateSeparateEnabled;

			// Keeps the substitution grid in step with its panel. When enabled it uses WindowText
			// and is enabled; otherwise it uses GrayText and is disabled. The header row takes the
			// same colour as the normal cells.
			panSubstitution.EnabledChanged += delegate
			{
				lisSubstitutionColl.Styles.Normal.ForeColor = panSubstitution.Enabled ? SystemColors.WindowText : SystemColors.GrayText;
				lisSubstitutionColl.Styles.Fixed.ForeColor = lisSubstitutionColl.Styles.Normal.ForeColor;
				lisSubstitutionColl.Enabled = panSubstitution.Enabled;
			};
			// EnabledChanged is subscribed before Enabled is assigned so that a disabled start
			// greys the grid. If the assigned value equals the current one, the event does not
			// fire and the grid keeps its designer colours.
			panSubstitution.Enabled = _ImportRules.ValueSubstituteRuleColl.Enabled;
			
			// With DisplayMember set to "Name", each error code shows its Name property, while
			// SelectedItem still returns the CDataErrorCode itself for the Validating handlers.
			comErrorReplaceValue.DisplayMember = "Name";
			comMissingReplaceValue.DisplayMember = "Name";

			// ShowEditedObject selects index 0 in both combo boxes when no code is stored. The
			// error-code collection must therefore hold at least one entry, because that
			// assignment throws on an empty combo box.
			foreach (CDataErrorCode item in dataErrorCodeColl.GetSortedList().Values)
			{
				// The same objects go into both lists in the same sorted order, so index 0 is the
				// same code in each. Selecting a stored code through SelectedItem works only if it
				// equals one of these entries.
				comErrorReplaceValue.Items.Add(item);
				comMissingReplaceValue.Items.Add(item);
			}
		}

		/// <summary>
		/// components owns errorProvider1, so disposing it releases the provider. The base call
		/// disposes the form and its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabDateTime = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.texDateReplaceYear = new System.Windows.Forms.TextBox();
			this.cheDateReplaceYear = new System.Windows.Forms.CheckBox();
			this.comDateReplaceDay = new System.Windows.Forms.ComboBox();
			this.cheDateReplaceMonth = new System.Windows.Forms.CheckBox();
			this.cheDateReplaceDay = new System.Windows.Forms.CheckBox();
			this.comDateReplaceMonth = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cheDateReplaceHour = new System.Windows.Forms.CheckBox();
			this.comDateReplaceSecond = new System.Windows.Forms.ComboBox();
			this.comDateReplaceHour = new System.Windows.Forms.ComboBox();
			this.cheDateReplaceSecond = new System.Windows.Forms.CheckBox();
			this.cheDateReplaceMinute = new System.Windows.Forms.CheckBox();
			this.comDateReplaceMinute = new System.Windows.Forms.ComboBox();
			this.radDateRDM = new System.Windows.Forms.RadioButton();
			this.radDateRMD = new System.Windows.Forms.RadioButton();
			this.radDateMDR = new System.Windows.Forms.RadioButton();
			this.redDateSeparate = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.radDateDMR = new System.Windows.Forms.RadioButton();
			this.tabValues = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radMissingValueIgnored = new System.Windows.Forms.RadioButton();
			this.radMissingValueReplaced = new System.Windows.Forms.RadioButton();
			this.comMissingReplaceValue = new System.Windows.Forms.ComboBox();
			this.lisValueRuleColl = new System.Windows.Forms.ListBox();
			this.comErrorReplaceValue = new System.Windows.Forms.ComboBox();
			this.radReplaceValue = new System.Windows.Forms.RadioButton();
			this.radThrowError = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.butDeleteValueRule = new System.Windows.Forms.Button();
			this.butEditValueRule = new System.Windows.Forms.Button();
			this.butAddValueRule = new System.Windows.Forms.Button();
			this.tabIdentifiers = new System.Windows.Forms.TabPage();
			this.lisColumnIdentifiers = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.label10 = new System.Windows.Forms.Label();
			this.tabSubstitution = new System.Windows.Forms.TabPage();
			this.panSubstitution = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.lisFlagList = new System.Windows.Forms.ComboBox();
			this.butAddSubstitution = new System.Windows.Forms.Button();
			this.cheFlagEnabled = new System.Windows.Forms.CheckBox();
			this.butRemoveSubstitution = new System.Windows.Forms.Button();
			this.butAddSubstitutionsByRegistrations = new System.Windows.Forms.Button();
			this.lisSubstitutionColl = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.cheEnabledSubstitution = new System.Windows.Forms.CheckBox();
			this.tabOther = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radFlagByStr = new System.Windows.Forms.RadioButton();
			this.radFlagByInt = new System.Windows.Forms.RadioButton();
			this.butClose = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tabControl1.SuspendLayout();
			this.tabDateTime.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabValues.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabIdentifiers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisColumnIdentifiers)).BeginInit();
			this.tabSubstitution.SuspendLayout();
			this.panSubstitution.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisSubstitutionColl)).BeginInit();
			this.tabOther.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabDateTime);
			this.tabControl1.Controls.Add(this.tabValues);
			this.tabControl1.Controls.Add(this.tabIdentifiers);
			this.tabControl1.Controls.Add(this.tabSubstitution);
			this.tabControl1.Controls.Add(this.tabOther);
			this.tabControl1.Location = new System.Drawing.Point(8, 9);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(505, 339);
			this.tabControl1.TabIndex = 0;
			// 
			// tabDateTime
			// 
			this.tabDateTime.BackColor = System.Drawing.SystemColors.Control;
			this.tabDateTime.Controls.Add(this.groupBox3);
			this.tabDateTime.Controls.Add(this.groupBox2);
			this.tabDateTime.Controls.Add(this.radDateRDM);
			this.tabDateTime.Controls.Add(this.radDateRMD);
			this.tabDateTime.Controls.Add(this.radDateMDR);
			this.tabDateTime.Controls.Add(this.redDateSeparate);
			this.tabDateTime.Controls.Add(this.label1);
			this.tabDateTime.Controls.Add(this.radDateDMR);
			this.tabDateTime.Location = new System.Drawing.Point(4, 22);
			this.tabDateTime.Name = "tabDateTime";
			this.tabDateTime.Size = new System.Drawing.Size(497, 313);
			this.tabDateTime.TabIndex = 0;
			this.tabDateTime.Text = "Časové údaje";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.texDateReplaceYear);
			this.groupBox3.Controls.Add(this.cheDateReplaceYear);
			this.groupBox3.Controls.Add(this.comDateReplaceDay);
			this.groupBox3.Controls.Add(this.cheDateReplaceMonth);
			this.groupBox3.Controls.Add(this.cheDateReplaceDay);
			this.groupBox3.Controls.Add(this.comDateReplaceMonth);
			this.groupBox3.Location = new System.Drawing.Point(16, 189);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(152, 106);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Doplnit chybějící údaje";
			// 
			// texDateReplaceYear
			// 
			this.texDateReplaceYear.Enabled = false;
			this.texDateReplaceYear.Location = new System.Drawing.Point(83, 22);
			this.texDateReplaceYear.MaxLength = 4;
			this.texDateReplaceYear.Name = "texDateReplaceYear";
			this.texDateReplaceYear.Size = new System.Drawing.Size(48, 20);
			this.texDateReplaceYear.TabIndex = 8;
			this.texDateReplaceYear.Validating += new System.ComponentModel.CancelEventHandler(this.texDateReplaceYear_Validating);
			this.texDateReplaceYear.Validated += new System.EventHandler(this.texDateReplaceYear_Validated);
			// 
			// cheDateReplaceYear
			// 
			this.cheDateReplaceYear.AutoSize = true;
			this.cheDateReplaceYear.Location = new System.Drawing.Point(14, 24);
			this.cheDateReplaceYear.Name = "cheDateReplaceYear";
			this.cheDateReplaceYear.Size = new System.Drawing.Size(46, 17);
			this.cheDateReplaceYear.TabIndex = 7;
			this.cheDateReplaceYear.Text = "&Rok";
			this.cheDateReplaceYear.CheckedChanged += new System.EventHandler(this.cheDateReplaceYear_CheckedChanged);
			// 
			// comDateReplaceDay
			// 
			this.comDateReplaceDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comDateReplaceDay.Enabled = false;
			this.comDateReplaceDay.Location = new System.Drawing.Point(83, 75);
			this.comDateReplaceDay.Name = "comDateReplaceDay";
			this.comDateReplaceDay.Size = new System.Drawing.Size(48, 21);
			this.comDateReplaceDay.TabIndex = 12;
			this.comDateReplaceDay.SelectedIndexChanged += new System.EventHandler(this.comDateReplaceDay_SelectedIndexChanged);
			// 
			// cheDateReplaceMonth
			// 
			this.cheDateReplaceMonth.AutoSize = true;
			this.cheDateReplaceMonth.Location = new System.Drawing.Point(14, 50);
			this.cheDateReplaceMonth.Name = "cheDateReplaceMonth";
			this.cheDateReplaceMonth.Size = new System.Drawing.Size(56, 17);
			this.cheDateReplaceMonth.TabIndex = 9;
			this.cheDateReplaceMonth.Text = "&Měsíc";
			this.cheDateReplaceMonth.CheckedChanged += new System.EventHandler(this.cheDateReplaceMonth_CheckedChanged);
			// 
			// cheDateReplaceDay
			// 
			this.cheDateReplaceDay.AutoSize = true;
			this.cheDateReplaceDay.Location = new System.Drawing.Point(14, 77);
			this.cheDateReplaceDay.Name = "cheDateReplaceDay";
			this.cheDateReplaceDay.Size = new System.Drawing.Size(46, 17);
			this.cheDateReplaceDay.TabIndex = 11;
			this.cheDateReplaceDay.Text = "&Den";
			this.cheDateReplaceDay.CheckedChanged += new System.EventHandler(this.cheDateReplaceDay_CheckedChanged);
			// 
			// comDateReplaceMonth
			// 
			this.comDateReplaceMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comDateReplaceMonth.Enabled = false;
			this.comDateReplaceMonth.Location = new System.Drawing.Point(83, 48);
			this.comDateReplaceMonth.Name = "comDateReplaceMonth";
			this.comDateReplaceMonth.Size = new System.Drawing.Size(48, 21);
			this.comDateReplaceMonth.TabIndex = 10;
			this.comDateReplaceMonth.SelectedIndexChanged += new System.EventHandler(this.comDateReplaceMonth_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cheDateReplaceHour);
			this.groupBox2.Controls.Add(this.comDateReplaceSecond);
			this.groupBox2.Controls.Add(this.comDateReplaceHour);
			this.groupBox2.Controls.Add(this.cheDateReplaceSecond);
			this.groupBox2.Controls.Add(this.cheDateReplaceMinute);
			this.groupBox2.Controls.Add(this.comDateReplaceMinute);
			this.groupBox2.Location = new System.Drawing.Point(174, 189);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(147, 106);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Přepsat časové údaje";
			// 
			// cheDateReplaceHour
			// 
			this.cheDateReplaceHour.AutoSize = true;
			this.cheDateReplaceHour.Location = new System.Drawing.Point(13, 24);
			this.cheDateReplaceHour.Name = "cheDateReplaceHour";
			this.cheDateReplaceHour.Size = new System.Drawing.Size(60, 17);
			this.cheDateReplaceHour.TabIndex = 13;
			this.cheDateReplaceHour.Text = "&Hodina";
			this.cheDateReplaceHour.CheckedChanged += new System.EventHandler(this.cheDateReplaceHour_CheckedChanged);
			// 
			// comDateReplaceSecond
			// 
			this.comDateReplaceSecond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comDateReplaceSecond.Enabled = false;
			this.comDateReplaceSecond.Location = new System.Drawing.Point(82, 75);
			this.comDateReplaceSecond.Name = "comDateReplaceSecond";
			this.comDateReplaceSecond.Size = new System.Drawing.Size(48, 21);
			this.comDateReplaceSecond.TabIndex = 18;
			this.comDateReplaceSecond.SelectedIndexChanged += new System.EventHandler(this.comDateReplaceSecond_SelectedIndexChanged);
			// 
			// comDateReplaceHour
			// 
			this.comDateReplaceHour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comDateReplaceHour.Enabled = false;
			this.comDateReplaceHour.Location = new System.Drawing.Point(82, 22);
			this.comDateReplaceHour.Name = "comDateReplaceHour";
			this.comDateReplaceHour.Size = new System.Drawing.Size(48, 21);
			this.comDateReplaceHour.TabIndex = 14;
			this.comDateReplaceHour.SelectedIndexChanged += new System.EventHandler(this.comDateReplaceHour_SelectedIndexChanged);
			// 
			// cheDateReplaceSecond
			// 
			this.cheDateReplaceSecond.AutoSize = true;
			this.cheDateReplaceSecond.Location = new System.Drawing.Point(13, 77);
			this.cheDateReplaceSecond.Name = "cheDateReplaceSecond";
			this.cheDateReplaceSecond.Size = new System.Drawing.Size(69, 17);
			this.cheDateReplaceSecond.TabIndex = 17;
			this.cheDateReplaceSecond.Text = "&Sekunda";
			this.cheDateReplaceSecond.CheckedChanged += new System.EventHandler(this.cheDateReplaceSecond_CheckedChanged);
			// 
			// cheDateReplaceMinute
			// 
			this.cheDateReplaceMinute.AutoSize = true;
			this.cheDateReplaceMinute.Location = new System.Drawing.Point(13, 50);
			this.cheDateReplaceMinute.Name = "cheDateReplaceMinute";
			this.cheDateReplaceMinute.Size = new System.Drawing.Size(58, 17);
			this.cheDateReplaceMinute.TabIndex = 15;
			this.cheDateReplaceMinute.Text = "&Minuta";
			this.cheDateReplaceMinute.CheckedChanged += new System.EventHandler(this.cheDateReplaceMinute_CheckedChanged);
			// 
			// comDateReplaceMinute
			// 
			this.comDateReplaceMinute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comDateReplaceMinute.Enabled = false;
			this.comDateReplaceMinute.Location = new System.Drawing.Point(82, 48);
			this.comDateReplaceMinute.Name = "comDateReplaceMinute";
			this.comDateReplaceMinute.Size = new System.Drawing.Size(48, 21);
			this.comDateReplaceMinute.TabIndex = 16;
			this.comDateReplaceMinute.SelectedIndexChanged += new System.EventHandler(this.comDateReplaceMinute_SelectedIndexChanged);
			// 
			// radDateRDM
			// 
			this.radDateRDM.AutoSize = true;
			this.radDateRDM.Location = new System.Drawing.Point(16, 128);
			this.radDateRDM.Name = "radDateRDM";
			this.radDateRDM.Size = new System.Drawing.Size(219, 17);
			this.radDateRDM.TabIndex = 5;
			this.radDateRDM.Text = "Rok.Den.Měsíc Hodina:Minuta:Sekunda";
			this.radDateRDM.CheckedChanged += new System.EventHandler(this.radDateFormat);
			// 
			// radDateRMD
			// 
			this.radDateRMD.AutoSize = true;
			this.radDateRMD.Location = new System.Drawing.Point(16, 106);
			this.radDateRMD.Name = "radDateRMD";
			this.radDateRMD.Size = new System.Drawing.Size(219, 17);
			this.radDateRMD.TabIndex = 4;
			this.radDateRMD.Text = "Rok.Měsíc.Den Hodina:Minuta:Sekunda";
			this.radDateRMD.CheckedChanged += new System.EventHandler(this.radDateFormat);
			// 
			// radDateMDR
			// 
			this.radDateMDR.AutoSize = true;
			this.radDateMDR.Location = new System.Drawing.Point(16, 84);
			this.radDateMDR.Name = "radDateMDR";
			this.radDateMDR.Size = new System.Drawing.Size(219, 17);
			this.radDateMDR.TabIndex = 3;
			this.radDateMDR.Text = "Měsíc.Den.Rok Hodina:Minuta:Sekunda";
			this.radDateMDR.CheckedChanged += new System.EventHandler(this.radDateFormat);
			// 
			// redDateSeparate
			// 
			this.redDateSeparate.AutoSize = true;
			this.redDateSeparate.Location = new System.Drawing.Point(16, 40);
			this.redDateSeparate.Name = "redDateSeparate";
			this.redDateSeparate.Size = new System.Drawing.Size(442, 17);
			this.redDateSeparate.TabIndex = 1;
			this.redDateSeparate.Text = "Hodnoty pro Rok, Měsíc, Den, Hodinu, Minutu a Sekundu jsou v separátních sloupcích" +
    "";
			this.redDateSeparate.CheckedChanged += new System.EventHandler(this.radDateFormat);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Formát časového razítka:";
			// 
			// radDateDMR
			// 
			this.radDateDMR.AutoSize = true;
			this.radDateDMR.Location = new System.Drawing.Point(16, 62);
			this.radDateDMR.Name = "radDateDMR";
			this.radDateDMR.Size = new System.Drawing.Size(219, 17);
			this.radDateDMR.TabIndex = 2;
			this.radDateDMR.Text = "Den.Měsíc.Rok Hodina:Minuta:Sekunda";
			this.radDateDMR.CheckedChanged += new System.EventHandler(this.radDateFormat);
			// 
			// tabValues
			// 
			this.tabValues.BackColor = System.Drawing.SystemColors.Control;
			this.tabValues.Controls.Add(this.panel1);
			this.tabValues.Controls.Add(this.lisValueRuleColl);
			this.tabValues.Controls.Add(this.comErrorReplaceValue);
			this.tabValues.Controls.Add(this.radReplaceValue);
			this.tabValues.Controls.Add(this.radThrowError);
			this.tabValues.Controls.Add(this.label3);
			this.tabValues.Controls.Add(this.label4);
			this.tabValues.Controls.Add(this.butDeleteValueRule);
			this.tabValues.Controls.Add(this.butEditValueRule);
			this.tabValues.Controls.Add(this.butAddValueRule);
			this.tabValues.Location = new System.Drawing.Point(4, 22);
			this.tabValues.Name = "tabValues";
			this.tabValues.Size = new System.Drawing.Size(497, 313);
			this.tabValues.TabIndex = 1;
			this.tabValues.Text = "Hodnoty";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radMissingValueIgnored);
			this.panel1.Controls.Add(this.radMissingValueReplaced);
			this.panel1.Controls.Add(this.comMissingReplaceValue);
			this.panel1.Location = new System.Drawing.Point(3, 107);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(460, 74);
			this.panel1.TabIndex = 4;
			// 
			// radMissingValueIgnored
			// 
			this.radMissingValueIgnored.AutoSize = true;
			this.radMissingValueIgnored.Location = new System.Drawing.Point(13, 3);
			this.radMissingValueIgnored.Name = "radMissingValueIgnored";
			this.radMissingValueIgnored.Size = new System.Drawing.Size(233, 17);
			this.radMissingValueIgnored.TabIndex = 4;
			this.radMissingValueIgnored.TabStop = true;
			this.radMissingValueIgnored.Text = "Chybějící hodnotu ignorovat a neimportovat";
			this.radMissingValueIgnored.UseVisualStyleBackColor = true;
			this.radMissingValueIgnored.CheckedChanged += new System.EventHandler(this.radMissingValueIgnored_CheckedChanged);
			// 
			// radMissingValueReplaced
			// 
			this.radMissingValueReplaced.AutoSize = true;
			this.radMissingValueReplaced.Location = new System.Drawing.Point(13, 26);
			this.radMissingValueReplaced.Name = "radMissingValueReplaced";
			this.radMissingValueReplaced.Size = new System.Drawing.Size(223, 17);
			this.radMissingValueReplaced.TabIndex = 5;
			this.radMissingValueReplaced.TabStop = true;
			this.radMissingValueReplaced.Text = "Chybějící hodnotu nahradit kódem chyby:";
			this.radMissingValueReplaced.UseVisualStyleBackColor = true;
			this.radMissingValueReplaced.CheckedChanged += new System.EventHandler(this.radMissingValueReplaced_CheckedChanged);
			// 
			// comMissingReplaceValue
			// 
			this.comMissingReplaceValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comMissingReplaceValue.Location = new System.Drawing.Point(29, 49);
			this.comMissingReplaceValue.MaxLength = 6;
			this.comMissingReplaceValue.Name = "comMissingReplaceValue";
			this.comMissingReplaceValue.Size = new System.Drawing.Size(381, 21);
			this.comMissingReplaceValue.TabIndex = 6;
			this.comMissingReplaceValue.Validating += new System.ComponentModel.CancelEventHandler(this.comMissingReplaceValue_Validating);
			// 
			// lisValueRuleColl
			// 
			this.lisValueRuleColl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lisValueRuleColl.IntegralHeight = false;
			this.lisValueRuleColl.Location = new System.Drawing.Point(16, 206);
			this.lisValueRuleColl.Name = "lisValueRuleColl";
			this.lisValueRuleColl.Size = new System.Drawing.Size(398, 92);
			this.lisValueRuleColl.TabIndex = 6;
			this.lisValueRuleColl.SelectedIndexChanged += new System.EventHandler(this.lisValueRuleColl_SelectedIndexChanged);
			this.lisValueRuleColl.DoubleClick += new System.EventHandler(this.lisValueRuleColl_DoubleClick);
			this.lisValueRuleColl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lisValueRuleColl_KeyDown);
			// 
			// comErrorReplaceValue
			// 
			this.comErrorReplaceValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comErrorReplaceValue.Location = new System.Drawing.Point(32, 72);
			this.comErrorReplaceValue.MaxLength = 6;
			this.comErrorReplaceValue.Name = "comErrorReplaceValue";
			this.comErrorReplaceValue.Size = new System.Drawing.Size(381, 21);
			this.comErrorReplaceValue.TabIndex = 3;
			this.comErrorReplaceValue.Validating += new System.ComponentModel.CancelEventHandler(this.comErrorReplaceValue_Validating);
			// 
			// radReplaceValue
			// 
			this.radReplaceValue.AutoSize = true;
			this.radReplaceValue.Location = new System.Drawing.Point(16, 52);
			this.radReplaceValue.Name = "radReplaceValue";
			this.radReplaceValue.Size = new System.Drawing.Size(176, 17);
			this.radReplaceValue.TabIndex = 2;
			this.radReplaceValue.Text = "Nahradit hodnotu kódem chyby:";
			this.radReplaceValue.CheckedChanged += new System.EventHandler(this.ErrorConvertBehavior_Changed);
			// 
			// radThrowError
			// 
			this.radThrowError.AutoSize = true;
			this.radThrowError.Location = new System.Drawing.Point(16, 32);
			this.radThrowError.Name = "radThrowError";
			this.radThrowError.Size = new System.Drawing.Size(181, 17);
			this.radThrowError.TabIndex = 1;
			this.radThrowError.Text = "Oznámit chybu a hodnotu vyřadit";
			this.radThrowError.CheckedChanged += new System.EventHandler(this.ErrorConvertBehavior_Changed);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 13);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Při chybě převodu údaje na hodnotu:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(13, 190);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(201, 13);
			this.label4.TabIndex = 5;
			this.label4.Text = "Pravidla pro identifikaci chybových kódů:";
			// 
			// butDeleteValueRule
			// 
			this.butDeleteValueRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butDeleteValueRule.Location = new System.Drawing.Point(420, 270);
			this.butDeleteValueRule.Name = "butDeleteValueRule";
			this.butDeleteValueRule.Size = new System.Drawing.Size(64, 26);
			this.butDeleteValueRule.TabIndex = 9;
			this.butDeleteValueRule.Text = "&Odebrat";
			this.butDeleteValueRule.Click += new System.EventHandler(this.butDeleteValueRule_Click);
			// 
			// butEditValueRule
			// 
			this.butEditValueRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butEditValueRule.Location = new System.Drawing.Point(420, 238);
			this.butEditValueRule.Name = "butEditValueRule";
			this.butEditValueRule.Size = new System.Drawing.Size(64, 26);
			this.butEditValueRule.TabIndex = 8;
			this.butEditValueRule.Text = "&Editovat…";
			this.butEditValueRule.Click += new System.EventHandler(this.butEditValueRule_Click);
			// 
			// butAddValueRule
			// 
			this.butAddValueRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAddValueRule.Location = new System.Drawing.Point(420, 206);
			this.butAddValueRule.Name = "butAddValueRule";
			this.butAddValueRule.Size = new System.Drawing.Size(64, 26);
			this.butAddValueRule.TabIndex = 7;
			this.butAddValueRule.Text = "&Přidat…";
			this.butAddValueRule.Click += new System.EventHandler(this.butAddValueRule_Click);
			// 
			// tabIdentifiers
			// 
			this.tabIdentifiers.BackColor = System.Drawing.SystemColors.Control;
			this.tabIdentifiers.Controls.Add(this.lisColumnIdentifiers);
			this.tabIdentifiers.Controls.Add(this.label10);
			this.tabIdentifiers.Location = new System.Drawing.Point(4, 22);
			this.tabIdentifiers.Name = "tabIdentifiers";
			this.tabIdentifiers.Padding = new System.Windows.Forms.Padding(3);
			this.tabIdentifiers.Size = new System.Drawing.Size(497, 313);
			this.tabIdentifiers.TabIndex = 2;
			this.tabIdentifiers.Text = "Identifikátory sloupců";
			// 
			// lisColumnIdentifiers
			// 
			this.lisColumnIdentifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lisColumnIdentifiers.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.lisColumnIdentifiers.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.lisColumnIdentifiers.Location = new System.Drawing.Point(16, 29);
			this.lisColumnIdentifiers.Name = "lisColumnIdentifiers";
			this.lisColumnIdentifiers.Rows.DefaultSize = 17;
			this.lisColumnIdentifiers.Size = new System.Drawing.Size(466, 270);
			this.lisColumnIdentifiers.TabIndex = 22;
			this.lisColumnIdentifiers.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisColumnIdentifiers_AfterEdit);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(13, 13);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(184, 13);
			this.label10.TabIndex = 10;
			this.label10.Text = "Seznam sloupců a jejich identifikátorů";
			// 
			// tabSubstitution
			// 
			this.tabSubstitution.BackColor = System.Drawing.SystemColors.Control;
			this.tabSubstitution.Controls.Add(this.panSubstitution);
			this.tabSubstitution.Controls.Add(this.cheEnabledSubstitution);
			this.tabSubstitution.Location = new System.Drawing.Point(4, 22);
			this.tabSubstitution.Name = "tabSubstitution";
			this.tabSubstitution.Padding = new System.Windows.Forms.Padding(3);
			this.tabSubstitution.Size = new System.Drawing.Size(497, 313);
			this.tabSubstitution.TabIndex = 4;
			this.tabSubstitution.Text = "Substituce";
			// 
			// panSubstitution
			// 
			this.panSubstitution.Controls.Add(this.label2);
			this.panSubstitution.Controls.Add(this.lisFlagList);
			this.panSubstitution.Controls.Add(this.butAddSubstitution);
			this.panSubstitution.Controls.Add(this.cheFlagEnabled);
			this.panSubstitution.Controls.Add(this.butRemoveSubstitution);
			this.panSubstitution.Controls.Add(this.butAddSubstitutionsByRegistrations);
			this.panSubstitution.Controls.Add(this.lisSubstitutionColl);
			this.panSubstitution.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panSubstitution.Location = new System.Drawing.Point(3, 3);
			this.panSubstitution.Name = "panSubstitution";
			this.panSubstitution.Size = new System.Drawing.Size(491, 287);
			this.panSubstitution.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(101, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Substituční pravidla";
			// 
			// lisFlagList
			// 
			this.lisFlagList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lisFlagList.DropDownWidth = 500;
			this.lisFlagList.Location = new System.Drawing.Point(31, 258);
			this.lisFlagList.MaxLength = 6;
			this.lisFlagList.Name = "lisFlagList";
			this.lisFlagList.Size = new System.Drawing.Size(449, 21);
			this.lisFlagList.TabIndex = 6;
			// 
			// butAddSubstitution
			// 
			this.butAddSubstitution.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAddSubstitution.Location = new System.Drawing.Point(346, 209);
			this.butAddSubstitution.Name = "butAddSubstitution";
			this.butAddSubstitution.Size = new System.Drawing.Size(64, 26);
			this.butAddSubstitution.TabIndex = 3;
			this.butAddSubstitution.Text = "&Přidat…";
			this.butAddSubstitution.Click += new System.EventHandler(this.butAddSubstitution_Click);
			// 
			// cheFlagEnabled
			// 
			this.cheFlagEnabled.AutoSize = true;
			this.cheFlagEnabled.Location = new System.Drawing.Point(13, 239);
			this.cheFlagEnabled.Name = "cheFlagEnabled";
			this.cheFlagEnabled.Size = new System.Drawing.Size(252, 17);
			this.cheFlagEnabled.TabIndex = 5;
			this.cheFlagEnabled.Text = "Automaticky doplňovat &flag při substituci hodnot";
			this.cheFlagEnabled.UseVisualStyleBackColor = true;
			// 
			// butRemoveSubstitution
			// 
			this.butRemoveSubstitution.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butRemoveSubstitution.Location = new System.Drawing.Point(416, 209);
			this.butRemoveSubstitution.Name = "butRemoveSubstitution";
			this.butRemoveSubstitution.Size = new System.Drawing.Size(64, 26);
			this.butRemoveSubstitution.TabIndex = 4;
			this.butRemoveSubstitution.Text = "&Odebrat";
			this.butRemoveSubstitution.Click += new System.EventHandler(this.butRemoveSubstitution_Click);
			// 
			// butAddSubstitutionsByRegistrations
			// 
			this.butAddSubstitutionsByRegistrations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAddSubstitutionsByRegistrations.Location = new System.Drawing.Point(203, 209);
			this.butAddSubstitutionsByRegistrations.Name = "butAddSubstitutionsByRegistrations";
			this.butAddSubstitutionsByRegistrations.Size = new System.Drawing.Size(137, 26);
			this.butAddSubstitutionsByRegistrations.TabIndex = 2;
			this.butAddSubstitutionsByRegistrations.Text = "Přidat podle registrací";
			this.butAddSubstitutionsByRegistrations.Click += new System.EventHandler(this.butAddSubstitutionsByRegistrations_Click);
			// 
			// lisSubstitutionColl
			// 
			this.lisSubstitutionColl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lisSubstitutionColl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.lisSubstitutionColl.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.lisSubstitutionColl.Cursor = System.Windows.Forms.Cursors.Default;
			this.lisSubstitutionColl.Location = new System.Drawing.Point(13, 28);
			this.lisSubstitutionColl.Name = "lisSubstitutionColl";
			this.lisSubstitutionColl.Rows.DefaultSize = 17;
			this.lisSubstitutionColl.Size = new System.Drawing.Size(467, 175);
			this.lisSubstitutionColl.TabIndex = 1;
			this.lisSubstitutionColl.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisSubstitutionColl_AfterEdit);
			// 
			// cheEnabledSubstitution
			// 
			this.cheEnabledSubstitution.AutoSize = true;
			this.cheEnabledSubstitution.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cheEnabledSubstitution.Location = new System.Drawing.Point(3, 290);
			this.cheEnabledSubstitution.Name = "cheEnabledSubstitution";
			this.cheEnabledSubstitution.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.cheEnabledSubstitution.Size = new System.Drawing.Size(491, 20);
			this.cheEnabledSubstitution.TabIndex = 1;
			this.cheEnabledSubstitution.Text = "&Zapnout substituce hodnot";
			this.cheEnabledSubstitution.UseVisualStyleBackColor = true;
			this.cheEnabledSubstitution.CheckedChanged += new System.EventHandler(this.cheEnabledSubstitution_CheckedChanged);
			// 
			// tabOther
			// 
			this.tabOther.BackColor = System.Drawing.SystemColors.Control;
			this.tabOther.Controls.Add(this.groupBox1);
			this.tabOther.Location = new System.Drawing.Point(4, 22);
			this.tabOther.Name = "tabOther";
			this.tabOther.Padding = new System.Windows.Forms.Padding(3);
			this.tabOther.Size = new System.Drawing.Size(497, 313);
			this.tabOther.TabIndex = 3;
			this.tabOther.Text = "Ostatní";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radFlagByStr);
			this.groupBox1.Controls.Add(this.radFlagByInt);
			this.groupBox1.Location = new System.Drawing.Point(16, 14);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(443, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Identifikace flagů";
			// 
			// radFlagByStr
			// 
			this.radFlagByStr.AutoSize = true;
			this.radFlagByStr.Location = new System.Drawing.Point(20, 47);
			this.radFlagByStr.Name = "radFlagByStr";
			this.radFlagByStr.Size = new System.Drawing.Size(256, 17);
			this.radFlagByStr.TabIndex = 1;
			this.radFlagByStr.TabStop = true;
			this.radFlagByStr.Text = "Podle znakového identifikátoru (ARL, MMU, LDI)";
			this.radFlagByStr.UseVisualStyleBackColor = true;
			this.radFlagByStr.CheckedChanged += new System.EventHandler(this.radFlagByStr_CheckedChanged);
			// 
			// radFlagByInt
			// 
			this.radFlagByInt.AutoSize = true;
			this.radFlagByInt.Location = new System.Drawing.Point(20, 24);
			this.radFlagByInt.Name = "radFlagByInt";
			this.radFlagByInt.Size = new System.Drawing.Size(240, 17);
			this.radFlagByInt.TabIndex = 0;
			this.radFlagByInt.TabStop = true;
			this.radFlagByInt.Text = "Podle číselného identifikátoru (771, 999, 666)";
			this.radFlagByInt.UseVisualStyleBackColor = true;
			this.radFlagByInt.CheckedChanged += new System.EventHandler(this.radFlagByInt_CheckedChanged);
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butClose.Location = new System.Drawing.Point(437, 354);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(72, 24);
			this.butClose.TabIndex = 0;
			this.butClose.Text = "&Zavřít";
			this.butClose.Click += new System.EventHandler(this.butClose_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// frmTranslateSetting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(521, 387);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTranslateSetting";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Nastavení převodů";
			this.Load += new System.EventHandler(this.frmTranslateSetting_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabDateTime.ResumeLayout(false);
			this.tabDateTime.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabValues.ResumeLayout(false);
			this.tabValues.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabIdentifiers.ResumeLayout(false);
			this.tabIdentifiers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisColumnIdentifiers)).EndInit();
			this.tabSubstitution.ResumeLayout(false);
			this.tabSubstitution.PerformLayout();
			this.panSubstitution.ResumeLayout(false);
			this.panSubstitution.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisSubstitutionColl)).EndInit();
			this.tabOther.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// SafeAdd puts the registration-based rules into the collection first.
		/// ShowValueSubstituteRuleColl then rebuilds the whole grid, so the new rules appear with
		/// their UserData links. The wait cursor is shown during both steps.
		/// </summary>
		private void butAddSubstitutionsByRegistrations_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			_ImportRules.ValueSubstituteRuleColl.SafeAdd(_Application.GetRegistrationColl());
			ShowValueSubstituteRuleColl();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// ShowEditedObject runs here rather than in the constructor, after the combo boxes it
		/// selects from have been filled.
		/// </summary>
		private void frmTranslateSetting_Load(object sender, EventArgs e)
		{
			ShowEditedObject();
		}

		/// <summary>
		/// Close ends the modal dialog. The button's Cancel DialogResult is what the caller
		/// receives, and no setting is undone.
		/// </summary>
		private void butClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Checking enables and focuses the year box. Unchecking disables it but leaves YearReplace
		/// as it was, so checking again restores the earlier year.
		/// </summary>
		private void cheDateReplaceYear_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsYearCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsYearCompletion)
			{
				texDateReplaceYear.Enabled = true;
				// Focus moves to the box so the year can be typed at once, and leaving it runs the
				// year validation.
				texDateReplaceYear.Focus();
			}
			else
				texDateReplaceYear.Enabled = false;
		}

		/// <summary>
		/// Same pattern as the year: the flag is stored first, then the month combo box is enabled
		/// and focused, or disabled. MonthReplace is left unchanged either way.
		/// </summary>
		private void cheDateReplaceMonth_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsMonthCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsMonthCompletion)
			{
				comDateReplaceMonth.Enabled = true;
				comDateReplaceMonth.Focus();
			}
			else
				comDateReplaceMonth.Enabled = false;
		}

		/// <summary>
		/// As for the month. Checking does not set a day; DayReplace changes only when the combo
		/// box selection changes.
		/// </summary>
		private void cheDateReplaceDay_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsDayCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsDayCompletion)
			{
				comDateReplaceDay.Enabled = true;
				comDateReplaceDay.Focus();
			}
			else
				comDateReplaceDay.Enabled = false;
		}

		/// <summary>
		/// As for the month. The hour, minute and second boxes sit in the overwrite group, not the
		/// completion group, but they follow the same enable and focus pattern.
		/// </summary>
		private void cheDateReplaceHour_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsHourCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsHourCompletion)
			{
				comDateReplaceHour.Enabled = true;
				comDateReplaceHour.Focus();
			}
			else
				comDateReplaceHour.Enabled = false;
		}

		/// <summary>
		/// As for the hour. MinuteReplace keeps its value while the box is unchecked.
		/// </summary>
		private void cheDateReplaceMinute_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsMinuteCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsMinuteCompletion)
			{
				comDateReplaceMinute.Enabled = true;
				comDateReplaceMinute.Focus();
			}
			else
				comDateReplaceMinute.Enabled = false;
		}

		/// <summary>
		/// As for the hour. SecondReplace keeps its value while the box is unchecked.
		/// </summary>
		private void cheDateReplaceSecond_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.IsSecondCompletion = ((CheckBox)sender).Checked;

			if (_ImportRules.DateTranslateRule.IsSecondCompletion)
			{
				comDateReplaceSecond.Enabled = true;
				comDateReplaceSecond.Focus();
			}
			else
				comDateReplaceSecond.Enabled = false;
		}

		private void texDateReplaceYear_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Trim makes " 87 " count the same as "87". MaxLength 4 limits typed input to four
			// characters.
			string strRok = ((TextBox)sender).Text.Trim();

			// An empty or "0" entry switches year completion off instead of failing. Unchecking
			// runs cheDateReplaceYear_CheckedChanged, which disables this box.
			if (strRok.Length == 0 || strRok == "0")
			{
				cheDateReplaceYear.Checked = false;
				return;
			}

			// The initial value is always replaced on success. It is never used on failure,
			// because the catch returns.
			int rok = DateTime.Today.Year;

			try
			{
				// Text that is not a whole number, such as "19a" or "1.5", makes Convert.ToInt32
				// throw, and the catch below marks the box and cancels.
				rok = Convert.ToInt32(strRok);
			}
			catch
			{
				errorProvider1.SetError(sender as Control, "Neplatná hodnota.");
				e.Cancel = true;
				return;
			}

			// Two-digit years are expanded: 1 to 50 become 2001 to 2050, and 51 to 99 become 1951
			// to 1999. For example "7" gives 2007 and "87" gives 1987. Four-digit input passes
			// unchanged.
			if (rok > 0 && rok <= 50)
				rok = rok + 2000;
			else if (rok > 50 && rok < 100)
				rok = rok + 1900;

			// Input such as "00" converts to 0 and is not expanded. It clears the box and switches
			// completion off, like an empty entry.
			if (rok == 0)
			{
				((TextBox)sender).Text = string.Empty;
				cheDateReplaceYear.Checked = false;
				return;
			}

			// Negative years and 100 to 1949 land here. Cancelling keeps focus in the box until a
			// valid year is entered, and YearReplace is written only after every check has passed.
			if (rok < 1950 || rok > 2100)
			{
				errorProvider1.SetError(sender as Control, "Platný rozsah: <1950;2100>");
				e.Cancel = true;
				return;
			}

			// The year is stored only here. The box is then rewritten with the expanded value, so
			// "87" is shown as "1987" after leaving the box.
			_ImportRules.DateTranslateRule.YearReplace = rok;
			((TextBox)sender).Text = rok.ToString();
		}

		/// <summary>
		/// Validated follows only a Validating that was not cancelled, so the error mark stays
		/// until the input is accepted.
		/// </summary>
		private void texDateReplaceYear_Validated(object sender, EventArgs e)
		{
			// Setting an empty message removes the icon that Validating set.
			errorProvider1.SetError(sender as Control, string.Empty);
		}

		/// <summary>
		/// The selected code is written when focus leaves the combo box, not when the selection
		/// changes.
		/// </summary>
		private void comErrorReplaceValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_ImportRules.ValueTranslateRuleColl.ErrorReplaceValue = comErrorReplaceValue.SelectedItem as CDataErrorCode;
		}

		private void comMissingReplaceValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// As with the error code, the missing-value code is stored only on Validating. The
			// as-cast stores null if nothing is selected.
			_ImportRules.ValueTranslateRuleColl.MissingReplaceValue = comMissingReplaceValue.SelectedItem as CDataErrorCode;
		}

		/// <summary>
		/// Stores the inverse of this radio: checking the numeric option sets IdentifyFlagByAbbrev
		/// to false.
		/// </summary>
		private void radFlagByInt_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.IdentifyFlagByAbbrev = !radFlagByInt.Checked;
		}

		/// <summary>
		/// Both flag radios write the same property. On a switch the two handlers agree, so their
		/// order does not matter.
		/// </summary>
		private void radFlagByStr_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.IdentifyFlagByAbbrev = radFlagByStr.Checked;
		}

		/// <summary>
		/// Shared by all five date radios. The radio being unchecked also raises CheckedChanged and
		/// is skipped, so only the newly checked radio's Tag is stored.
		/// </summary>
		private void radDateFormat(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked)
				_ImportRules.DateTranslateRule.DateFormat = (DateTranslateRule.DateFormatEnum)((Control)sender).Tag;
		}

		/// <summary>
		/// Reads Text rather than SelectedIndex, so the stored value is the number shown. Index 0
		/// means 1 for the month and day lists but 0 for hour, minute and second.
		/// </summary>
		private void comDateReplaceMonth_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.MonthReplace = Convert.ToInt32(comDateReplaceMonth.Text);
		}

		private void comDateReplaceDay_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.DayReplace = Convert.ToInt32(comDateReplaceDay.Text);
		}

		private void comDateReplaceHour_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.HourReplace = Convert.ToInt32(comDateReplaceHour.Text);
		}

		private void comDateReplaceMinute_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.MinuteReplace = Convert.ToInt32(comDateReplaceMinute.Text);
		}

		private void comDateReplaceSecond_SelectedIndexChanged(object sender, EventArgs e)
		{
			_ImportRules.DateTranslateRule.SecondReplace = Convert.ToInt32(comDateReplaceSecond.Text);
		}

		/// <summary>
		/// The add, edit and delete buttons, the double-click and the key handler all call the same
		/// Go methods, so every route behaves the same way.
		/// </summary>
		private void butAddValueRule_Click(object sender, EventArgs e)
		{
			GoAddValueRule();
		}

		private void butDeleteValueRule_Click(object sender, EventArgs e)
		{
			GoDeleteValueRule();
		}

		private void butEditValueRule_Click(object sender, EventArgs e)
		{
			GoEditValueRule();
		}

		/// <summary>
		/// Edit and delete both need a selection. ShowValueRuleColl sets the same two buttons after
		/// each refresh.
		/// </summary>
		private void lisValueRuleColl_SelectedIndexChanged(object sender, EventArgs e)
		{
			butDeleteValueRule.Enabled = lisValueRuleColl.SelectedItem != null;
			butEditValueRule.Enabled = lisValueRuleColl.SelectedItem != null;
		}

		private void radReplaceValue_CheckedChanged(object sender, EventArgs e)
		{
			comErrorReplaceValue.Enabled = radReplaceValue.Checked;
		}

		/// <summary>
		/// Raised for both radios on every switch, once by the one being unchecked. Only the
		/// checked one writes the behaviour, and the combo box state is read back from the rules
		/// either way.
		/// </summary>
		private void ErrorConvertBehavior_Changed(object sender, EventArgs e)
		{
			// Only the two error-behaviour radios are wired to this handler, and both carry an
			// enum Tag set in the parameterless constructor.
			var radioButton = sender as RadioButton;

			if (radioButton.Checked)
				_ImportRules.ValueTranslateRuleColl.ErrorConvertBehavior = (ValueTranslateRuleColl.ErrorConvertBehaviorEnum)radioButton.Tag;

			comErrorReplaceValue.Enabled = _ImportRules.ValueTranslateRuleColl.ErrorConvertBehavior == ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ReplaceValue;
		}

		private void lisValueRuleColl_DoubleClick(object sender, EventArgs e)
		{
			GoEditValueRule();
		}

		/// <summary>
		/// Keys pressed with a modifier are left alone, so only bare Return, Delete and Insert
		/// edit, remove and add.
		/// </summary>
		private void lisValueRuleColl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Alt || e.Shift || e.Control)
				return;

			// The three tests are separate, but a single KeyCode can match at most one of them.
			if (e.KeyCode == Keys.Return) GoEditValueRule();
			if (e.KeyCode == Keys.Delete) GoDeleteValueRule();
			if (e.KeyCode == Keys.Insert) GoAddValueRule();
		}

		/// <summary>
		/// Rows whose UserData is not a ColumnIdentifierItem are ignored, so only rows built in
		/// ShowColumnIdentifierColl write back.
		/// </summary>
		private void lisColumnIdentifiers_AfterEdit(object sender, RowColEventArgs e)
		{
			var row = lisColumnIdentifiers.Rows[e.Row];
			var columnIdentifierItem = row.UserData as ColumnIdentifierItem;

			if (columnIdentifierItem != null)
			{
				// The item's value is written back into the cell so the grid shows exactly what
				// the item holds after the assignment. An empty cell becomes an empty string.
				columnIdentifierItem.ColumnName = Convert.ToString(lisColumnIdentifiers[e.Row, "columnName"]);
				lisColumnIdentifiers[e.Row, "columnName"] = columnIdentifierItem.ColumnName;
			}
		}

		/// <summary>
		/// This handler is detached while ShowEditedObject sets the box, so the initial value
		/// neither writes Enabled nor toggles the panel. The constructor has already set the panel.
		/// </summary>
		private void cheEnabledSubstitution_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.ValueSubstituteRuleColl.Enabled = cheEnabledSubstitution.Checked;
			// Changing Enabled runs the EnabledChanged handler set up in the constructor, which
			// greys or restores the grid.
			panSubstitution.Enabled = _ImportRules.ValueSubstituteRuleColl.Enabled;
		}

		private void butAddSubstitution_Click(object sender, EventArgs e)
		{
			// The rule enters the collection first. The new row is linked to it through UserData
			// and becomes the current row.
			var valueSubstituteRule = _ImportRules.ValueSubstituteRuleColl.Add();

			// AddItem takes the cell values in column order: component, method, lower limit, lower
			// substitution, upper limit and upper substitution. This order must match the columns
			// built in ShowValueSubstituteRuleColl.
			var row = lisSubstitutionColl.AddItem(
				valueSubstituteRule.ComponentAbbrev,
				valueSubstituteRule.MeasMethodAbbrev,
				valueSubstituteRule.LowerLimit,
				valueSubstituteRule.LowerLimitSubstitution,
				valueSubstituteRule.UpperLimit,
				valueSubstituteRule.UpperLimitSubstitution);

			row.UserData = valueSubstituteRule;
			lisSubstitutionColl.Row = row.SafeIndex;
		}

		private void butRemoveSubstitution_Click(object sender, EventArgs e)
		{
			// When the current row carries no ValueSubstituteRule, neither the collection nor the
			// grid is changed.
			var valueSubstituteRule = lisSubstitutionColl.GetCurrentUserDataSafe() as ValueSubstituteRule;

			if (valueSubstituteRule != null)
			{
				// Removes the rule from the collection, then the current grid row, which is the
				// row the rule was read from.
				_ImportRules.ValueSubstituteRuleColl.Remove(valueSubstituteRule);
				lisSubstitutionColl.Rows.Remove(lisSubstitutionColl.Row);
			}
		}

		/// <summary>
		/// Ignoring disables the replacement-code combo box. The code chosen there stays stored in
		/// MissingReplaceValue.
		/// </summary>
		private void radMissingValueIgnored_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.ValueTranslateRuleColl.MissingValueBehavior = ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue;
			comMissingReplaceValue.Enabled = false;
		}

		/// <summary>
		/// Replacing enables the combo box. The code itself is written by
		/// comMissingReplaceValue_Validating when focus leaves the box.
		/// </summary>
		private void radMissingValueReplaced_CheckedChanged(object sender, EventArgs e)
		{
			_ImportRules.ValueTranslateRuleColl.MissingValueBehavior = ValueTranslateRuleColl.MissingValueBehaviorEnum.ReplaceValue;
			comMissingReplaceValue.Enabled = true;
		}

		/// <summary>
		/// Only the property behind the edited column is written, chosen by the column's Name. A
		/// name not handled in the switch changes nothing.
		/// </summary>
		private void lisSubstitutionColl_AfterEdit(object sender, RowColEventArgs e)
		{
			var row = lisSubstitutionColl.Rows[e.Row];
			var valueSubstituteRule = row.UserData as ValueSubstituteRule;

			if (valueSubstituteRule != null)
			{
				// These names must match the ones given in ShowValueSubstituteRuleColl. Renaming a
				// column there without changing this switch would stop edits from reaching the
				// rule.
				switch (lisSubstitutionColl.Cols[e.Col].Name)
				{
					case "component":
						valueSubstituteRule.ComponentAbbrev = Convert.ToString(row["component"]);
						break;
					case "method":
						valueSubstituteRule.MeasMethodAbbrev = Convert.ToString(row["method"]);
						break;
					case "lowlimit":
						valueSubstituteRule.LowerLimit = Convert.ToDouble(row["lowlimit"]);
						break;
					case "lowlimitsubstitution":
						valueSubstituteRule.LowerLimitSubstitution = Convert.ToDouble(row["lowlimitsubstitution"]);
						break;
					case "uplimit":
						valueSubstituteRule.UpperLimit = Convert.ToDouble(row["uplimit"]);
						break;
					case "uplimitsubstitution":
						valueSubstituteRule.UpperLimitSubstitution = Convert.ToDouble(row["uplimitsubstitution"]);
						break;
				}
			}
		}

		/// <summary>
		/// Runs once from the constructor. It adds every flag and records the index of the one
		/// whose Id matches the stored flag. If several flags share that Id, the last match is
		/// selected.
		/// </summary>
		private void ShowDataFlagColl(CDataFlagColl dataFlagColl)
		{
			int flagIndex = -1;

			foreach (CDataFlag item in dataFlagColl)
			{
				// Items.Add returns the new item's position. Because the list starts empty, that
				// position equals the flag's order in dataFlagColl.
				var index = lisFlagList.Items.Add(item);

				if (_ImportRules.ValueSubstituteRuleColl.Flag != null &&
					_ImportRules.ValueSubstituteRuleColl.Flag.Id == item.Id)
					flagIndex = index;
			}

			// SelectedIndex stays -1 when no stored flag matches by Id. The two handlers are
			// attached only after the initial values are set, so filling the list does not write
			// back into the rules.
			lisFlagList.SelectedIndex = flagIndex;
			cheFlagEnabled.Checked = _ImportRules.ValueSubstituteRuleColl.SetFlagEnabled;
			lisFlagList.Enabled = cheFlagEnabled.Checked;

			cheFlagEnabled.CheckedChanged += (sender, args) => SetFlag();
			lisFlagList.SelectedIndexChanged += (sender, args) => SetFlag();
		}

		/// <summary>
		/// Runs on a change of either control and always writes the enabled state and the selected
		/// flag together. No selection stores null. The flag list is enabled while the box is ticked.
		/// </summary>
		private void SetFlag()
		{
			_ImportRules.ValueSubstituteRuleColl.SetFlagEnabled = cheFlagEnabled.Checked;
			_ImportRules.ValueSubstituteRuleColl.Flag = lisFlagList.SelectedItem as CDataFlag;
			lisFlagList.Enabled = cheFlagEnabled.Checked;
		}

		private void ShowValueSubstituteRuleColl()
		{
			// Both choice lists come from the application's registrations, so the column import,
			// which passes no column names, offers them too.
			string componentColl = string.Empty;

			if (_Application != null)
			{
				_ColumnNames?.Sort();
				// Same format as the column list: a leading "|" and then "|" plus each upper-case
				// abbreviation, so "so2" then "no" give "||SO2|NO".
				componentColl = "|";

				foreach (string item in _Application.GetComponentAbbrevColl().Values)
				{
					componentColl += "|" + item.ToUpper();
				}
			}

			string methodColl = string.Empty;

			if (_Application != null)
			{
				_ColumnNames?.Sort();
				methodColl = "|";

				foreach (string item in _Application.GetMeasMethodAbbrevColl().Values)
				{
					methodColl += "|" + item.ToUpper();
				}
			}

			// Rows and columns are reset between BeginInit and EndInit, so the grid layout is
			// rebuilt before any rule row is added.
			lisSubstitutionColl.BeginInit();
			// Resetting to zero columns and a single header row drops any earlier rows. Calling
			// this again after registrations are added therefore rebuilds the grid from the rule
			// collection.
			lisSubstitutionColl.Cols.Count = 0;
			lisSubstitutionColl.Cols.Fixed = 0;
			lisSubstitutionColl.Rows.Count = 1;
			lisSubstitutionColl.Rows.Fixed = 1;
			lisSubstitutionColl.AllowSorting = AllowSortingEnum.SingleColumn;
			lisSubstitutionColl.AllowDragging = AllowDraggingEnum.None;
			// Enter moves across the row, and Tab moves across and then out of the grid, so a
			// rule's six cells can be filled left to right.
			lisSubstitutionColl.KeyActionEnter = KeyActionEnum.MoveAcross;
			lisSubstitutionColl.KeyActionTab = KeyActionEnum.MoveAcrossOut;
			lisSubstitutionColl.SelectionMode = SelectionModeEnum.Row;
			// Unlike the identifier grid, drop-down buttons are shown at all times, so the
			// component and method pickers are visible without entering edit mode.
			lisSubstitutionColl.ShowButtons = ShowButtonsEnum.Always;
			lisSubstitutionColl.ExtendLastCol = true;
			lisSubstitutionColl.AllowEditing = true;
			lisSubstitutionColl.AutoSearch = AutoSearchEnum.None;
			lisSubstitutionColl.Styles.EmptyArea.BackColor = SystemColors.Window;

			//sloupce
			var colComponent = lisSubstitutionColl.Cols.Add();
			colComponent.Name = "component";
			colComponent.Caption = "Veličina";
			colComponent.DataType = typeof(string);
			colComponent.Width = 65;
			// A ComboList that starts with "|" gives an editable drop-down in C1FlexGrid, so
			// abbreviations not in the registrations can still be typed.
			colComponent.ComboList = componentColl;

			var colMethod = lisSubstitutionColl.Cols.Add();
			colMethod.Name = "method";
			colMethod.Caption = "Metoda";
			colMethod.DataType = typeof(string);
			colMethod.Width = 100;
			colMethod.ComboList = methodColl;

			var colLowLimit = lisSubstitutionColl.Cols.Add();
			colLowLimit.Name = "lowlimit";
			colLowLimit.Caption = "Dolní limit";
			colLowLimit.DataType = typeof(double);
			colLowLimit.Width = 65;
			colLowLimit.Format = "#,0.000";

			var colLowLimitSubst = lisSubstitutionColl.Cols.Add();
			colLowLimitSubst.Name = "lowlimitsubstitution";
			colLowLimitSubst.Caption = "Dolní substituce";
			colLowLimitSubst.DataType = typeof(double);
			colLowLimitSubst.Width = 65;
			colLowLimitSubst.Format = "#,0.000";

			var colUpLimit = lisSubstitutionColl.Cols.Add();
			colUpLimit.Name = "uplimit";
			colUpLimit.Caption = "Horní limit";
			colUpLimit.DataType = typeof(double);
			colUpLimit.Width = 65;
			colUpLimit.Format = "#,0.000";

			var colUpLimitSubst = lisSubstitutionColl.Cols.Add();
			colUpLimitSubst.Name = "uplimitsubstitution";
			colUpLimitSubst.Caption = "Horní substituce";
			colUpLimitSubst.DataType = typeof(double);
			colUpLimitSubst.Width = 65;
			colUpLimitSubst.Format = "#,0.000";

			// Rules are added after EndInit, in collection order. Sorting the grid later reorders
			// only the rows, not the collection.
			lisSubstitutionColl.EndInit();

			foreach (ValueSubstituteRule valueSubstituteRule in _ImportRules.ValueSubstituteRuleColl)
			{
				var row = lisSubstitutionColl.AddItem(
					valueSubstituteRule.ComponentAbbrev,
					valueSubstituteRule.MeasMethodAbbrev,
					valueSubstituteRule.LowerLimit,
					valueSubstituteRule.LowerLimitSubstitution,
					valueSubstituteRule.UpperLimit,
					valueSubstituteRule.UpperLimitSubstitution);

				// Each row carries its rule in UserData. Edit and remove find the rule through it,
				// and the link holds when the user sorts the grid.
				row.UserData = valueSubstituteRule;
			}
		}

		/// <summary>
		/// Model values are pushed into the controls with the write-back handlers detached. That
		/// way setting Checked or Text here does not write into the rules, move focus or switch
		/// completion off. The error-behaviour and missing-value radios stay attached, and
		/// re-asserting the stored value through them is what sets the enabled state of their combo
		/// boxes.
		/// </summary>
		private void ShowEditedObject()
		{
			#region Detach Events

			cheDateReplaceYear.CheckedChanged -= cheDateReplaceYear_CheckedChanged;
			comDateReplaceMonth.SelectedIndexChanged -= comDateReplaceMonth_SelectedIndexChanged;
			cheDateReplaceMonth.CheckedChanged -= cheDateReplaceMonth_CheckedChanged;
			comDateReplaceDay.SelectedIndexChanged -= comDateReplaceDay_SelectedIndexChanged;
			cheDateReplaceDay.CheckedChanged -= cheDateReplaceDay_CheckedChanged;
			comDateReplaceHour.SelectedIndexChanged -= comDateReplaceHour_SelectedIndexChanged;
			cheDateReplaceHour.CheckedChanged -= cheDateReplaceHour_CheckedChanged;
			comDateReplaceMinute.SelectedIndexChanged -= comDateReplaceMinute_SelectedIndexChanged;
			cheDateReplaceMinute.CheckedChanged -= cheDateReplaceMinute_CheckedChanged;
			comDateReplaceSecond.SelectedIndexChanged -= comDateReplaceSecond_SelectedIndexChanged;
			cheDateReplaceSecond.CheckedChanged -= cheDateReplaceSecond_CheckedChanged;

			cheEnabledSubstitution.CheckedChanged -= cheEnabledSubstitution_CheckedChanged;

			radDateRDM.CheckedChanged -= radDateFormat;
			radDateRMD.CheckedChanged -= radDateFormat;
			radDateMDR.CheckedChanged -= radDateFormat;
			redDateSeparate.CheckedChanged -= radDateFormat;
			radDateDMR.CheckedChanged -= radDateFormat;

			radFlagByStr.CheckedChanged -= radFlagByStr_CheckedChanged;
			radFlagByInt.CheckedChanged -= radFlagByInt_CheckedChanged;

			#endregion

			// default(...) is the enum's zero value. When the separate-columns option is disabled
			// and the format still holds that value, DMR is stored so that an enabled radio button
			// ends up checked.
			if (!redDateSeparate.Enabled && _ImportRules.DateTranslateRule.DateFormat == default(DateTranslateRule.DateFormatEnum))
				_ImportRules.DateTranslateRule.DateFormat = DateTranslateRule.DateFormatEnum.DMR;

			// A DateFormat value outside these five cases leaves every date radio unchecked.
			switch (_ImportRules.DateTranslateRule.DateFormat)
			{
				case DateTranslateRule.DateFormatEnum.Separate: redDateSeparate.Checked = true; break;
				case DateTranslateRule.DateFormatEnum.DMR: radDateDMR.Checked = true; break;
				case DateTranslateRule.DateFormatEnum.MDR:radDateMDR.Checked = true;break;
				case DateTranslateRule.DateFormatEnum.RDM: radDateRDM.Checked = true; break;
				case DateTranslateRule.DateFormatEnum.RMD: radDateRMD.Checked = true; break;
			}

			// The year text shows YearReplace even when completion is off. The box is only
			// disabled, so checking the completion box later shows the stored year.
			cheDateReplaceYear.Checked = _ImportRules.DateTranslateRule.IsYearCompletion;
			texDateReplaceYear.Text = _ImportRules.DateTranslateRule.YearReplace.ToString();
			texDateReplaceYear.Enabled = _ImportRules.DateTranslateRule.IsYearCompletion;

			cheDateReplaceMonth.Checked = _ImportRules.DateTranslateRule.IsMonthCompletion;
			// Because the items are unpadded numbers, setting Text selects the matching item. A
			// stored value outside the list's range, such as month 0, matches no item.
			comDateReplaceMonth.Text = _ImportRules.DateTranslateRule.MonthReplace.ToString();
			comDateReplaceMonth.Enabled = _ImportRules.DateTranslateRule.IsMonthCompletion;

			cheDateReplaceDay.Checked = _ImportRules.DateTranslateRule.IsDayCompletion;
			comDateReplaceDay.Text = _ImportRules.DateTranslateRule.DayReplace.ToString();
			comDateReplaceDay.Enabled = _ImportRules.DateTranslateRule.IsDayCompletion;

			cheDateReplaceHour.Checked = _ImportRules.DateTranslateRule.IsHourCompletion;
			comDateReplaceHour.Text = _ImportRules.DateTranslateRule.HourReplace.ToString();
			comDateReplaceHour.Enabled = _ImportRules.DateTranslateRule.IsHourCompletion;

			cheDateReplaceMinute.Checked = _ImportRules.DateTranslateRule.IsMinuteCompletion;
			comDateReplaceMinute.Text = _ImportRules.DateTranslateRule.MinuteReplace.ToString();
			comDateReplaceMinute.Enabled = _ImportRules.DateTranslateRule.IsMinuteCompletion;

			cheDateReplaceSecond.Checked = _ImportRules.DateTranslateRule.IsSecondCompletion;
			comDateReplaceSecond.Text = _ImportRules.DateTranslateRule.SecondReplace.ToString();
			comDateReplaceSecond.Enabled = _ImportRules.DateTranslateRule.IsSecondCompletion;

			// Both flag radios are set explicitly, and their handlers are detached, so
			// IdentifyFlagByAbbrev is not written back here.
			radFlagByStr.Checked = _ImportRules.IdentifyFlagByAbbrev;
			radFlagByInt.Checked = !_ImportRules.IdentifyFlagByAbbrev;

			cheEnabledSubstitution.Checked = _ImportRules.ValueSubstituteRuleColl.Enabled;

			if (_ImportRules.ValueTranslateRuleColl.ErrorConvertBehavior == ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError)
				radThrowError.Checked = true;
			else
				radReplaceValue.Checked = true;

			// When no code is stored, the first sorted code is selected and written at once. The
			// rules then hold a code even if the user never visits the combo box.
			if (_ImportRules.ValueTranslateRuleColl.ErrorReplaceValue == null)
			{
				comErrorReplaceValue.SelectedIndex = 0;
				_ImportRules.ValueTranslateRuleColl.ErrorReplaceValue = comErrorReplaceValue.SelectedItem as CDataErrorCode;
			}
			else
			{
				comErrorReplaceValue.SelectedItem = _ImportRules.ValueTranslateRuleColl.ErrorReplaceValue;
			}

			if (_ImportRules.ValueTranslateRuleColl.MissingValueBehavior == ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue)
				radMissingValueIgnored.Checked = true;
			else
				radMissingValueReplaced.Checked = true;

			// Same fallback as for the error code: index 0 is selected and stored when no
			// missing-value code is set.
			if (_ImportRules.ValueTranslateRuleColl.MissingReplaceValue == null)
			{
				comMissingReplaceValue.SelectedIndex = 0;
				_ImportRules.ValueTranslateRuleColl.MissingReplaceValue = comMissingReplaceValue.SelectedItem as CDataErrorCode;
			}
			else
			{
				comMissingReplaceValue.SelectedItem = _ImportRules.ValueTranslateRuleColl.MissingReplaceValue;
			}

			// The value-rule list starts empty here, so the larger-count branch in
			// ShowValueRuleColl selects the last rule.
			ShowValueRuleColl(lisValueRuleColl);

			ShowValueSubstituteRuleColl();

			#region Attach Events

			// The reattach order differs from the detach order. That has no effect, because no
			// event is raised in between.
			comDateReplaceDay.SelectedIndexChanged += comDateReplaceDay_SelectedIndexChanged;
			cheDateReplaceDay.CheckedChanged += cheDateReplaceDay_CheckedChanged;
			comDateReplaceHour.SelectedIndexChanged += comDateReplaceHour_SelectedIndexChanged;
			cheDateReplaceHour.CheckedChanged += cheDateReplaceHour_CheckedChanged;
			comDateReplaceMinute.SelectedIndexChanged += comDateReplaceMinute_SelectedIndexChanged;
			cheDateReplaceMinute.CheckedChanged += cheDateReplaceMinute_CheckedChanged;
			comDateReplaceSecond.SelectedIndexChanged += comDateReplaceSecond_SelectedIndexChanged;
			cheDateReplaceSecond.CheckedChanged += cheDateReplaceSecond_CheckedChanged;
			comDateReplaceMonth.SelectedIndexChanged += comDateReplaceMonth_SelectedIndexChanged;
			cheDateReplaceMonth.CheckedChanged += cheDateReplaceMonth_CheckedChanged;
			cheDateReplaceYear.CheckedChanged += cheDateReplaceYear_CheckedChanged;

			radDateRDM.CheckedChanged += radDateFormat;
			radDateRMD.CheckedChanged += radDateFormat;
			radDateMDR.CheckedChanged += radDateFormat;
			redDateSeparate.CheckedChanged += radDateFormat;
			radDateDMR.CheckedChanged += radDateFormat;

			radFlagByStr.CheckedChanged += radFlagByStr_CheckedChanged;
			radFlagByInt.CheckedChanged += radFlagByInt_CheckedChanged;

			cheEnabledSubstitution.CheckedChanged += cheEnabledSubstitution_CheckedChanged;

			#endregion
		}

		private void GoAddValueRule()
		{
			// The new item is passed to frmValueRuleEdit, and only the OK result below adds it to
			// the collection.
			var valueTranslateRuleItem = new ValueTranslateRuleItem();
			var frmVrule = new frmValueRuleEdit(valueTranslateRuleItem, _DataErrorCodeColl);

			// The new item joins the rule collection only when the edit dialog returns OK;
			// otherwise it is discarded.
			if (frmVrule.ShowDialog(this) == DialogResult.OK)
			{
				_ImportRules.ValueTranslateRuleColl.Add(valueTranslateRuleItem);
				ShowValueRuleColl(lisValueRuleColl);
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed
			// explicitly whatever the result.
			frmVrule.Dispose();
		}

		private void GoDeleteValueRule()
		{
			// Without a selection nothing happens, so pressing Delete on an empty list does
			// nothing.
			var valueTranslateRuleItem = lisValueRuleColl.SelectedItem as ValueTranslateRuleItem;

			if (valueTranslateRuleItem != null)
			{
				// After the removal the refresh sees a smaller count and moves the selection to
				// the previous item, or keeps the first.
				_ImportRules.ValueTranslateRuleColl.Remove(valueTranslateRuleItem);
				ShowValueRuleColl(lisValueRuleColl);
			}
		}

		private void GoEditValueRule()
		{
			var valueTranslateRuleItem = lisValueRuleColl.SelectedItem as ValueTranslateRuleItem;

			if (valueTranslateRuleItem != null)
			{
				var frmVrule = new frmValueRuleEdit(valueTranslateRuleItem, _DataErrorCodeColl);

				// The list is refreshed only on OK. The count is unchanged, so the edited rule
				// stays selected and its new text is shown.
				if (frmVrule.ShowDialog(this) == DialogResult.OK)
				{
					ShowValueRuleColl(lisValueRuleColl);
				}
				frmVrule.Dispose();
			}
		}

		/// <summary>
		/// Convenience overload that passes the rules' value-rule collection as the second
		/// argument.
		/// </summary>
		private void ShowValueRuleColl(ListBox listBox)
		{
			ShowValueRuleColl(listBox, _ImportRules.ValueTranslateRuleColl);
		}

		/// <summary>
		/// Selection after a refresh works as follows. The same count keeps the index (edit), a
		/// larger count selects the last item (add), and a smaller count selects the previous item
		/// or stays on the first (delete). For example, deleting index 3 of 5 leaves 4 items with
		/// index 2 selected, while deleting index 0 keeps index 0.
		/// </summary>
		private void ShowValueRuleColl(ListBox listBox, System.Collections.IEnumerable enumerableColl)
		{
			int curItemsCount = listBox.Items.Count;
			int currIndex = listBox.SelectedIndex;

			listBox.Items.Clear();

			// Each item is added as the rule object itself, so SelectedItem returns the
			// ValueTranslateRuleItem that the Go methods cast to.
			foreach (ValueTranslateRuleItem item in _ImportRules.ValueTranslateRuleColl)
			{
				listBox.Items.Add(item);
			}

			int newItemsCount = listBox.Items.Count;

			if (newItemsCount > 0)
			{
				if (newItemsCount == curItemsCount)
				{
					listBox.SelectedIndex = currIndex;
				}
				else if (newItemsCount > curItemsCount)
				{
					listBox.SelectedIndex = newItemsCount - 1;
				}
				else if (newItemsCount < curItemsCount && currIndex == 0)
				{
					listBox.SelectedIndex = 0;
				}
				else if (newItemsCount < curItemsCount && currIndex > 0)
				{
					listBox.SelectedIndex = currIndex - 1;
				}
			}

			// With an empty list, or an unchanged count when nothing was selected, SelectedIndex
			// is -1 and both buttons are disabled.
			butDeleteValueRule.Enabled = listBox.SelectedIndex >= 0;
			butEditValueRule.Enabled = listBox.SelectedIndex >= 0;
		}

		/// <summary>
		/// Only the identifier grid is built here, from the constructor. The other tabs are filled
		/// by ShowEditedObject on Load.
		/// </summary>
		private void ShowImportRules()
		{
			ShowColumnIdentifierColl();
		}

		private void ShowColumnIdentifierColl()
		{
			string columnColl = string.Empty;

			if (_ColumnNames != null)
			{
				// List.Sort reorders the caller's list in place, so the caller sees the column
				// names sorted once this dialog is built.
				_ColumnNames.Sort();
				// The combo list starts with a pipe and each name adds "|" plus the name in upper
				// case, so names "b" and "a" give "||A|B". With no column names the list stays
				// empty and the cell offers no choices.
				columnColl = "|";

				foreach (var item in _ColumnNames)
				{
					columnColl += "|" + item.ToUpper();
				}
			}

			lisColumnIdentifiers.BeginInit();

			// One fixed, read-only column holds the description. The only editable column is the
			// column-name picker added below, which ExtendLastCol stretches to fill the width.
			lisColumnIdentifiers.Cols.Count = 1;
			lisColumnIdentifiers.Cols.Fixed = 1;
			lisColumnIdentifiers.Rows.Count = 1;
			lisColumnIdentifiers.Rows.Fixed = 1;
			lisColumnIdentifiers.AllowSorting = AllowSortingEnum.SingleColumn;
			lisColumnIdentifiers.AllowDragging = AllowDraggingEnum.None;
			// Enter moves down to the next row, so column names can be assigned one identifier
			// after another.
			lisColumnIdentifiers.KeyActionEnter = KeyActionEnum.MoveDown;
			lisColumnIdentifiers.SelectionMode = SelectionModeEnum.Row;
			// Drop-down buttons appear only while a cell is being edited, unlike the substitution
			// grid, which shows them at all times.
			lisColumnIdentifiers.ShowButtons = ShowButtonsEnum.WhenEditing;
			lisColumnIdentifiers.ExtendLastCol = true;
			lisColumnIdentifiers.AllowEditing = true;
			lisColumnIdentifiers.AutoSearch = AutoSearchEnum.None;
			lisColumnIdentifiers.Styles.EmptyArea.BackColor = SystemColors.Window;

			//sloupce
			var colDescription = lisColumnIdentifiers.Cols[0];
			colDescription.Name = "description";
			colDescription.Caption = "Popis";
			colDescription.DataType = typeof(string);
			colDescription.Width = 250;
			// The description column cannot be edited, so AfterEdit is only ever raised for the
			// column-name cell.
			colDescription.AllowEditing = false;

			var colColumnName = lisColumnIdentifiers.Cols.Add();
			colColumnName.Name = "columnName";
			colColumnName.Caption = "Sloupec";
			colColumnName.DataType = typeof(string);
			colColumnName.Width = 20;
			colColumnName.ComboList = columnColl;

			lisColumnIdentifiers.EndInit();

			// Rows follow the collection's order. Sorting by a column later changes only the grid,
			// not ColumnIdentifierColl.
			foreach (ColumnIdentifierItem columnIdentifierItem in _ImportRules.ColumnIdentifierColl)
			{
				var row = lisColumnIdentifiers.AddItem(
					columnIdentifierItem.Description,
					columnIdentifierItem.ColumnName);

				// This link lets lisColumnIdentifiers_AfterEdit find the item to update after the
				// rows have been sorted.
				row.UserData = columnIdentifierItem;
				// Column 0 is the fixed column. Giving its cells the Normal style makes the
				// descriptions look like ordinary cells rather than header cells.
				lisColumnIdentifiers.SetCellStyle(row.Index, 0, lisColumnIdentifiers.Styles.Normal);
			}
		}
	}
}
