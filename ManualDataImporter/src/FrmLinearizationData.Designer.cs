namespace ManualDataImporter
{
	partial class FrmLinearizationData
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualDataImporter.FrmLinearizationData));
			this.GroSource = new System.Windows.Forms.GroupBox();
			this.LisSecondaryReg = new System.Windows.Forms.ComboBox();
			this.TexPrimaryReg = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.GroTarget = new System.Windows.Forms.GroupBox();
			this.LisTargetReg = new System.Windows.Forms.ComboBox();
			this.RadTargetIsOtherReg = new System.Windows.Forms.RadioButton();
			this.RadTargetIsPrimaryReg = new System.Windows.Forms.RadioButton();
			this.GroSettings = new System.Windows.Forms.GroupBox();
			this.LisDataFlag = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.LabDateStartByManual = new System.Windows.Forms.Label();
			this.TexDateStartByManual = new System.Windows.Forms.DateTimePicker();
			this.RadDateStartByManual = new System.Windows.Forms.RadioButton();
			this.RadDateStartByPrimaryReg = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.TexValidCount = new System.Windows.Forms.NumericUpDown();
			this.TexAddAfter = new System.Windows.Forms.NumericUpDown();
			this.TexInsertBefore = new System.Windows.Forms.NumericUpDown();
			this.TexInterval = new System.Windows.Forms.NumericUpDown();
			this.LisErrorCode = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ButOk = new System.Windows.Forms.Button();
			this.ButCancel = new System.Windows.Forms.Button();
			this.ButSetForBenzen = new System.Windows.Forms.Button();
			this.realPosition1 = new IDEA.Forms.RealPosition(this.components);
			this.GroSource.SuspendLayout();
			this.GroTarget.SuspendLayout();
			this.GroSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TexValidCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TexAddAfter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TexInsertBefore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TexInterval)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroSource
			// 
			this.GroSource.Controls.Add(this.LisSecondaryReg);
			this.GroSource.Controls.Add(this.TexPrimaryReg);
			this.GroSource.Controls.Add(this.label2);
			this.GroSource.Controls.Add(this.label1);
			this.GroSource.Dock = System.Windows.Forms.DockStyle.Top;
			this.GroSource.Location = new System.Drawing.Point(4, 4);
			this.GroSource.Name = "GroSource";
			this.GroSource.Size = new System.Drawing.Size(497, 86);
			this.GroSource.TabIndex = 0;
			this.GroSource.TabStop = false;
			this.GroSource.Text = "Zdroje dat";
			// 
			// LisSecondaryReg
			// 
			this.LisSecondaryReg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LisSecondaryReg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LisSecondaryReg.FormattingEnabled = true;
			this.LisSecondaryReg.Location = new System.Drawing.Point(127, 45);
			this.LisSecondaryReg.Name = "LisSecondaryReg";
			this.LisSecondaryReg.Size = new System.Drawing.Size(358, 21);
			this.LisSecondaryReg.TabIndex = 3;
			// 
			// TexPrimaryReg
			// 
			this.TexPrimaryReg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.TexPrimaryReg.Location = new System.Drawing.Point(127, 19);
			this.TexPrimaryReg.Name = "TexPrimaryReg";
			this.TexPrimaryReg.ReadOnly = true;
			this.TexPrimaryReg.Size = new System.Drawing.Size(358, 20);
			this.TexPrimaryReg.TabIndex = 1;
			this.TexPrimaryReg.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(115, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Sekundární registrace:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(98, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Primární registrace:";
			// 
			// GroTarget
			// 
			this.GroTarget.Controls.Add(this.LisTargetReg);
			this.GroTarget.Controls.Add(this.RadTargetIsOtherReg);
			this.GroTarget.Controls.Add(this.RadTargetIsPrimaryReg);
			this.GroTarget.Dock = System.Windows.Forms.DockStyle.Top;
			this.GroTarget.Location = new System.Drawing.Point(4, 90);
			this.GroTarget.Name = "GroTarget";
			this.GroTarget.Size = new System.Drawing.Size(497, 108);
			this.GroTarget.TabIndex = 1;
			this.GroTarget.TabStop = false;
			this.GroTarget.Text = "Cíl";
			// 
			// LisTargetReg
			// 
			this.LisTargetReg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LisTargetReg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LisTargetReg.FormattingEnabled = true;
			this.LisTargetReg.Location = new System.Drawing.Point(29, 67);
			this.LisTargetReg.Name = "LisTargetReg";
			this.LisTargetReg.Size = new System.Drawing.Size(358, 21);
			this.LisTargetReg.TabIndex = 2;
			// 
			// RadTargetIsOtherReg
			// 
			this.RadTargetIsOtherReg.AutoSize = true;
			this.RadTargetIsOtherReg.Location = new System.Drawing.Point(9, 44);
			this.RadTargetIsOtherReg.Name = "RadTargetIsOtherReg";
			this.RadTargetIsOtherReg.Size = new System.Drawing.Size(168, 17);
			this.RadTargetIsOtherReg.TabIndex = 1;
			this.RadTargetIsOtherReg.TabStop = true;
			this.RadTargetIsOtherReg.Text = "Jiná registrace (např. virtuální)";
			this.RadTargetIsOtherReg.UseVisualStyleBackColor = true;
			// 
			// RadTargetIsPrimaryReg
			// 
			this.RadTargetIsPrimaryReg.AutoSize = true;
			this.RadTargetIsPrimaryReg.Location = new System.Drawing.Point(9, 21);
			this.RadTargetIsPrimaryReg.Name = "RadTargetIsPrimaryReg";
			this.RadTargetIsPrimaryReg.Size = new System.Drawing.Size(113, 17);
			this.RadTargetIsPrimaryReg.TabIndex = 0;
			this.RadTargetIsPrimaryReg.TabStop = true;
			this.RadTargetIsPrimaryReg.Text = "Primární registrace";
			this.RadTargetIsPrimaryReg.UseVisualStyleBackColor = true;
			// 
			// GroSettings
			// 
			this.GroSettings.Controls.Add(this.LisDataFlag);
			this.GroSettings.Controls.Add(this.label11);
			this.GroSettings.Controls.Add(this.LabDateStartByManual);
			this.GroSettings.Controls.Add(this.TexDateStartByManual);
			this.GroSettings.Controls.Add(this.RadDateStartByManual);
			this.GroSettings.Controls.Add(this.RadDateStartByPrimaryReg);
			this.GroSettings.Controls.Add(this.label10);
			this.GroSettings.Controls.Add(this.label9);
			this.GroSettings.Controls.Add(this.label8);
			this.GroSettings.Controls.Add(this.TexValidCount);
			this.GroSettings.Controls.Add(this.TexAddAfter);
			this.GroSettings.Controls.Add(this.TexInsertBefore);
			this.GroSettings.Controls.Add(this.TexInterval);
			this.GroSettings.Controls.Add(this.LisErrorCode);
			this.GroSettings.Controls.Add(this.label7);
			this.GroSettings.Controls.Add(this.label6);
			this.GroSettings.Controls.Add(this.label5);
			this.GroSettings.Controls.Add(this.label4);
			this.GroSettings.Controls.Add(this.label3);
			this.GroSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GroSettings.Location = new System.Drawing.Point(4, 198);
			this.GroSettings.Name = "GroSettings";
			this.GroSettings.Size = new System.Drawing.Size(497, 278);
			this.GroSettings.TabIndex = 2;
			this.GroSettings.TabStop = false;
			this.GroSettings.Text = "Detailní nastavení";
			// 
			// LisDataFlag
			// 
			this.LisDataFlag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LisDataFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LisDataFlag.FormattingEnabled = true;
			this.LisDataFlag.Location = new System.Drawing.Point(151, 239);
			this.LisDataFlag.Name = "LisDataFlag";
			this.LisDataFlag.Size = new System.Drawing.Size(334, 21);
			this.LisDataFlag.TabIndex = 18;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 242);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(135, 13);
			this.label11.TabIndex = 17;
			this.label11.Text = "Flag přepočtených hodnot:";
			// 
			// LabDateStartByManual
			// 
			this.LabDateStartByManual.AutoSize = true;
			this.LabDateStartByManual.Location = new System.Drawing.Point(204, 69);
			this.LabDateStartByManual.Name = "LabDateStartByManual";
			this.LabDateStartByManual.Size = new System.Drawing.Size(10, 13);
			this.LabDateStartByManual.TabIndex = 16;
			this.LabDateStartByManual.Text = "-";
			// 
			// TexDateStartByManual
			// 
			this.TexDateStartByManual.CustomFormat = "d.M.yyyy HH:mm:ss";
			this.TexDateStartByManual.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.TexDateStartByManual.Location = new System.Drawing.Point(29, 65);
			this.TexDateStartByManual.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.TexDateStartByManual.Name = "TexDateStartByManual";
			this.TexDateStartByManual.Size = new System.Drawing.Size(169, 20);
			this.TexDateStartByManual.TabIndex = 2;
			// 
			// RadDateStartByManual
			// 
			this.RadDateStartByManual.AutoSize = true;
			this.RadDateStartByManual.Location = new System.Drawing.Point(9, 42);
			this.RadDateStartByManual.Name = "RadDateStartByManual";
			this.RadDateStartByManual.Size = new System.Drawing.Size(105, 17);
			this.RadDateStartByManual.TabIndex = 1;
			this.RadDateStartByManual.TabStop = true;
			this.RadDateStartByManual.Text = "Počátek měření ";
			this.RadDateStartByManual.UseVisualStyleBackColor = true;
			// 
			// RadDateStartByPrimaryReg
			// 
			this.RadDateStartByPrimaryReg.AutoSize = true;
			this.RadDateStartByPrimaryReg.Location = new System.Drawing.Point(9, 19);
			this.RadDateStartByPrimaryReg.Name = "RadDateStartByPrimaryReg";
			this.RadDateStartByPrimaryReg.Size = new System.Drawing.Size(224, 17);
			this.RadDateStartByPrimaryReg.TabIndex = 0;
			this.RadDateStartByPrimaryReg.TabStop = true;
			this.RadDateStartByPrimaryReg.Text = "Počátek měření určuje primární registrace";
			this.RadDateStartByPrimaryReg.UseVisualStyleBackColor = true;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(204, 162);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(23, 13);
			this.label10.TabIndex = 11;
			this.label10.Text = "dní";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(204, 136);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(23, 13);
			this.label9.TabIndex = 8;
			this.label9.Text = "dní";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(204, 110);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(23, 13);
			this.label8.TabIndex = 5;
			this.label8.Text = "dní";
			// 
			// TexValidCount
			// 
			this.TexValidCount.Location = new System.Drawing.Point(151, 186);
			this.TexValidCount.Name = "TexValidCount";
			this.TexValidCount.Size = new System.Drawing.Size(47, 20);
			this.TexValidCount.TabIndex = 13;
			this.TexValidCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// TexAddAfter
			// 
			this.TexAddAfter.Location = new System.Drawing.Point(151, 160);
			this.TexAddAfter.Name = "TexAddAfter";
			this.TexAddAfter.Size = new System.Drawing.Size(47, 20);
			this.TexAddAfter.TabIndex = 10;
			this.TexAddAfter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// TexInsertBefore
			// 
			this.TexInsertBefore.Location = new System.Drawing.Point(151, 134);
			this.TexInsertBefore.Name = "TexInsertBefore";
			this.TexInsertBefore.Size = new System.Drawing.Size(47, 20);
			this.TexInsertBefore.TabIndex = 7;
			this.TexInsertBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// TexInterval
			// 
			this.TexInterval.Location = new System.Drawing.Point(151, 108);
			this.TexInterval.Name = "TexInterval";
			this.TexInterval.Size = new System.Drawing.Size(47, 20);
			this.TexInterval.TabIndex = 4;
			this.TexInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// LisErrorCode
			// 
			this.LisErrorCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LisErrorCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LisErrorCode.FormattingEnabled = true;
			this.LisErrorCode.Location = new System.Drawing.Point(151, 212);
			this.LisErrorCode.Name = "LisErrorCode";
			this.LisErrorCode.Size = new System.Drawing.Size(334, 21);
			this.LisErrorCode.TabIndex = 15;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 215);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 13);
			this.label7.TabIndex = 14;
			this.label7.Text = "Chybový kód:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 188);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(139, 13);
			this.label6.TabIndex = 12;
			this.label6.Text = "Min. počet platných hodnot:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 162);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(49, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Vložit za:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 136);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Vložit před:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 110);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(63, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Interval dat:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ButOk);
			this.panel1.Controls.Add(this.ButCancel);
			this.panel1.Controls.Add(this.ButSetForBenzen);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(4, 476);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
			this.panel1.Size = new System.Drawing.Size(497, 49);
			this.panel1.TabIndex = 3;
			// 
			// ButOk
			// 
			this.ButOk.Dock = System.Windows.Forms.DockStyle.Right;
			this.ButOk.Location = new System.Drawing.Point(317, 8);
			this.ButOk.Name = "ButOk";
			this.ButOk.Size = new System.Drawing.Size(90, 33);
			this.ButOk.TabIndex = 0;
			this.ButOk.Text = "&OK";
			this.ButOk.UseVisualStyleBackColor = true;
			this.ButOk.Click += new System.EventHandler(this.ButOk_Click);
			// 
			// ButCancel
			// 
			this.ButCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.ButCancel.Location = new System.Drawing.Point(407, 8);
			this.ButCancel.Name = "ButCancel";
			this.ButCancel.Size = new System.Drawing.Size(90, 33);
			this.ButCancel.TabIndex = 1;
			this.ButCancel.Text = "&Zavřít";
			this.ButCancel.UseVisualStyleBackColor = true;
			this.ButCancel.Click += new System.EventHandler(this.ButCancel_Click);
			// 
			// ButSetForBenzen
			// 
			this.ButSetForBenzen.Dock = System.Windows.Forms.DockStyle.Left;
			this.ButSetForBenzen.Location = new System.Drawing.Point(0, 8);
			this.ButSetForBenzen.Name = "ButSetForBenzen";
			this.ButSetForBenzen.Size = new System.Drawing.Size(151, 33);
			this.ButSetForBenzen.TabIndex = 10;
			this.ButSetForBenzen.Text = "Nastavit pro &benzen";
			this.ButSetForBenzen.UseVisualStyleBackColor = true;
			this.ButSetForBenzen.Click += new System.EventHandler(this.ButSetForBenzen_Click);
			// 
			// FrmLinearizationData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButCancel;
			this.ClientSize = new System.Drawing.Size(505, 529);
			this.Controls.Add(this.GroSettings);
			this.Controls.Add(this.GroTarget);
			this.Controls.Add(this.GroSource);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmLinearizationData";
			this.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.realPosition1.SetRestoreLocation(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Narovnání nepravidelných měření";
			this.GroSource.ResumeLayout(false);
			this.GroSource.PerformLayout();
			this.GroTarget.ResumeLayout(false);
			this.GroTarget.PerformLayout();
			this.GroSettings.ResumeLayout(false);
			this.GroSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TexValidCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TexAddAfter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TexInsertBefore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TexInterval)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox GroSource;
		private System.Windows.Forms.ComboBox LisSecondaryReg;
		private System.Windows.Forms.TextBox TexPrimaryReg;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox GroTarget;
		private System.Windows.Forms.ComboBox LisTargetReg;
		private System.Windows.Forms.RadioButton RadTargetIsOtherReg;
		private System.Windows.Forms.RadioButton RadTargetIsPrimaryReg;
		private System.Windows.Forms.GroupBox GroSettings;
		private System.Windows.Forms.NumericUpDown TexValidCount;
		private System.Windows.Forms.NumericUpDown TexAddAfter;
		private System.Windows.Forms.NumericUpDown TexInsertBefore;
		private System.Windows.Forms.NumericUpDown TexInterval;
		private System.Windows.Forms.ComboBox LisErrorCode;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button ButOk;
		private System.Windows.Forms.Button ButCancel;
		private System.Windows.Forms.Button ButSetForBenzen;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
        private IDEA.Forms.RealPosition realPosition1;
		private System.Windows.Forms.DateTimePicker TexDateStartByManual;
		private System.Windows.Forms.RadioButton RadDateStartByManual;
		private System.Windows.Forms.RadioButton RadDateStartByPrimaryReg;
		private System.Windows.Forms.Label LabDateStartByManual;
		private System.Windows.Forms.ComboBox LisDataFlag;
		private System.Windows.Forms.Label label11;
	}
}
