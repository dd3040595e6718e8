namespace ManualDataImporter
{
    partial class frmImportHromadny
    {
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.Label texFilename;
        private System.Windows.Forms.Button butOpenFile;
        private System.Windows.Forms.Label labFilename;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Button butExit;
        private System.Windows.Forms.Button butTranslate;
        private System.Windows.Forms.Button butImport;
        private C1.Win.C1FlexGrid.C1FlexGrid lisXLS;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labUnknown;
        private System.Windows.Forms.Label labMissingRegistration;
        private System.Windows.Forms.Label labTranslate;
        private System.Windows.Forms.Label labImport;
        private System.Windows.Forms.Label labMethod;
        private System.Windows.Forms.Label labDate;
        private System.Windows.Forms.Label labRegistration;
        private System.Windows.Forms.Label labComponent;
        private System.Windows.Forms.Label labInvalid;
        private System.Windows.Forms.ToolTip toolTip1;
        private IDEA.Forms.RealPosition realPosition2;
        private System.Windows.Forms.CheckBox cheRewrite;
        private System.Windows.Forms.CheckBox cheOnlySelected;
        private System.Windows.Forms.Label labParallelOrder;
        private System.Windows.Forms.Label labRegFlag;
        private System.Windows.Forms.Button butShowLog;
        private System.Windows.Forms.Label labIgnored;
        private System.Windows.Forms.CheckBox cheOnlyVirtual;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportHromadny));
            this.lisXLS = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panTop = new System.Windows.Forms.Panel();
            this.texFilename = new System.Windows.Forms.Label();
            this.butOpenFile = new System.Windows.Forms.Button();
            this.labFilename = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.cheOnlyVirtual = new System.Windows.Forms.CheckBox();
            this.butShowLog = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labIgnored = new System.Windows.Forms.Label();
            this.labRegFlag = new System.Windows.Forms.Label();
            this.labParallelOrder = new System.Windows.Forms.Label();
            this.labInvalid = new System.Windows.Forms.Label();
            this.labUnknown = new System.Windows.Forms.Label();
            this.labMissingRegistration = new System.Windows.Forms.Label();
            this.labTranslate = new System.Windows.Forms.Label();
            this.labImport = new System.Windows.Forms.Label();
            this.labMethod = new System.Windows.Forms.Label();
            this.labDate = new System.Windows.Forms.Label();
            this.labRegistration = new System.Windows.Forms.Label();
            this.labComponent = new System.Windows.Forms.Label();
            this.butExit = new System.Windows.Forms.Button();
            this.butTranslate = new System.Windows.Forms.Button();
            this.butImport = new System.Windows.Forms.Button();
            this.cheRewrite = new System.Windows.Forms.CheckBox();
            this.cheOnlySelected = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.realPosition2 = new IDEA.Forms.RealPosition(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.lisXLS)).BeginInit();
            this.panTop.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lisXLS
            // 
            this.lisXLS.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.lisXLS.AllowEditing = false;
            this.lisXLS.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.lisXLS.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.lisXLS.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.lisXLS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lisXLS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lisXLS.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.lisXLS.Location = new System.Drawing.Point(0, 35);
            this.lisXLS.Name = "lisXLS";
            this.lisXLS.Rows.Count = 0;
            this.lisXLS.Rows.DefaultSize = 17;
            this.lisXLS.Rows.Fixed = 0;
            this.lisXLS.Size = new System.Drawing.Size(806, 280);
            this.lisXLS.StyleInfo = resources.GetString("lisXLS.StyleInfo");
            this.lisXLS.TabIndex = 1;
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.texFilename);
            this.panTop.Controls.Add(this.butOpenFile);
            this.panTop.Controls.Add(this.labFilename);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(806, 35);
            this.panTop.TabIndex = 0;
            // 
            // texFilename
            // 
            this.texFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.texFilename.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.texFilename.Location = new System.Drawing.Point(88, 8);
            this.texFilename.Name = "texFilename";
            this.texFilename.Size = new System.Drawing.Size(686, 20);
            this.texFilename.TabIndex = 1;
            // 
            // butOpenFile
            // 
            this.butOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butOpenFile.Location = new System.Drawing.Point(778, 8);
            this.butOpenFile.Name = "butOpenFile";
            this.butOpenFile.Size = new System.Drawing.Size(20, 20);
            this.butOpenFile.TabIndex = 2;
            this.butOpenFile.Text = "…";
            this.butOpenFile.Click += new System.EventHandler(this.butOpenFile_Click);
            // 
            // labFilename
            // 
            this.labFilename.AutoSize = true;
            this.labFilename.Location = new System.Drawing.Point(8, 11);
            this.labFilename.Name = "labFilename";
            this.labFilename.Size = new System.Drawing.Size(75, 13);
            this.labFilename.TabIndex = 0;
            this.labFilename.Text = "&Soubor s daty:";
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.cheOnlyVirtual);
            this.panBottom.Controls.Add(this.butShowLog);
            this.panBottom.Controls.Add(this.groupBox1);
            this.panBottom.Controls.Add(this.butExit);
            this.panBottom.Controls.Add(this.butTranslate);
            this.panBottom.Controls.Add(this.butImport);
            this.panBottom.Controls.Add(this.cheRewrite);
            this.panBottom.Controls.Add(this.cheOnlySelected);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 315);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(806, 67);
            this.panBottom.TabIndex = 2;
            // 
            // cheOnlyVirtual
            // 
            this.cheOnlyVirtual.AutoSize = true;
            this.cheOnlyVirtual.Location = new System.Drawing.Point(446, 46);
            this.cheOnlyVirtual.Name = "cheOnlyVirtual";
            this.cheOnlyVirtual.Size = new System.Drawing.Size(171, 17);
            this.cheOnlyVirtual.TabIndex = 2;
            this.cheOnlyVirtual.Text = "Importovat jen virtuální měření";
            // 
            // butShowLog
            // 
            this.butShowLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butShowLog.Location = new System.Drawing.Point(631, 37);
            this.butShowLog.Name = "butShowLog";
            this.butShowLog.Size = new System.Drawing.Size(42, 26);
            this.butShowLog.TabIndex = 4;
            this.butShowLog.Text = "&Log";
            this.toolTip1.SetToolTip(this.butShowLog, "Analýza importovaného souboru");
            this.butShowLog.Click += new System.EventHandler(this.butShowLog_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.labIgnored);
            this.groupBox1.Controls.Add(this.labRegFlag);
            this.groupBox1.Controls.Add(this.labParallelOrder);
            this.groupBox1.Controls.Add(this.labInvalid);
            this.groupBox1.Controls.Add(this.labUnknown);
            this.groupBox1.Controls.Add(this.labMissingRegistration);
            this.groupBox1.Controls.Add(this.labTranslate);
            this.groupBox1.Controls.Add(this.labImport);
            this.groupBox1.Controls.Add(this.labMethod);
            this.groupBox1.Controls.Add(this.labDate);
            this.groupBox1.Controls.Add(this.labRegistration);
            this.groupBox1.Controls.Add(this.labComponent);
            this.groupBox1.Location = new System.Drawing.Point(8, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(432, 61);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Legenda";
            // 
            // labIgnored
            // 
            this.labIgnored.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labIgnored.Location = new System.Drawing.Point(358, 39);
            this.labIgnored.Name = "labIgnored";
            this.labIgnored.Size = new System.Drawing.Size(64, 16);
            this.labIgnored.TabIndex = 11;
            this.labIgnored.Text = "Ignorováno";
            this.labIgnored.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labIgnored, "Ignorovaná hodnota, neimportuje se");
            // 
            // labRegFlag
            // 
            this.labRegFlag.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labRegFlag.Location = new System.Drawing.Point(358, 15);
            this.labRegFlag.Name = "labRegFlag";
            this.labRegFlag.Size = new System.Drawing.Size(64, 16);
            this.labRegFlag.TabIndex = 10;
            this.labRegFlag.Text = "RegFlag!";
            this.labRegFlag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labRegFlag, "Pro registraci nejsou povoleny flagy");
            // 
            // labParallelOrder
            // 
            this.labParallelOrder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labParallelOrder.Location = new System.Drawing.Point(148, 16);
            this.labParallelOrder.Name = "labParallelOrder";
            this.labParallelOrder.Size = new System.Drawing.Size(64, 16);
            this.labParallelOrder.TabIndex = 9;
            this.labParallelOrder.Text = "Par.měření";
            this.labParallelOrder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labParallelOrder, "Identifikátor paralelního měření");
            // 
            // labInvalid
            // 
            this.labInvalid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labInvalid.Location = new System.Drawing.Point(288, 16);
            this.labInvalid.Name = "labInvalid";
            this.labInvalid.Size = new System.Drawing.Size(64, 16);
            this.labInvalid.TabIndex = 8;
            this.labInvalid.Text = "Převod!";
            this.labInvalid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labInvalid, "Hodnotu nelze převést na číslo,\r\nnebo text obsahuje neexistující flag");
            // 
            // labUnknown
            // 
            this.labUnknown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labUnknown.Location = new System.Drawing.Point(288, 39);
            this.labUnknown.Name = "labUnknown";
            this.labUnknown.Size = new System.Drawing.Size(64, 16);
            this.labUnknown.TabIndex = 7;
            this.labUnknown.Text = "Neznámé";
            this.labUnknown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labUnknown, "Neznámá data");
            // 
            // labMissingRegistration
            // 
            this.labMissingRegistration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labMissingRegistration.Location = new System.Drawing.Point(218, 39);
            this.labMissingRegistration.Name = "labMissingRegistration";
            this.labMissingRegistration.Size = new System.Drawing.Size(64, 16);
            this.labMissingRegistration.TabIndex = 6;
            this.labMissingRegistration.Text = "Registrace!";
            this.labMissingRegistration.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labMissingRegistration, "Neexistující registrace");
            // 
            // labTranslate
            // 
            this.labTranslate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labTranslate.Location = new System.Drawing.Point(218, 16);
            this.labTranslate.Name = "labTranslate";
            this.labTranslate.Size = new System.Drawing.Size(64, 16);
            this.labTranslate.TabIndex = 5;
            this.labTranslate.Text = "Převod";
            this.labTranslate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labTranslate, "Importovaná převedená hodnota");
            // 
            // labImport
            // 
            this.labImport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labImport.Location = new System.Drawing.Point(148, 39);
            this.labImport.Name = "labImport";
            this.labImport.Size = new System.Drawing.Size(64, 16);
            this.labImport.TabIndex = 4;
            this.labImport.Text = "Import";
            this.labImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labImport, "Importovaná hodnota\r\nnebo flag");
            // 
            // labMethod
            // 
            this.labMethod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labMethod.Location = new System.Drawing.Point(78, 39);
            this.labMethod.Name = "labMethod";
            this.labMethod.Size = new System.Drawing.Size(64, 16);
            this.labMethod.TabIndex = 3;
            this.labMethod.Text = "Metoda";
            this.labMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labMethod, "Existující metoda");
            // 
            // labDate
            // 
            this.labDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labDate.Location = new System.Drawing.Point(78, 16);
            this.labDate.Name = "labDate";
            this.labDate.Size = new System.Drawing.Size(64, 16);
            this.labDate.TabIndex = 2;
            this.labDate.Text = "Datum";
            this.labDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labDate, "Platný datum");
            // 
            // labRegistration
            // 
            this.labRegistration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labRegistration.Location = new System.Drawing.Point(8, 39);
            this.labRegistration.Name = "labRegistration";
            this.labRegistration.Size = new System.Drawing.Size(64, 16);
            this.labRegistration.TabIndex = 1;
            this.labRegistration.Text = "Registrace";
            this.labRegistration.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labRegistration, "Existující měřicí program");
            // 
            // labComponent
            // 
            this.labComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labComponent.Location = new System.Drawing.Point(8, 16);
            this.labComponent.Name = "labComponent";
            this.labComponent.Size = new System.Drawing.Size(64, 16);
            this.labComponent.TabIndex = 0;
            this.labComponent.Text = "Veličina";
            this.labComponent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labComponent, "Existující veličina");
            // 
            // butExit
            // 
            this.butExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butExit.Location = new System.Drawing.Point(742, 37);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(57, 25);
            this.butExit.TabIndex = 6;
            this.butExit.Text = "&Zavřít";
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // butTranslate
            // 
            this.butTranslate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butTranslate.Location = new System.Drawing.Point(631, 5);
            this.butTranslate.Name = "butTranslate";
            this.butTranslate.Size = new System.Drawing.Size(168, 26);
            this.butTranslate.TabIndex = 3;
            this.butTranslate.Text = "Nastavení &převodů…";
            this.toolTip1.SetToolTip(this.butTranslate, "Nastavit převod datumů a hodnot");
            this.butTranslate.Click += new System.EventHandler(this.butTranslate_Click);
            // 
            // butImport
            // 
            this.butImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butImport.Location = new System.Drawing.Point(679, 37);
            this.butImport.Name = "butImport";
            this.butImport.Size = new System.Drawing.Size(57, 25);
            this.butImport.TabIndex = 5;
            this.butImport.Text = "&Import";
            this.butImport.Click += new System.EventHandler(this.butImport_Click);
            // 
            // cheRewrite
            // 
            this.cheRewrite.AutoSize = true;
            this.cheRewrite.Location = new System.Drawing.Point(446, 11);
            this.cheRewrite.Name = "cheRewrite";
            this.cheRewrite.Size = new System.Drawing.Size(133, 17);
            this.cheRewrite.TabIndex = 0;
            this.cheRewrite.Text = "Přepsat existující data";
            // 
            // cheOnlySelected
            // 
            this.cheOnlySelected.AutoSize = true;
            this.cheOnlySelected.Location = new System.Drawing.Point(446, 28);
            this.cheOnlySelected.Name = "cheOnlySelected";
            this.cheOnlySelected.Size = new System.Drawing.Size(134, 17);
            this.cheOnlySelected.TabIndex = 1;
            this.cheOnlySelected.Text = "Importovat jen vybrané";
            // 
            // frmImportHromadny
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.butExit;
            this.ClientSize = new System.Drawing.Size(806, 382);
            this.Controls.Add(this.lisXLS);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this.panBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(696, 200);
            this.Name = "frmImportHromadny";
            this.realPosition2.SetRestoreLocation(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hromadný import";
            this.Load += new System.EventHandler(this.frmImportUsti_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmImportUsti_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.lisXLS)).EndInit();
            this.panTop.ResumeLayout(false);
            this.panTop.PerformLayout();
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
