/*
 * The form collects the settings for generating a run of timestamps, together with a preset value,
 * a value type and flags. The constructor fills the combo boxes from the application's collections
 * and enables or disables radio buttons, depending on whether a last stamp exists and whether the
 * series is random. The checked-changed handlers only switch which picker or count box can be
 * edited. The chosen modes and values are copied into private fields by SetState in the Closed
 * handler, so the caller reads Value, ValueType, Flags and GetTimeStampArray after the dialog has
 * closed. SetMemento pushes earlier fields back into the controls, and GetMemento packs the
 * current fields for reuse; flags are not part of the memento.
 */
namespace ManualDataImporter
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that collects the settings for a run of timestamps plus a preset value, value type
    /// and flags. It keeps them in fields exchanged through a memento.
    /// </summary>
    internal class frmAddTimestamps : System.Windows.Forms.Form
    {
        #pragma warning disable 649
        /// <summary>
        /// Set only by the three-argument constructor and read only by butGetFlags_Click to reach
        /// the flag collection; after the parameterless constructor it stays null.
        /// </summary>
        private CApplication _Application;
        #pragma warning restore 649
		/// <summary>
		/// Supplies the sampling interval, the series type, the IsFlag switch and, in SetMemento,
		/// the path to the error code collection.
		/// </summary>
		private CRegistration m_Registration;
        /// <summary>
        /// These mode fields are synced from the radios only in SetState and from a memento in
        /// SetMemento. The designer's checked radios are set independently.
        /// </summary>
        private BeginTimeSettingsEnum m_BeginTimeSettings = BeginTimeSettingsEnum.ByLastMonthEnum;
        private EndTimeSettingsEnum m_EndTimeSettings = EndTimeSettingsEnum.ByLastMonthEnum;
		/// <summary>
		/// Value type that comValue_SelectedIndexChanged selects whenever an error code is picked.
		/// </summary>
		private CValueType m_ErrorValueType;
        /// <summary>
        /// Holds either the number typed into comValue or the Id of the chosen error code, as
        /// decided in SetState.
        /// </summary>
        private double m_Value = 0;
        private CValueType m_ValueType = null;
		private System.DateTime m_DatBegin = DateTime.Today;
        private System.DateTime m_DatEnd = DateTime.Today;
        /// <summary>
        /// Null means the series has no stored stamp; the constructor then disables the
        /// last-timestamp radio.
        /// </summary>
        private DateTime? m_LastDatetime;
		/// <summary>
		/// Stays 0 until SetState or a memento sets it. GenerateTimestamp passes this count minus
		/// one to AddToDate.
		/// </summary>
		private int m_ValueCount = 0;
        /// <summary>
        /// Captured from texFlags in SetState and exposed through Flags; GetMemento and SetMemento
        /// do not carry it.
        /// </summary>
        private string _Flags = string.Empty;
		#region Controls Variables

		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comValueTypeColl;
		private System.Windows.Forms.RadioButton radBeginByLastTimestamp;
		private System.Windows.Forms.RadioButton radBeginBySetting;
		private System.Windows.Forms.DateTimePicker datBegin;
		private System.Windows.Forms.DateTimePicker datEnd;
		private System.Windows.Forms.RadioButton radEndBySetting;
		private System.Windows.Forms.RadioButton radEndByToday;
		private System.Windows.Forms.RadioButton radEndByValueCount;
		private System.Windows.Forms.NumericUpDown texValueCount;
		private System.Windows.Forms.RadioButton radBeginByLastMonth;
		private System.Windows.Forms.RadioButton radEndByLastMonth;
		private System.Windows.Forms.Button butLastMonth;
		private System.Windows.Forms.ComboBox comValue;
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labFlags;
        private System.Windows.Forms.TextBox texFlags;
        private System.Windows.Forms.Button butGetFlags;
        private Container components = null;

		#endregion // Controls Variables

        #region Constructor/Destructor

        /// <summary>
        /// Builds the controls only. The fields that depend on the application and the registration
        /// are filled by the three-argument constructor, which chains to this one.
        /// </summary>
        public frmAddTimestamps()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose frees the designer container; the base class is disposed on
			// both paths.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion // Constructor/Destructor


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddTimestamps));
			this.butCancel = new System.Windows.Forms.Button();
			this.butOk = new System.Windows.Forms.Button();
			this.radBeginByLastTimestamp = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.butGetFlags = new System.Windows.Forms.Button();
			this.texFlags = new System.Windows.Forms.TextBox();
			this.labFlags = new System.Windows.Forms.Label();
			this.comValue = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comValueTypeColl = new System.Windows.Forms.ComboBox();
			this.radBeginBySetting = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radBeginByLastMonth = new System.Windows.Forms.RadioButton();
			this.datBegin = new System.Windows.Forms.DateTimePicker();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radEndByLastMonth = new System.Windows.Forms.RadioButton();
			this.texValueCount = new System.Windows.Forms.NumericUpDown();
			this.radEndByValueCount = new System.Windows.Forms.RadioButton();
			this.radEndByToday = new System.Windows.Forms.RadioButton();
			this.datEnd = new System.Windows.Forms.DateTimePicker();
			this.radEndBySetting = new System.Windows.Forms.RadioButton();
			this.butLastMonth = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.texValueCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// butCancel
			// 
			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(487, 372);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(72, 24);
			this.butCancel.TabIndex = 5;
			this.butCancel.Text = "&Storno";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOk
			// 
			this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOk.Location = new System.Drawing.Point(407, 372);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(72, 24);
			this.butOk.TabIndex = 4;
			this.butOk.Text = "&OK";
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// radBeginByLastTimestamp
			// 
			this.radBeginByLastTimestamp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radBeginByLastTimestamp.Checked = true;
			this.radBeginByLastTimestamp.Location = new System.Drawing.Point(16, 24);
			this.radBeginByLastTimestamp.Name = "radBeginByLastTimestamp";
			this.radBeginByLastTimestamp.Size = new System.Drawing.Size(346, 16);
			this.radBeginByLastTimestamp.TabIndex = 0;
			this.radBeginByLastTimestamp.TabStop = true;
			this.radBeginByLastTimestamp.Text = "Podle posledního časového &razítka";
			this.radBeginByLastTimestamp.CheckedChanged += new System.EventHandler(this.radBeginByLastTimestamp_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.butGetFlags);
			this.groupBox1.Controls.Add(this.texFlags);
			this.groupBox1.Controls.Add(this.labFlags);
			this.groupBox1.Controls.Add(this.comValue);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.comValueTypeColl);
			this.groupBox1.Location = new System.Drawing.Point(192, 256);
			this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 104);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Přednastavit";
			// 
			// butGetFlags
			// 
			this.butGetFlags.Location = new System.Drawing.Point(329, 70);
			this.butGetFlags.Name = "butGetFlags";
			this.butGetFlags.Size = new System.Drawing.Size(20, 20);
			this.butGetFlags.TabIndex = 6;
			this.butGetFlags.Text = "…";
			this.butGetFlags.Click += new System.EventHandler(this.butGetFlags_Click);
			// 
			// texFlags
			// 
			this.texFlags.Location = new System.Drawing.Point(148, 70);
			this.texFlags.Name = "texFlags";
			this.texFlags.ReadOnly = true;
			this.texFlags.Size = new System.Drawing.Size(176, 20);
			this.texFlags.TabIndex = 5;
			this.texFlags.TabStop = false;
			// 
			// labFlags
			// 
			this.labFlags.AutoSize = true;
			this.labFlags.Location = new System.Drawing.Point(16, 77);
			this.labFlags.Name = "labFlags";
			this.labFlags.Size = new System.Drawing.Size(35, 13);
			this.labFlags.TabIndex = 4;
			this.labFlags.Text = "&Flagy:";
			// 
			// comValue
			// 
			this.comValue.Location = new System.Drawing.Point(148, 46);
			this.comValue.Name = "comValue";
			this.comValue.Size = new System.Drawing.Size(176, 21);
			this.comValue.TabIndex = 3;
			this.comValue.SelectedIndexChanged += new System.EventHandler(this.comValue_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 2;
			this.label2.Text = "&Hodnota:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(69, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Typ hodnoty:";
			// 
			// comValueTypeColl
			// 
			this.comValueTypeColl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comValueTypeColl.Location = new System.Drawing.Point(148, 22);
			this.comValueTypeColl.Name = "comValueTypeColl";
			this.comValueTypeColl.Size = new System.Drawing.Size(176, 21);
			this.comValueTypeColl.Sorted = true;
			this.comValueTypeColl.TabIndex = 1;
			// 
			// radBeginBySetting
			// 
			this.radBeginBySetting.AutoSize = true;
			this.radBeginBySetting.Location = new System.Drawing.Point(16, 48);
			this.radBeginBySetting.Name = "radBeginBySetting";
			this.radBeginBySetting.Size = new System.Drawing.Size(179, 17);
			this.radBeginBySetting.TabIndex = 1;
			this.radBeginBySetting.Text = "Podle &nastaveného data a času:";
			this.radBeginBySetting.CheckedChanged += new System.EventHandler(this.radBeginBySetting_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.radBeginByLastMonth);
			this.groupBox2.Controls.Add(this.datBegin);
			this.groupBox2.Controls.Add(this.radBeginBySetting);
			this.groupBox2.Controls.Add(this.radBeginByLastTimestamp);
			this.groupBox2.Location = new System.Drawing.Point(192, 8);
			this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(368, 104);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Nastavit počáteční časové razítko";
			// 
			// radBeginByLastMonth
			// 
			this.radBeginByLastMonth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radBeginByLastMonth.Location = new System.Drawing.Point(16, 72);
			this.radBeginByLastMonth.Name = "radBeginByLastMonth";
			this.radBeginByLastMonth.Size = new System.Drawing.Size(346, 16);
			this.radBeginByLastMonth.TabIndex = 3;
			this.radBeginByLastMonth.Text = "Podle prvního dne předchozího &měsíce";
			this.radBeginByLastMonth.CheckedChanged += new System.EventHandler(this.radBeginByLastTimestamp_CheckedChanged);
			// 
			// datBegin
			// 
			this.datBegin.CustomFormat = "d.M.yyyy HH:mm:ss";
			this.datBegin.Enabled = false;
			this.datBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.datBegin.Location = new System.Drawing.Point(196, 46);
			this.datBegin.Name = "datBegin";
			this.datBegin.Size = new System.Drawing.Size(153, 20);
			this.datBegin.TabIndex = 2;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.radEndByLastMonth);
			this.groupBox3.Controls.Add(this.texValueCount);
			this.groupBox3.Controls.Add(this.radEndByValueCount);
			this.groupBox3.Controls.Add(this.radEndByToday);
			this.groupBox3.Controls.Add(this.datEnd);
			this.groupBox3.Controls.Add(this.radEndBySetting);
			this.groupBox3.Location = new System.Drawing.Point(192, 120);
			this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(368, 128);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Nastavit poslední časové razítko";
			// 
			// radEndByLastMonth
			// 
			this.radEndByLastMonth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radEndByLastMonth.Location = new System.Drawing.Point(16, 96);
			this.radEndByLastMonth.Name = "radEndByLastMonth";
			this.radEndByLastMonth.Size = new System.Drawing.Size(346, 16);
			this.radEndByLastMonth.TabIndex = 5;
			this.radEndByLastMonth.Text = "Podle posledního dne předchozího &měsíce";
			this.radEndByLastMonth.CheckedChanged += new System.EventHandler(this.radEndByToday_CheckedChanged);
			// 
			// texValueCount
			// 
			this.texValueCount.Enabled = false;
			this.texValueCount.Location = new System.Drawing.Point(196, 72);
			this.texValueCount.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
			this.texValueCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.texValueCount.Name = "texValueCount";
			this.texValueCount.Size = new System.Drawing.Size(64, 20);
			this.texValueCount.TabIndex = 4;
			this.texValueCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.texValueCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.texValueCount.Enter += new System.EventHandler(this.texValueCount_Enter);
			// 
			// radEndByValueCount
			// 
			this.radEndByValueCount.Location = new System.Drawing.Point(16, 72);
			this.radEndByValueCount.Name = "radEndByValueCount";
			this.radEndByValueCount.Size = new System.Drawing.Size(136, 16);
			this.radEndByValueCount.TabIndex = 3;
			this.radEndByValueCount.Text = "Podle &počtu hodnot:";
			this.radEndByValueCount.CheckedChanged += new System.EventHandler(this.radEndByValueCount_CheckedChanged);
			// 
			// radEndByToday
			// 
			this.radEndByToday.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.radEndByToday.Checked = true;
			this.radEndByToday.Location = new System.Drawing.Point(16, 24);
			this.radEndByToday.Name = "radEndByToday";
			this.radEndByToday.Size = new System.Drawing.Size(346, 16);
			this.radEndByToday.TabIndex = 0;
			this.radEndByToday.TabStop = true;
			this.radEndByToday.Text = "Na &dnešní datum";
			this.radEndByToday.CheckedChanged += new System.EventHandler(this.radEndByToday_CheckedChanged);
			// 
			// datEnd
			// 
			this.datEnd.CustomFormat = "d.M.yyyy HH:mm:ss";
			this.datEnd.Enabled = false;
			this.datEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.datEnd.Location = new System.Drawing.Point(196, 46);
			this.datEnd.Name = "datEnd";
			this.datEnd.Size = new System.Drawing.Size(153, 20);
			this.datEnd.TabIndex = 2;
			// 
			// radEndBySetting
			// 
			this.radEndBySetting.AutoSize = true;
			this.radEndBySetting.Location = new System.Drawing.Point(16, 48);
			this.radEndBySetting.Name = "radEndBySetting";
			this.radEndBySetting.Size = new System.Drawing.Size(155, 17);
			this.radEndBySetting.TabIndex = 1;
			this.radEndBySetting.Text = "Na &nastavený datum a čas:";
			this.radEndBySetting.CheckedChanged += new System.EventHandler(this.radEndBySetting_CheckedChanged);
			// 
			// butLastMonth
			// 
			this.butLastMonth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butLastMonth.Location = new System.Drawing.Point(295, 372);
			this.butLastMonth.Name = "butLastMonth";
			this.butLastMonth.Size = new System.Drawing.Size(104, 24);
			this.butLastMonth.TabIndex = 3;
			this.butLastMonth.Text = "Předchozí měsíc";
			this.butLastMonth.Click += new System.EventHandler(this.butLastMonth_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(184, 406);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// frmAddTimestamps
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(571, 406);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.butLastMonth);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddTimestamps";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Přidat časová razítka";
			this.Closed += new System.EventHandler(this.frmAddTimestamps_Closed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.texValueCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The order of the steps matters: the begin picker must hold its value before the end
        /// picker is preset from it, and the random-series block runs last so it can override the
        /// begin radio checked earlier.
        /// </summary>
        public frmAddTimestamps(CApplication application, CRegistration registration, DateTime? lastDatetime) : this()
		{
			_Application = application;
			m_Registration = registration;
			m_LastDatetime = lastDatetime;

			// DateTime.Today is midnight, so "today" ends the run at the start of the current day.
			radEndByToday.Text += string.Format(" ({0:dd.MM.yyyy HH:mm:ss})", DateTime.Today);

			// Items are added in collection order, but the combo has Sorted set, so the list is
			// shown alphabetically.
			foreach (CValueType valueType in application.ValueTypeColl) 
				comValueTypeColl.Items.Add(valueType);

			// Preselects the collection's default type; SetMemento may later replace it with the
			// stored type.
			comValueTypeColl.SelectedItem = application.ValueTypeColl.DefaultValue;

			// A null lastDatetime means the series has no stored stamp, so beginning from it is
			// disabled.
			if(!m_LastDatetime.HasValue)
			{
                radBeginByLastTimestamp.Enabled = false;
                radBeginBySetting.Checked = true;
                datBegin.Value = DateTime.Today;
			}
			else
			{
				// The stamp is shown in the radio text so the user sees where a last-timestamp run
				// will begin.
				radBeginByLastTimestamp.Text += string.Format(" ({0:dd.MM.yyyy HH:mm:ss})", m_LastDatetime.Value);
				// The begin picker is preset one sampling interval after the last stored stamp, so
				// a new run starts at the next stamp and does not repeat it.
				datBegin.Value = m_Registration.SamplingInterval.AddToDate(m_LastDatetime.Value);
			}

			// These labels show the same dates that GenerateTimestamp uses for the last-month
			// modes.
			radBeginByLastMonth.Text += string.Format(" ({0:dd.MM.yyyy HH:mm:ss})", CApplication.FirstDayOfLastMonth);
			radEndByLastMonth.Text += string.Format(" ({0:dd.MM.yyyy HH:mm:ss})", CApplication.LastDayOfLastMonth);

			// The end picker is preset one day after the begin.
			datEnd.Value = datBegin.Value.AddDays(1);

			// Set before the items are added, so each error code shows by its Name and not by
			// ToString.
			comValue.DisplayMember = "Name";
			// Error codes are listed in sorted order and shown by Name.
			foreach(CDataErrorCode errorCode in application.DataErrorCodeColl.GetSortedList().Values)
				comValue.Items.Add(errorCode);
			// Cached here so that picking an error code can switch the type without looking it up
			// again.
			m_ErrorValueType = application.ValueTypeColl.ErrorValueType;

			// A random series gets exactly one value at a user-chosen begin. The count is pinned
			// to 1 by making it read-only and setting the increment to zero.
			if(m_Registration.TimeSeriesType.IsRandom)
			{
                radBeginByLastTimestamp.Enabled = false;
                radBeginBySetting.Checked = true;
                radBeginByLastMonth.Enabled = false;
                radEndByToday.Enabled = false;
                radEndBySetting.Enabled = false;
                datEnd.Enabled = false;
                radEndByValueCount.Checked = true;
                texValueCount.Value = 1.0M;
                texValueCount.ReadOnly = true;
                texValueCount.Increment = 0M;
                radEndByLastMonth.Enabled = false;
                butLastMonth.Enabled = false;
			}

            // The flag controls are usable only for registrations with flags. The text is still
            // captured on close either way.
            labFlags.Enabled = registration.IsFlag;
            texFlags.Enabled = registration.IsFlag;
            butGetFlags.Enabled = registration.IsFlag;
		}

		#region Methods

		// Such kind of exception ared rethrown to be catched in caller methods.
        private DateTime[] GenerateTimestamp()
		{
            // The begin stamp is resolved first because the value-count end mode counts forward
            // from it.
            DateTime beginDatetime;
            DateTime endDatetime = DateTime.Today;
			switch (m_BeginTimeSettings)
			{
				case BeginTimeSettingsEnum.ByLastTimestampEnum:
					// Throws if no last stamp exists. This mode is reachable only when the
					// constructor got a value, because otherwise the radio is disabled and
					// SetMemento falls through to another mode.
					beginDatetime = m_Registration.SamplingInterval.AddToDate(m_LastDatetime.Value);
					break;
				// m_DatBegin is the picker value copied by SetState on close or restored from a
				// memento.
				case BeginTimeSettingsEnum.BySettingEnum:
					beginDatetime = m_DatBegin;
					break;
				case BeginTimeSettingsEnum.ByLastMonthEnum:
                    beginDatetime = CApplication.FirstDayOfLastMonth;
					break;
                // Unlisted begin modes behave like BySetting.
                default:
                    beginDatetime = m_DatBegin;
                    break;
			}

			// Each end mode yields an inclusive last stamp; the bound passed on below adds one
			// interval to it.
			switch (m_EndTimeSettings)
			{
				case EndTimeSettingsEnum.ByTodayEnum:
                    endDatetime = DateTime.Today;
					break;
				case EndTimeSettingsEnum.BySettingEnum:
					endDatetime = m_DatEnd;
					break;
				case EndTimeSettingsEnum.ByValueCountEnum:
					// Subtracting one makes a count of 1 end on the begin stamp itself.
					endDatetime = m_Registration.SamplingInterval.AddToDate(beginDatetime, m_ValueCount - 1);
					break;
                // Uses the same date as the last-month label set in the constructor.
                case EndTimeSettingsEnum.ByLastMonthEnum:
                    endDatetime = CApplication.LastDayOfLastMonth;
                    break;
                // Unlisted end modes behave like BySetting.
                default:
                    endDatetime = m_DatEnd;
                    break;
			}

			DateTime[] timestampArray;
			try
			{
                // The upper bound handed on is one sampling interval past the chosen end. For a
                // count of 3 that is begin plus 2 intervals as the end, and begin plus 3 intervals
                // as the bound.
                timestampArray = CInterval.GetTimeStampArray(beginDatetime, m_Registration.SamplingInterval.AddToDate(endDatetime), m_Registration.SamplingInterval);
			}
			catch(Exception exc)
			{
				// Any failure reaches the caller wrapped, with the original kept as
				// InnerException.
				throw new Exception("Chyba při generování časových razítek.", exc);
			}

            // Whatever CInterval produces is handed on unchanged; this method does not check that
            // the end lies after the begin.
            return timestampArray;
		}

		#endregion // Methods

        #region Events handling

        /// <summary>
        /// This is also the form's CancelButton. Closing still raises Closed, so SetState runs.
        /// </summary>
        private void butCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// DialogResult is set before Close so that ShowDialog returns OK. The Closed handler then
        /// stores the control values in the fields.
        /// </summary>
        private void butOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch(Exception exc)
            {
                // Shows the message and, when there is one, the inner exception's message after a
                // blank line.
                MessageBox.Show(this, exc.Message + (exc.InnerException == null ? string.Empty : "\n\n" + exc.InnerException.Message), "Časová razítka", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on every close, including Cancel, so edits are stored in the fields and in
        /// GetMemento even when the dialog is dismissed.
        /// </summary>
        private void frmAddTimestamps_Closed(object sender, System.EventArgs e)
        {
            this.SetState();
        }

        /// <summary>
        /// Acts as a one-click OK that forces both last-month modes.
        /// </summary>
        private void butLastMonth_Click(object sender, System.EventArgs e)
        {
            try
            {
			    // Both radios are checked before closing so that SetState records the last-month
			    // modes.
			    radBeginByLastMonth.Checked = true;
			    radEndByLastMonth.Checked = true;

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch(Exception exc)
            {
                // Same error display as butOk_Click.
                MessageBox.Show(this, exc.Message + (exc.InnerException == null ? string.Empty : "\n\n" + exc.InnerException.Message), "Časová razítka", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// Shared by the last-timestamp and last-month begin radios; it runs when either one is
		/// checked or unchecked, and only the BySetting handler enables the picker again.
		/// </summary>
		private void radBeginByLastTimestamp_CheckedChanged(object sender, System.EventArgs e)
		{
			datBegin.Enabled = false;			
		}

		/// <summary>
		/// Runs on both checking and unchecking, and enables the begin picker in both cases.
		/// </summary>
		private void radBeginBySetting_CheckedChanged(object sender, System.EventArgs e)
		{
			datBegin.Enabled = true;
		}

		/// <summary>
		/// Shared by the today and last-month end radios; both modes ignore the picker and the
		/// count.
		/// </summary>
		private void radEndByToday_CheckedChanged(object sender, System.EventArgs e)
		{
			datEnd.Enabled = false;
			texValueCount.Enabled = false;
		}

		/// <summary>
		/// Only this mode reads the end picker, so the count box is disabled.
		/// </summary>
		private void radEndBySetting_CheckedChanged(object sender, System.EventArgs e)
		{
			datEnd.Enabled = true;
			texValueCount.Enabled = false;
		}

		/// <summary>
		/// Only this mode reads the count, so the end picker is disabled.
		/// </summary>
		private void radEndByValueCount_CheckedChanged(object sender, System.EventArgs e)
		{
			datEnd.Enabled = false;
			texValueCount.Enabled = true;
		}

		private void texValueCount_Enter(object sender, System.EventArgs e)
		{
			// Selects the whole number on entry so typing replaces it.
			texValueCount.Select(0, 64);
		}

		#endregion // Events handling

		#region IAddTimestamps Members

		/// <summary>
		/// Reads the mode fields, not the radio buttons. Those fields are only refreshed by
		/// SetState when the form closes, so call this after the dialog has closed. Before that it
		/// reflects the memento or the field defaults.
		/// </summary>
		public DateTime[] GetTimeStampArray()
		{
			// Any wrapped exception from GenerateTimestamp passes through to the caller.
			return GenerateTimestamp();
		}

        /// <summary>
        /// Either the typed number or an error code's Id, as stored by SetState; it is 0 when the
        /// typed text did not parse.
        /// </summary>
        public double Value
        {
            get { return m_Value; }
        }

        public string Flags
        {
            get { return this._Flags; }
        }

        /// <summary>
        /// Null when no value type was selected at close.
        /// </summary>
        public CValueType ValueType
        {
            get { return m_ValueType; }
        }

		/// <summary>
		/// Call this after construction, because the fallbacks below test which radios the
		/// constructor enabled. GetState writes the stored settings straight into the fields by
		/// ref, and the rest of the method mirrors them onto the controls.
		/// </summary>
		public void SetMemento(CAddTimeStampMemento memento)
		{
			// Nothing to set.
			if (memento == null)
				return;

			memento.GetState(
				ref m_BeginTimeSettings,
				ref m_EndTimeSettings,
				ref m_Value,
				ref m_ValueType,
				ref m_DatBegin,
				ref m_DatEnd,
				ref m_ValueCount);

			// A mode whose radio is disabled falls through to the next one. BySetting is the final
			// stop for the begin mode.
			switch (m_BeginTimeSettings) 
			{
				case BeginTimeSettingsEnum.ByLastMonthEnum:
					if (radBeginByLastMonth.Enabled)
					{
						radBeginByLastMonth.Checked = true;
						break;
					} 
                    else goto case BeginTimeSettingsEnum.ByLastTimestampEnum;

				case BeginTimeSettingsEnum.ByLastTimestampEnum:
					if (radBeginByLastTimestamp.Enabled)
					{
						radBeginByLastTimestamp.Checked = true;
						break;
					} 
                    else goto case BeginTimeSettingsEnum.BySettingEnum;
                    
                case BeginTimeSettingsEnum.BySettingEnum:
					radBeginBySetting.Checked = true;
					break;
			}

			// The end mode falls back in the order last month, setting, today, value count. Value
			// count is the one mode left enabled for random series.
			switch (m_EndTimeSettings) 
			{
				case EndTimeSettingsEnum.ByLastMonthEnum:
					if (radEndByLastMonth.Enabled)
					{
						radEndByLastMonth.Checked = true;
						break;
					} 
                    else goto case EndTimeSettingsEnum.BySettingEnum;

                case EndTimeSettingsEnum.BySettingEnum:
					if (radEndBySetting.Enabled)
					{
						radEndBySetting.Checked = true;
						break;
					} 
                    else goto case EndTimeSettingsEnum.ByTodayEnum;

                case EndTimeSettingsEnum.ByTodayEnum:
					if (radEndByToday.Enabled)
					{
						radEndByToday.Checked = true;
						break;
					} 
                    else goto case EndTimeSettingsEnum.ByValueCountEnum;

                case EndTimeSettingsEnum.ByValueCountEnum:					
					radEndByValueCount.Checked = true;
					break;
			}

            try
            {
                // The error code collection is reached through the registration's owner chain and
                // not through _Application.
                CDataErrorCodeColl errorCodeColl = m_Registration.RegistrationColl.MeasuringProgram.MeasuringProgramColl.Application.DataErrorCodeColl;
                // The stored value is rounded to an int to look up an error code. If it is not a
                // code id, the number is shown as free text. The catch also covers values
                // Convert.ToInt32 rejects, such as NaN or out-of-range numbers.
                if (errorCodeColl.ContainsId(Convert.ToInt32(m_Value)))
                    comValue.SelectedItem = errorCodeColl[Convert.ToInt32(m_Value)];
                else
                {
                    // Clearing the selection first lets the combo show free text that matches no
                    // item.
                    comValue.SelectedItem = null;
                    comValue.Text = m_Value.ToString();
                }
            }
            catch
            {
                comValue.SelectedItem = null;
                comValue.Text = m_Value.ToString();
            }
			// The stored type is set after comValue, because selecting an error code above fires
			// SelectedIndexChanged and switches to the error type. This line restores the saved
			// type.
			comValueTypeColl.SelectedItem   = m_ValueType;

			// The pickers take the stored dates even when their modes are not selected, so
			// switching modes shows the earlier values.
			datBegin.Value                  = m_DatBegin;
			datEnd.Value                    = m_DatEnd;
			// A read-only count belongs to a random series, which stays locked at 1 instead of
			// taking the stored count.
			if(!texValueCount.ReadOnly)
				texValueCount.Value             =m_ValueCount;
		}


		/// <summary>
		/// Reflects the fields as they were after the last SetState or SetMemento, not the live
		/// controls; flags are not included.
		/// </summary>
		public CAddTimeStampMemento GetMemento()
		{
			CAddTimeStampMemento memento = new CAddTimeStampMemento();
			
			memento.SetState(
				m_BeginTimeSettings,
				m_EndTimeSettings,
				m_Value,
				m_ValueType,
				m_DatBegin,
				m_DatEnd,
				m_ValueCount);

			return memento;
		}

		#endregion // IAddTimestamps Members

        #region Private methods

        /// <summary>
        /// Runs from the Closed handler and is the only place where control values flow back into
        /// the fields.
        /// </summary>
        private void SetState()
        {
            // The count control is limited to 1..99999, so the conversion cannot overflow.
            m_ValueCount = Convert.ToInt32(this.texValueCount.Value);
            // Both dates are copied whatever the modes are, so a memento keeps them for later.
            m_DatBegin = this.datBegin.Value;
            m_DatEnd = this.datEnd.Value;
            this._Flags = texFlags.Text;

            try
            {
                // Free text is parsed with the current culture. Text that doesn't parse is stored
                // as 0.
                if (this.comValue.SelectedItem == null)
                    m_Value = Convert.ToDouble(this.comValue.Text);
                else
                    m_Value = ((CDataErrorCode)this.comValue.SelectedItem).Id;
            }
            catch { m_Value = 0; }

            // The as cast leaves null when nothing is selected.
            m_ValueType = this.comValueTypeColl.SelectedItem as CValueType;

            // If no begin radio is checked, the previous mode is kept.
            if (this.radBeginByLastTimestamp.Checked)
                m_BeginTimeSettings = BeginTimeSettingsEnum.ByLastTimestampEnum;
            else if (this.radBeginBySetting.Checked)
                m_BeginTimeSettings = BeginTimeSettingsEnum.BySettingEnum;
            else if (this.radBeginByLastMonth.Checked)
                m_BeginTimeSettings = BeginTimeSettingsEnum.ByLastMonthEnum;

            // The end radios are tested in this order, and the first checked one wins.
            if (this.radEndByToday.Checked)
                m_EndTimeSettings = EndTimeSettingsEnum.ByTodayEnum;
            else if (this.radEndBySetting.Checked)
                m_EndTimeSettings = EndTimeSettingsEnum.BySettingEnum;
            else if (this.radEndByValueCount.Checked)
                m_EndTimeSettings = EndTimeSettingsEnum.ByValueCountEnum;
            else if (this.radEndByLastMonth.Checked)
                m_EndTimeSettings = EndTimeSettingsEnum.ByLastMonthEnum;
        }

        #endregion

        private void comValue_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Picking an error code switches the value type to the error value type.
            if( this.comValue.SelectedItem != null)
                this.comValueTypeColl.SelectedItem = m_ErrorValueType;
        }

        /// <summary>
        /// Opens the flag editor seeded with the current text; only OK replaces it.
        /// </summary>
        private void butGetFlags_Click(object sender, System.EventArgs e)
        {
            frmFlagsEdit dlg = new frmFlagsEdit(this._Application.DataFlagColl, this.texFlags.Text);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.texFlags.Text = dlg.NewFlags;
                // The warning only informs; the new flags are already in the text box and the
                // value type is not changed.
                if (dlg.IsIncorrectInNewFlags)
                    MessageBox.Show("Některý z vybrané příznaků udává neplatná data.\nZkontrolujete a případně nastavte odpovídajícím způsobem volbu 'Typ hodnoty'.", "Flagy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The child dialog is disposed here because it was shown with ShowDialog, which does
            // not dispose it on close.
            dlg.Dispose();
        }
	}
}
