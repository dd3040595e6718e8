/*
 * Loads a spreadsheet (.xls, .xlsx, .xlsm) or a semicolon-separated text file into a grid, marks
 * which cells can be imported, and imports them on request. Loading goes through LoadSrazky and
 * ActionAfterLoad, which end in Rescan. Rescan resets every cell style, then runs the Show* checks
 * in a fixed order; each check fills shared hashtables of recognised columns or rows that the
 * later checks read. ShowValidValue turns matching cells into ImportPack objects, ShowValidFlag
 * attaches flags to those packs, and butImport_Click writes them. After loading, grid row 1 holds
 * the file's header texts and row 2 holds the method abbreviations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using IDEA;

namespace ManualDataImporter
{
	public class frmImportSrazky : System.Windows.Forms.Form
	{
        private readonly string[] ColAlphabet = new string[] {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
			"N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};

        // Maximum tabulka
		private const int MaxSupportedColCount = 26 * 26 + 26;

		// Filtr pro otevření souboru
		private const string FileMask = "Soubory Microsoft Excel|*.xls;*.xlsx;*.xlsm|CSV (oddělený středníkem)|*.csv|Všechny soubory|*.*";

		// Pravidla pro import
		private ImportRules _ImportRules = null;
		/// <summary>
		/// Supplies the measuring programmes, flag and value-type collections and sampling
		/// intervals that every check matches against.
		/// </summary>
		private CApplication _Application = null;

		/// <summary>
		/// Used as a set of grid column indices, with key and value both the index. It holds the
		/// columns whose header matches a known component abbreviation and is rebuilt on every
		/// Rescan.
		/// </summary>
		private Hashtable m_ComponentColColl = null;
		/// <summary>
		/// Set of column indices whose header is a component abbreviation followed by the flag
		/// suffix.
		/// </summary>
		private Hashtable m_ComponentFlagColColl = null;
		/// <summary>
		/// First column whose header equals the flag-all identifier, or null when there is none.
		/// </summary>
		private Column m_FlagAllCol = null;

		/// <summary>
		/// Set of row indices whose programme cell is a known measuring programme. ShowValidValue
		/// and ShowValidFlag visit only these rows.
		/// </summary>
		private Hashtable m_MeasPrgRowColl = null;
		private Column m_MeasPrgCol = null;

		/// <summary>
		/// Set of rows whose parallel-order cell parses as an integer. It stays empty when the
		/// column is absent, so no row qualifies for import.
		/// </summary>
		private Hashtable m_ParallelOrderRowColl = null;
		private Column m_ParallelOrderCol = null;

		/// <summary>
		/// Set of rows whose date cell DateTranslateRule can parse. The value is parsed again when
		/// packs are built.
		/// </summary>
		private Hashtable m_DateRowColl = null;
		private Column m_DateCol = null;

		/// <summary>
		/// Set of columns whose cell in the method row (grid row 2) is a known method.
		/// </summary>
		private Hashtable m_MethodColColl = null;
		/// <summary>
		/// Set of rows whose interval cell both parses as CInterval and is listed in the
		/// application's sampling intervals.
		/// </summary>
		private Hashtable m_SamplingIntervalRowColl = null;
		private Column m_SamplingIntervalCol = null;


		/// <summary>
		/// Packs built by ShowValidValue and given flags by UpdateFlag; butImport_Click imports
		/// them. LoadSrazky sets this to null, and it stays null until ShowValidValue's
		/// prerequisites are met.
		/// </summary>
		private List<ImportPack> m_ImportPackColl = null;
        /// <summary>
        /// Cleared at the start of each Rescan and filled by the checks; the Log button shows its
        /// text.
        /// </summary>
        private RescanStatistic _RescanStatistic = new RescanStatistic();

		/// <summary>
		/// Error codes taken from the application in the internal constructor and passed to the
		/// translation settings dialog.
		/// </summary>
		private CDataErrorCodeColl m_DataErrorCodeColl = null;

		private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Data grid; after a load, row 0 and column 0 are fixed and hold column captions and row
        /// numbers.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid lisXLS;
		private IDEA.Forms.RealPosition realPosition2;
		private System.Windows.Forms.Panel panTop;
		private System.Windows.Forms.Label texFilename;
		private System.Windows.Forms.Button butOpenFile;
		private System.Windows.Forms.Label labFilename;
		private System.Windows.Forms.Panel panBottom;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labParallelOrder;
		private System.Windows.Forms.Label labInvalid;
		private System.Windows.Forms.Label labUnknown;
		private System.Windows.Forms.Label labMissingRegistration;
		private System.Windows.Forms.Label labTranslate;
		private System.Windows.Forms.Label labImport;
		private System.Windows.Forms.Label labMethod;
		private System.Windows.Forms.Label labDate;
		private System.Windows.Forms.Label labRegistration;
		private System.Windows.Forms.Label labComponent;
		private System.Windows.Forms.Button butExit;
		private System.Windows.Forms.Button butTranslate;
		private System.Windows.Forms.Button butImport;
		private System.Windows.Forms.CheckBox cheRewrite;
		private System.Windows.Forms.CheckBox cheOnlySelected;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.Label labSamplingInterval;
		private System.Windows.Forms.Label labRegFlag;
		private System.Windows.Forms.Button butShowLog;
		private System.Windows.Forms.Label labIgnored;
		private System.Windows.Forms.Label labSubstitutedValue;
		private System.Windows.Forms.CheckBox cheOnlyVirtual;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container was passed to the tooltip and position helper constructors, so
				// disposing it also releases those.
				if(components != null)
					components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSrazky));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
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
            this.butTranslate = new System.Windows.Forms.Button();
            this.labSamplingInterval = new System.Windows.Forms.Label();
            this.labRegFlag = new System.Windows.Forms.Label();
            this.butShowLog = new System.Windows.Forms.Button();
            this.labIgnored = new System.Windows.Forms.Label();
            this.labSubstitutedValue = new System.Windows.Forms.Label();
            this.lisXLS = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.realPosition2 = new IDEA.Forms.RealPosition(this.components);
            this.panTop = new System.Windows.Forms.Panel();
            this.texFilename = new System.Windows.Forms.Label();
            this.butOpenFile = new System.Windows.Forms.Button();
            this.labFilename = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.cheOnlyVirtual = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butExit = new System.Windows.Forms.Button();
            this.butImport = new System.Windows.Forms.Button();
            this.cheRewrite = new System.Windows.Forms.CheckBox();
            this.cheOnlySelected = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.lisXLS)).BeginInit();
            this.panTop.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 20;
            // 
            // labParallelOrder
            // 
            this.labParallelOrder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labParallelOrder.Location = new System.Drawing.Point(152, 16);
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
            this.labInvalid.Location = new System.Drawing.Point(296, 16);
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
            this.labUnknown.Location = new System.Drawing.Point(439, 16);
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
            this.labMissingRegistration.Location = new System.Drawing.Point(296, 40);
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
            this.labTranslate.Location = new System.Drawing.Point(224, 16);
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
            this.labImport.Location = new System.Drawing.Point(152, 40);
            this.labImport.Name = "labImport";
            this.labImport.Size = new System.Drawing.Size(64, 16);
            this.labImport.TabIndex = 4;
            this.labImport.Text = "Import";
            this.labImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labImport, "Importovaná hodnota");
            // 
            // labMethod
            // 
            this.labMethod.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labMethod.Location = new System.Drawing.Point(80, 40);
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
            this.labDate.Location = new System.Drawing.Point(80, 16);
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
            this.labRegistration.Location = new System.Drawing.Point(8, 40);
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
            // butTranslate
            // 
            this.butTranslate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butTranslate.Location = new System.Drawing.Point(713, 8);
            this.butTranslate.Name = "butTranslate";
            this.butTranslate.Size = new System.Drawing.Size(164, 26);
            this.butTranslate.TabIndex = 3;
            this.butTranslate.Text = "Nastavení &převodů…";
            this.toolTip1.SetToolTip(this.butTranslate, "Nastavit převod datumů a hodnot");
            this.butTranslate.Click += new System.EventHandler(this.butTranslate_Click);
            // 
            // labSamplingInterval
            // 
            this.labSamplingInterval.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labSamplingInterval.Location = new System.Drawing.Point(224, 40);
            this.labSamplingInterval.Name = "labSamplingInterval";
            this.labSamplingInterval.Size = new System.Drawing.Size(64, 16);
            this.labSamplingInterval.TabIndex = 10;
            this.labSamplingInterval.Text = "Interval";
            this.labSamplingInterval.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labSamplingInterval, "Interval vzorkování");
            // 
            // labRegFlag
            // 
            this.labRegFlag.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labRegFlag.Location = new System.Drawing.Point(368, 16);
            this.labRegFlag.Name = "labRegFlag";
            this.labRegFlag.Size = new System.Drawing.Size(64, 16);
            this.labRegFlag.TabIndex = 11;
            this.labRegFlag.Text = "RegFlag!";
            this.labRegFlag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labRegFlag, "Pro registraci nejsou povoleny flagy");
            // 
            // butShowLog
            // 
            this.butShowLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butShowLog.Location = new System.Drawing.Point(713, 40);
            this.butShowLog.Name = "butShowLog";
            this.butShowLog.Size = new System.Drawing.Size(42, 28);
            this.butShowLog.TabIndex = 4;
            this.butShowLog.Text = "&Log";
            this.toolTip1.SetToolTip(this.butShowLog, "Analýza importovaného souboru");
            this.butShowLog.Click += new System.EventHandler(this.butShowLog_Click);
            // 
            // labIgnored
            // 
            this.labIgnored.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labIgnored.Location = new System.Drawing.Point(368, 40);
            this.labIgnored.Name = "labIgnored";
            this.labIgnored.Size = new System.Drawing.Size(64, 16);
            this.labIgnored.TabIndex = 12;
            this.labIgnored.Text = "Ignorováno";
            this.labIgnored.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labIgnored, "Ignorovaná hodnota, neimportuje se");
            // 
            // labSubstitutedValue
            // 
            this.labSubstitutedValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labSubstitutedValue.Location = new System.Drawing.Point(438, 40);
            this.labSubstitutedValue.Name = "labSubstitutedValue";
            this.labSubstitutedValue.Size = new System.Drawing.Size(64, 16);
            this.labSubstitutedValue.TabIndex = 13;
            this.labSubstitutedValue.Text = "Subst.";
            this.labSubstitutedValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labSubstitutedValue, "Hodnota byla nahrazena hodnotou\r\npodle některého ze zadaných substitučních\r\npravi" +
        "del.");
            // 
            // lisXLS
            // 
            this.lisXLS.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.lisXLS.AllowEditing = false;
            this.lisXLS.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.lisXLS.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.lisXLS.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.lisXLS.ContextMenu = this.contextMenu1;
            this.lisXLS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lisXLS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lisXLS.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.lisXLS.Location = new System.Drawing.Point(0, 35);
            this.lisXLS.Name = "lisXLS";
            this.lisXLS.Rows.Count = 0;
            this.lisXLS.Rows.DefaultSize = 19;
            this.lisXLS.Rows.Fixed = 0;
            this.lisXLS.Size = new System.Drawing.Size(885, 275);
            this.lisXLS.StyleInfo = resources.GetString("lisXLS.StyleInfo");
            this.lisXLS.TabIndex = 1;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopy});
            // 
            // mnuCopy
            // 
            this.mnuCopy.Index = 0;
            this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.mnuCopy.Text = "&Kopírovat";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.texFilename);
            this.panTop.Controls.Add(this.butOpenFile);
            this.panTop.Controls.Add(this.labFilename);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(885, 35);
            this.panTop.TabIndex = 0;
            // 
            // texFilename
            // 
            this.texFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.texFilename.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.texFilename.Location = new System.Drawing.Point(88, 8);
            this.texFilename.Name = "texFilename";
            this.texFilename.Size = new System.Drawing.Size(765, 20);
            this.texFilename.TabIndex = 1;
            // 
            // butOpenFile
            // 
            this.butOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butOpenFile.Location = new System.Drawing.Point(857, 8);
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
            this.panBottom.Location = new System.Drawing.Point(0, 310);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(885, 72);
            this.panBottom.TabIndex = 2;
            // 
            // cheOnlyVirtual
            // 
            this.cheOnlyVirtual.AutoSize = true;
            this.cheOnlyVirtual.Location = new System.Drawing.Point(530, 47);
            this.cheOnlyVirtual.Name = "cheOnlyVirtual";
            this.cheOnlyVirtual.Size = new System.Drawing.Size(171, 17);
            this.cheOnlyVirtual.TabIndex = 2;
            this.cheOnlyVirtual.Text = "Importovat jen virtuální měření";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labSubstitutedValue);
            this.groupBox1.Controls.Add(this.labIgnored);
            this.groupBox1.Controls.Add(this.labRegFlag);
            this.groupBox1.Controls.Add(this.labSamplingInterval);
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
            this.groupBox1.Size = new System.Drawing.Size(509, 64);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Legenda";
            // 
            // butExit
            // 
            this.butExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butExit.Location = new System.Drawing.Point(822, 40);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(55, 28);
            this.butExit.TabIndex = 6;
            this.butExit.Text = "&Zavřít";
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // butImport
            // 
            this.butImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butImport.Location = new System.Drawing.Point(761, 40);
            this.butImport.Name = "butImport";
            this.butImport.Size = new System.Drawing.Size(55, 28);
            this.butImport.TabIndex = 5;
            this.butImport.Text = "&Import";
            this.butImport.Click += new System.EventHandler(this.butImport_Click);
            // 
            // cheRewrite
            // 
            this.cheRewrite.AutoSize = true;
            this.cheRewrite.Location = new System.Drawing.Point(530, 11);
            this.cheRewrite.Name = "cheRewrite";
            this.cheRewrite.Size = new System.Drawing.Size(133, 17);
            this.cheRewrite.TabIndex = 0;
            this.cheRewrite.Text = "Přepsat existující data";
            // 
            // cheOnlySelected
            // 
            this.cheOnlySelected.AutoSize = true;
            this.cheOnlySelected.Location = new System.Drawing.Point(530, 29);
            this.cheOnlySelected.Name = "cheOnlySelected";
            this.cheOnlySelected.Size = new System.Drawing.Size(134, 17);
            this.cheOnlySelected.TabIndex = 1;
            this.cheOnlySelected.Text = "Importovat jen vybrané";
            // 
            // frmImportSrazky
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.butExit;
            this.ClientSize = new System.Drawing.Size(885, 382);
            this.Controls.Add(this.lisXLS);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.panTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmImportSrazky";
            this.realPosition2.SetRestoreLocation(this, true);
            this.Text = "Hromadný import srážek";
            this.Load += new System.EventHandler(this.frmImportSrazky_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmImportSrazky_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.lisXLS)).EndInit();
            this.panTop.ResumeLayout(false);
            this.panTop.PerformLayout();
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		public frmImportSrazky()
		{
            // Must run first, because the styles below are added to the lisXLS grid it creates.
            InitializeComponent();

			// Nastavení default stylu
			lisXLS.Styles.Normal.ForeColor = Color.DarkGray;

			// Datum platný
			CellStyle csDate = lisXLS.Styles.Add("DATE");
			// Each style registered here is later fetched by its string name in the Show* checks
			// and in SetLabelAsStyle. Renaming one means changing every lookup.
			csDate.BackColor = Color.SkyBlue;
			csDate.ForeColor = Color.Black;
			csDate.Format = "";

			// Veličina existující
			CellStyle csComponent = lisXLS.Styles.Add("COMPONENT");
			csComponent.BackColor = Color.Gold;
			csComponent.ForeColor = Color.Black;

			// Vlajky hodnoty veličin
			CellStyle csComponentFlag = lisXLS.Styles.Add("COMPONENT_FLAG");
			csComponentFlag.BackColor = Color.Yellow;
			csComponentFlag.ForeColor = Color.Black;

			// Všechny vlajky hodnoty veličin
			CellStyle csCompFlagAll = lisXLS.Styles.Add("ALL_COMPONENT_FLAG");
			csCompFlagAll.BackColor = Color.LightYellow;
			csCompFlagAll.ForeColor = Color.Black;
			csCompFlagAll.Font = new Font(csCompFlagAll.Font, FontStyle.Bold);

			// Všechny vlajky hodnoty veličin
			CellStyle csCompFlagAllValue = lisXLS.Styles.Add("ALL_COMPONENT_FLAG_VALUE");
			csCompFlagAllValue.BackColor = Color.LightYellow;
			csCompFlagAllValue.ForeColor = Color.Black;

			// Metoda existující
			CellStyle csMethod = lisXLS.Styles.Add("METHOD");
			csMethod.BackColor = Color.DarkGray;
			csMethod.ForeColor = Color.Black;

			// Registrace existující
			CellStyle csMeasPrg = lisXLS.Styles.Add("MEAS_PRG");
			csMeasPrg.BackColor = Color.Chocolate;
			csMeasPrg.ForeColor = Color.Black;

			// Paralelní chod existující
			CellStyle csParallelOrder = lisXLS.Styles.Add("PARALLEL_ORDER");
			csParallelOrder.BackColor = Color.SandyBrown;
			csParallelOrder.ForeColor = Color.Black;

			// Správně převedená hodnota
			CellStyle csCorrectValue = lisXLS.Styles.Add("CORRECT_VALUE");
			csCorrectValue.ForeColor = Color.Green;
			csCorrectValue.Font = new Font(csCorrectValue.Font, FontStyle.Bold);

			// Nahrazená substitucí
			CellStyle csSubstitutedValue = lisXLS.Styles.Add("SUBSTITUTED_VALUE");
			csSubstitutedValue.ForeColor = Color.Green;
			csSubstitutedValue.BackColor = Color.LightGreen;
			csSubstitutedValue.Font = new Font(csSubstitutedValue.Font, FontStyle.Bold);

			// Ignorovaná hodnota
			CellStyle csIgnoredValue = lisXLS.Styles.Add("IGNORED_VALUE");
			csIgnoredValue.BackColor = Color.LightGray;
			csIgnoredValue.ForeColor = Color.Black;

			// Převedená hodnota
			CellStyle csTranslateValue = lisXLS.Styles.Add("TRANSLATE_VALUE");
			csTranslateValue.ForeColor = Color.Red;
			csTranslateValue.Font = new Font(csTranslateValue.Font, FontStyle.Bold);

			// Neplatná převedená hodnota
			CellStyle csInvalidValue = lisXLS.Styles.Add("INVALID_VALUE");
			csInvalidValue.ForeColor = Color.White;
			csInvalidValue.BackColor = Color.Red;	

			// Interval vzorkování
			CellStyle csSamplingInterval = lisXLS.Styles.Add("SAMPLING_INTERVAL");
			csSamplingInterval.ForeColor = Color.Black;
			csSamplingInterval.BackColor = Color.Plum;	

			// Chybějící registrace
			CellStyle csMissingRegistration = lisXLS.Styles.Add("MISSING_REGISTRATION");
			csMissingRegistration.ForeColor = Color.Chocolate;

			// Požadavek na importovaný flag pro registraci bez flagu
			CellStyle csNotFlagRegistration = lisXLS.Styles.Add("NOT_FLAG_REGISTRATION");
			csNotFlagRegistration.ForeColor = Color.Red;

            // Whole-row selection lets the user pick rows for the "import only selected" option,
            // which tests ImportPack.Source against this selection.
            lisXLS.SelectionMode = SelectionModeEnum.RowRange;
            lisXLS.FocusRect = FocusRectEnum.Heavy;

            // The legend labels copy colours and fonts from the grid styles, so they must run
            // after the styles are created.
            SetLabelAsStyle(labComponent, "COMPONENT");
            SetLabelAsStyle(labRegistration, "MEAS_PRG");
            SetLabelAsStyle(labParallelOrder, "PARALLEL_ORDER");
            SetLabelAsStyle(labDate, "DATE");
            SetLabelAsStyle(labMethod, "METHOD");
            SetLabelAsStyle(labSamplingInterval, "SAMPLING_INTERVAL");

            SetLabelAsStyle(labImport, "CORRECT_VALUE");
            SetLabelAsStyle(labTranslate, "TRANSLATE_VALUE");
            SetLabelAsStyle(labMissingRegistration, "MISSING_REGISTRATION");
            SetLabelAsStyle(labUnknown, "NORMAL");
            SetLabelAsStyle(labInvalid, "INVALID_VALUE");
            SetLabelAsStyle(labRegFlag, "NOT_FLAG_REGISTRATION");
            SetLabelAsStyle(labIgnored, "IGNORED_VALUE");
            SetLabelAsStyle(labSubstitutedValue, "SUBSTITUTED_VALUE");
        }

		internal frmImportSrazky(ImportRules importRules, CApplication application): this()
		{
			// Nastavení importRules
			_ImportRules = importRules;
			_Application = application;
			// Cached so GoTranslateSetting can pass it to the settings dialog.
			m_DataErrorCodeColl = _Application.DataErrorCodeColl;
			
			// Formát data ...
			if(_ImportRules.DateTranslateRule.DateFormat == DateTranslateRule.DateFormatEnum.Separate)
			{
				// A Separate date format is replaced by DMR before any date is parsed. The
				// passed-in rules object itself is changed, so the change remains after the form
				// closes.
				_ImportRules.DateTranslateRule.DateFormat = DateTranslateRule.DateFormatEnum.DMR;
			}

			// frmImportSrazky_Load reopens this file if it still exists; otherwise it asks for
			// one.
			texFilename.Text = _ImportRules.LastImportedFile;
            // GetRegistration receives this checkbox's state, so toggling it changes which
            // registrations match and needs a full rescan.
            cheOnlyVirtual.CheckedChanged += delegate(object sender, EventArgs args)
            {
                Rescan();
            };
        }

        /// <summary>
        /// Copies a grid style's colours and font onto a legend label.
        /// </summary>
        private void SetLabelAsStyle(Label label, string styleName)
        {
            CellStyle cs = lisXLS.Styles[styleName];
            label.ForeColor = cs.ForeColor;
            label.BackColor = cs.BackColor;
            label.Font = cs.Font;
        }

		/// <summary>
		/// Collects the distinct header texts from row Rows.Fixed that are not known component
		/// abbreviations, skipping the row-number column. It passes them to the translation
		/// settings dialog and rescans afterwards so changed rules take effect. For example,
		/// unknown headers "X", "X", "Y" give the list ["X", "Y"]. An empty header is added once,
		/// like any other unknown text.
		/// </summary>
		private void GoTranslateSetting()
		{		
			// Ziskani odchylnych kodu
			List<string> givenAbbrevColl = new List<string>();
			Hashtable componentAbbrevColl = _Application.MeasuringProgramColl.GetComponentAbbrevColl();
			int fixedRow = lisXLS.Rows.Fixed;	

			// Projdi sloupce tabulky vzorku
            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				if (col.Index > 0)
				{
					// Precti kod veliciny
					string abbrev = Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim();
						
					if (!componentAbbrevColl.ContainsKey(abbrev) && !givenAbbrevColl.Contains(abbrev))
					{
						// Veliciny zatim nebyla zpracovana
						givenAbbrevColl.Add(abbrev);
					}
				}
			}
			
			// Nastaveni prevodu
			frmTranslateSetting tranSetting = new frmTranslateSetting(_Application, _Application.ImportRulesSrazky, givenAbbrevColl, m_DataErrorCodeColl, false);
			// The dialog is modal, so Rescan below runs only after the user closes it.
			tranSetting.ShowDialog(this);				

			// Aktualizace kontrolky		
            Rescan();
		}

		/// <summary>
		/// Načte data z XLS tabulky
		/// </summary>
		/// <param name="fileName"></param>
		private void LoadSrazky(string fileName)
		{
			// Any exception from opening or parsing the file is shown in a message box. The cursor
			// is restored after the catch in both cases.
			try
			{
				Cursor = Cursors.WaitCursor;
				// Stays disabled unless ShowValidValue later produces at least one pack.
				butImport.Enabled = false;

				// Reset pomocnych kolekci
				m_ComponentColColl = null;
				m_ComponentFlagColColl = null;
				m_FlagAllCol = null;
				m_MeasPrgRowColl = null;
				m_MeasPrgCol = null;
				m_ParallelOrderRowColl = null;
				m_ParallelOrderCol = null;
				m_DateRowColl = null;
				m_DateCol = null;
				m_MethodColColl = null;
				m_SamplingIntervalRowColl = null;
				m_SamplingIntervalCol = null;
				
				m_ImportPackColl = null;

				// Reseting
				lisXLS.Rows.Count = 0;
				lisXLS.Cols.Count = 0;
				// The file name is stored before loading, so it is kept even if the load throws.
				_ImportRules.LastImportedFile = fileName;

				// Load data from file
				string extension = Path.GetExtension(fileName).ToUpper();
                // The extension is compared in upper case, so ".Xlsx" also matches. Every other
                // extension goes through the semicolon text reader.
                if (extension == ".XLS" || extension == ".XLSX" || extension == ".XLSM")
				{
					string[] sheetNames = lisXLS.LoadExcelSheetNames(fileName);
					// If the user cancels sheet selection, nothing is loaded and the grid stays
					// empty, because ActionAfterLoad is not called.
					if (sheetNames.Length > 1)
					{
						// Vyber sheetu
						frmSelectXLSSheet frmSelect = new frmSelectXLSSheet(sheetNames);
						if (frmSelect.ShowDialog() == DialogResult.OK)
						{
                            lisXLS.LoadExcel(fileName, frmSelect.SheetName);
							ActionAfterLoad();
						}
					}
					else
					{
						// Jeden list XLS
                        lisXLS.LoadExcel(fileName);
						ActionAfterLoad();
					}
				}
				else
				{
					// Text files get the same post-processing as spreadsheets.
					LoadCSV(lisXLS, fileName);
					ActionAfterLoad();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Metoda nacitajici data z CSV souboru do kontroli
		/// </summary>
		/// <param name="flexGrid">Datovy grid</param>
		/// <param name="fileName">Soubor pro load</param>
		private void LoadCSV(C1FlexGrid flexGrid, string fileName)
		{
			// Nacitani souboru s textovymi daty
            StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 64000), true);
			
			// Pomocne promenne
			string lineRead = string.Empty;
			// Tracks the widest line seen so far; the grid column count only grows, so a short
			// line leaves its trailing cells empty.
			int maximumColumns = 0;

			// Update zobrazeni gridu
			lisXLS.Redraw = false;

			// Smazani vsech dat v gridu
			lisXLS.Rows.Count = 0;
			lisXLS.Cols.Count = 0;

			// Cteni jednotlivych radek souboru
			lineRead = sr.ReadLine();
			// Each line becomes one grid row with its fields starting at column 0. For example,
			// "a;b;;c" gives four cells, the third one empty, and sets the column count to 5 if it
			// was smaller. The split ignores quotes, so a quoted semicolon still splits the field.
			while(lineRead != null)
			{				
				// Rozdeleni radky
				string[] splitRow = lineRead.Split(';');
				if (splitRow.Length > maximumColumns)
				{
					// Zmena poctu sloupcu
					maximumColumns = splitRow.Length;
					lisXLS.Cols.Count = (maximumColumns + 1);
				}

				// Pridani radku
                Row insertedRow = lisXLS.Rows.Add();

				// Nacteni dat
				int insertedCol = 0;
				foreach(string dataIn in splitRow)
				{
					// Vlozeni dat
					insertedRow[insertedCol++] = dataIn;
				}

				// Dalsi radek
				lineRead = sr.ReadLine();
			}
			// Grid repainting was switched off above and is switched back on only after the whole
			// file has been read.
			sr.Close();
			lisXLS.Redraw = true;
		}

		/// <summary>
		/// Turns the loaded data into the layout the checks expect. It inserts a fixed row 0 and a
		/// fixed column 0, so the file's first line becomes grid row 1 (headers) and its second
		/// line becomes row 2 (methods). Then it numbers rows, captions columns and runs Rescan.
		/// </summary>
		private void ActionAfterLoad()
		{
			// Zkraceni FlexGridu
			CApplication.ShrinkFlexGrid(lisXLS);

			// Pridani pevneho radku pro pomocne hlavicky
            lisXLS.Rows.Insert(0);
			lisXLS.Rows.Fixed = 1;

			// Pridani pevneho sloupce pro pomocne hlavicky
            lisXLS.Cols.Insert(0);
			lisXLS.Cols.Fixed = 1;

            // Nastaveni defaultni sirky sloupce pro pomocne hlavicky
            lisXLS.Cols[0].Width = 30;

			// Design pevnych sloupcu
			lisXLS.Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;
            lisXLS.Styles.Fixed.Border.Style = BorderStyleEnum.Raised;
            // Minimum row height is 1.3 times the font height, rounded by Convert.ToInt32. A
            // height of 13 gives 16.9, which becomes 17.
            lisXLS.Rows.MinSize = Convert.ToInt32((lisXLS.Styles.Normal.Font.GetHeight() * 1.3));

			foreach(Row row in lisXLS.Rows)
			{
				// Row numbers match grid indices, so the header line shows as 1.
				row[0] = row.Index;
			}

			// Vypocet nazvu sloupce
            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				// Captions come from the zero-based data-column index; the row-number column
				// passes -1.
				col.Caption = CApplication.GetColName(col.Index - 1);
			}

            // Realna velikost sloupcu
            lisXLS.AutoSizeCols(0);

            // Rescan
            Rescan();

            // Focus na exportni tabulku
            lisXLS.Focus();
        }

		/// <summary>
		/// Marks the component columns in header row 1. The check runs only when that row exists,
		/// so an empty grid leaves an empty set rather than null, which later checks depend on.
		/// </summary>
		private void ShowColForComponent()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			m_ComponentColColl = new Hashtable(100);
			
			if (fixedRow < lisXLS.Rows.Count)
			{
				Hashtable dicAbbrev =  _Application.MeasuringProgramColl.GetComponentAbbrevColl();

                foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
				{
					string abbrev = Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim();
					if (dicAbbrev.ContainsKey(abbrev))
					{
						// Each column index is added once per pass, so Hashtable.Add cannot meet a
						// duplicate key here.
						m_ComponentColColl.Add(col.Index, col.Index);

						// Nastaveni stylu bunek pro data
						lisXLS.SetCellStyle(fixedRow, col.Index, lisXLS.Styles["COMPONENT"]);

						// Statistika
						_RescanStatistic.AddComponent();
					}
				}
			}
		}
		
		private void ShowColForComponentFlag()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			// An empty suffix disables flag-column detection entirely; the set stays empty.
			string suffixFlagAbbrev = _ImportRules.ColumnIdentifierColl["flagIdentifier"].ColumnName;

			m_ComponentFlagColColl = new Hashtable(100);
			
			if (fixedRow < lisXLS.Rows.Count
				&& !string.IsNullOrEmpty(suffixFlagAbbrev))
			{
				Hashtable dicAbbrev =  _Application.MeasuringProgramColl.GetComponentAbbrevColl();

                foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
				{
					// Strips the suffix from the header and requires the rest to be a known
					// component abbreviation.
					string abbrev = GetComponentName(Convert.ToString(lisXLS.Rows[fixedRow][col.Index]), suffixFlagAbbrev);
					if (abbrev != null 
						&& dicAbbrev.ContainsKey(abbrev))
					{
						m_ComponentFlagColColl.Add(col.Index, col.Index);

						// Nastaveni stylu bunek pro data
						lisXLS.SetCellStyle(fixedRow, col.Index, lisXLS.Styles["COMPONENT_FLAG"]);

						// Statistika
						_RescanStatistic.AddComponentFlag();
					}
				}
			}
		}

		private void ShowColForAllComponentFlag()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			m_FlagAllCol = null;

            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				// Headers are trimmed and upper-cased before an exact comparison with the
				// identifier name, which is kept upper case. Only the first matching column is
				// used.
				if (Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim().ToUpper()
					== _ImportRules.ColumnIdentifierColl["flagAllIdentifier"].ColumnName)
				{
					m_FlagAllCol = col;

					// Nastaveni stylu bunek pro data
					lisXLS.SetCellStyle(fixedRow, col.Index, lisXLS.Styles["ALL_COMPONENT_FLAG"]);

					// Konec zobrazeni
					break;
				}
			}
		}

		/// <summary>
		/// Returns the header without the flag suffix, or null. The suffix is matched ignoring
		/// case, and the header must be longer than the suffix. For example, with suffix "_F", "
		/// so2_f " is trimmed to "so2_f" and returns "so2"; a header of just "_F" returns null.
		/// </summary>
		private string GetComponentName(string value, string flagSuffix)
		{
			value = value.Trim();
			if (value.EndsWith(flagSuffix, StringComparison.OrdinalIgnoreCase) && value.Length > flagSuffix.Length)
			{
				return value.Remove(value.Length - flagSuffix.Length);
			}
			
			// Nevyhovujici
			return null;
		}
		
		/// <summary>
		/// Finds the parallel-order column and records every row whose cell parses as an Int32.
		/// Values that do not parse, or that overflow Int32, are silently skipped.
		/// </summary>
		private void ShowColForParallelOrder()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			m_ParallelOrderRowColl = new Hashtable(100);
			m_ParallelOrderCol = null;

            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				// Only the first matching column is used, as in the other identifier lookups.
				if (Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim().ToUpper()
					== _ImportRules.ColumnIdentifierColl["parallelOrderIdentifier"].ColumnName)
				{
					m_ParallelOrderCol = col;
					break;
				}
			}
			
			if (m_ParallelOrderCol != null)
			{
                foreach (C1.Win.C1FlexGrid.Row row in lisXLS.Rows)
				{
					string value = Convert.ToString(row[m_ParallelOrderCol.Index]);
					if (value.Length > 0)
					{
						try
						{	
							Convert.ToInt32(value);
							m_ParallelOrderRowColl.Add(row.Index, row.Index);

							// Nastaveni stylu bunek pro data
							lisXLS.SetCellStyle(row.Index, m_ParallelOrderCol.Index, lisXLS.Styles["PARALLEL_ORDER"]);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the date column and records the rows whose text DateTranslateRule.Translate
		/// accepts. Parse failures are counted in the statistic.
		/// </summary>
		private void ShowValidDateTime()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			m_DateRowColl = new Hashtable(100);
			m_DateCol = null;

            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				if (Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim().ToUpper()
					== _ImportRules.ColumnIdentifierColl["dateIdentifier"].ColumnName)
				{
					m_DateCol = col;
					break;
				}
			}
		
			if (m_DateCol != null)
			{	
                foreach (C1.Win.C1FlexGrid.Row row in lisXLS.Rows)
				{
					string value = Convert.ToString(row[m_DateCol.Index]);
					// The index test skips row 0 and header row 1; from row 2 on, any non-empty
					// cell is parsed.
					if (value.Length > 0 && row.Index > 1)
					{
						try
						{
							// Called only to test parsing; the result is discarded and recomputed
							// when packs are built.
							_ImportRules.DateTranslateRule.Translate(value);
							m_DateRowColl.Add(row.Index, row.Index);

							// Nastaveni stylu bunek pro data
							lisXLS.SetCellStyle(row.Index, m_DateCol.Index, lisXLS.Styles["DATE"]);
							
							// Statistika
							_RescanStatistic.AddDateTime();
						}
						catch
						{
							_RescanStatistic.AddParseErrorDateTime();
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the method row, the one just below the headers.
		/// </summary>
		private void ShowValidMeasMethod()
		{
			// Adresovani prvku
			int fixedRow = lisXLS.Rows.Fixed + 1;
			m_MethodColColl = new Hashtable(100);

 			if (fixedRow < lisXLS.Rows.Count)
			{
				// Vsechny metody z databaze 
				Hashtable dicAbbrev =  _Application.MeasuringProgramColl.GetMeasMethodAbbrevColl();

                foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
				{
					string abbrev = Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim(); 
					if (dicAbbrev.ContainsKey(abbrev))
					{
						m_MethodColColl.Add(col.Index, col.Index);					  

						// Nastaveni stylu bunek pro data
						lisXLS.SetCellStyle(fixedRow, col.Index, lisXLS.Styles["METHOD"]);

						// Statistika
						_RescanStatistic.AddMethod();
					}
					else if (m_ComponentColColl.ContainsKey(col.Index) || m_ComponentFlagColColl.ContainsKey(col.Index))
					{
						// Statistika
						_RescanStatistic.AddMissingMethod();
					}
				}
			}
		}

		/// <summary>
		/// Finds the sampling-interval column and records rows from row 2 on whose trimmed text is
		/// both parsable and registered in the application.
		/// </summary>
		private void ShowValidSamplingInterval()
		{
			int fixedRow = lisXLS.Rows.Fixed;
			m_SamplingIntervalRowColl = new Hashtable(100);
			m_SamplingIntervalCol = null;
			
            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				if (Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim().ToUpper()
					== _ImportRules.ColumnIdentifierColl["samplingIntervalIdentifier"].ColumnName)
				{
					m_SamplingIntervalCol = col;
					break;
				}
			}

			if (m_SamplingIntervalCol != null)
			{	 
                foreach (C1.Win.C1FlexGrid.Row row in lisXLS.Rows)
				{
					string value = Convert.ToString(row[m_SamplingIntervalCol.Index]).Trim();
					if (row.Index > lisXLS.Rows.Fixed && value.Length > 0)
					{							
						try
						{
							// Test na parsing
							new CInterval(value);
							// Parsing alone is not enough; the exact text must be one of the
							// application's sampling interval values.
							if (value.Length > 0 && _Application.SamplingIntervalColl.ContainsValue(value))
							{
								m_SamplingIntervalRowColl.Add(row.Index, row.Index);

								// Nastaveni stylu bunek pro data
								lisXLS.SetCellStyle(row.Index, m_SamplingIntervalCol.Index, lisXLS.Styles["SAMPLING_INTERVAL"]);
							}
						}
						catch
						{
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Finds the programme column and records the data rows whose programme is known. Other
		/// non-blank data rows are counted as missing programmes.
		/// </summary>
		private void ShowValidRegistration()
		{
			// Work with meas programs
			int fixedRow = lisXLS.Rows.Fixed;
			m_MeasPrgRowColl = new Hashtable(100);
			m_MeasPrgCol = null;

            foreach (C1.Win.C1FlexGrid.Column col in lisXLS.Cols)
			{
				string measPrgLabel = Convert.ToString(lisXLS.Rows[fixedRow][col.Index]).Trim().ToUpper(); 
		
				if (measPrgLabel == _ImportRules.ColumnIdentifierColl["measPrgIdentifier"].ColumnName)
				{
					m_MeasPrgCol = col;
					break;
				}
			}
			
			if (m_MeasPrgCol != null)
			{	
				// Registration takes Dictionary
				Hashtable dicAbbrev =  _Application.GetMeasPrgAbbrevColl();

                foreach (C1.Win.C1FlexGrid.Row row in lisXLS.Rows)
				{
					// The index test comes first and skips the header and method rows 1 and 2; row 0
					// would also fail the cast to bool. Blank rows are skipped so they do not count
					// as missing programmes.
					if (row.Index > 2 && !(bool)row.UserData)
					{
						// Unlike the other checks, the programme text is compared as read, without
						// trimming.
						string value = Convert.ToString(row[m_MeasPrgCol.Index]); 
						if (value.Length > 0 && dicAbbrev.ContainsKey(value))
						{
							m_MeasPrgRowColl.Add(row.Index, row.Index);

							// Nastaveni stylu bunek pro data
							lisXLS.SetCellStyle(row.Index, m_MeasPrgCol.Index, lisXLS.Styles["MEAS_PRG"]);

							// Statistika
							_RescanStatistic.AddMeasPrg();
						}
						else
						{
							// Statistika
							_RescanStatistic.AddMissingMeasPrg();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one ImportPack for each component cell in a fully identified row. A row is fully
		/// identified when its programme, date, parallel order and interval all passed. Without a
		/// component column, a method column, the programme, date and interval columns, and at
		/// least one valid interval, no packs are built and import is disabled.
		/// </summary>
		private void ShowValidValue()
		{
			// Test existence klicovych polozek
			if (m_ComponentColColl != null && m_ComponentColColl.Count > 0 &&
				m_MethodColColl != null && m_MethodColColl.Count > 0 &&
				m_MeasPrgCol != null &&
				m_DateCol != null && 
				m_SamplingIntervalCol != null && m_SamplingIntervalRowColl != null && m_SamplingIntervalRowColl.Count > 0)
			{	
				// Reset
				m_ImportPackColl = new List<ImportPack>();

				// Globalni nastaveni
				int defaultValueType = _Application.ValueTypeColl.DefaultValue.Id;
				int errorValueType = _Application.ValueTypeColl.ErrorValueType.Id;

				// Porovnani v zadanych rozsazich
				foreach (int rowIndex in m_MeasPrgRowColl.Values)
				{
                    C1.Win.C1FlexGrid.Row row = lisXLS.Rows[rowIndex];

					// Je presne co importovat ...
					if ( m_DateRowColl.ContainsKey(rowIndex) &&
						m_ParallelOrderRowColl.ContainsKey(rowIndex) &&
						m_SamplingIntervalRowColl.ContainsKey(rowIndex))							
					{		
						string measPrg = Convert.ToString(row[m_MeasPrgCol.Index]); 			
						int parallelOrder = Convert.ToInt32(row[m_ParallelOrderCol.Index]); 
						DateTime timeStamp = _ImportRules.DateTranslateRule.Translate(Convert.ToString(row[m_DateCol.Index]));
						CInterval interval = new CInterval(Convert.ToString(row[m_SamplingIntervalCol.Index]));

						// Porovnani v zadanych rozsazich
						foreach (int colIndex in m_ComponentColColl.Values)
						{
							// Component abbreviation and method come from fixed rows 1 and 2 of
							// the same column.
							string abbrevComponent = Convert.ToString(lisXLS.Rows[1][colIndex]).Trim(); 
							string method = Convert.ToString(lisXLS.Rows[2][colIndex]).Trim(); 
							string value = Convert.ToString(row[colIndex]).Trim(); 
                        
							// A null result means no registration matches this combination; with
							// the checkbox set, only virtual measurements are considered.
							CRegistration registration = _Application.MeasuringProgramColl.GetRegistration(measPrg, parallelOrder, method, abbrevComponent, interval, cheOnlyVirtual.Checked);
							if (registration != null)
							{
								// Překlad hodnoty do DB hodnoty
								try
								{
									string substituteString = string.Empty;
									int type;
									bool isIgnored;
									// Returns the database value together with its value type and
									// whether the text is to be ignored. An exception sends the
									// cell to the INVALID_VALUE branch below.
									double dbValue = _ImportRules.ValueTranslateRuleColl.Translate(value, defaultValueType, errorValueType, out type, out isIgnored);
									
									// Konfigurace zobrazení
									if (isIgnored)
									{
										// Default styles ...
                                        lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["IGNORED_VALUE"]);


										// Statistika
										_RescanStatistic.AddIgnoredValue();
									}
									else if (type == errorValueType)
									{
										// Je potřeba konvertovat do NULL
                                        lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["TRANSLATE_VALUE"]);

										// Statistika
										_RescanStatistic.AddTranslateValue();
									}
									else
									{
										// Default styles ...
										_RescanStatistic.AddCorrectValue();

										// Test substituce
										bool isSubstituted = false;
										// Substitution is tried only for values of a non-error
										// type. It may replace dbValue and returns the text passed
										// on to the pack. Substituted values are counted both as
										// correct and as substituted.
										dbValue = _ImportRules.ValueSubstituteRuleColl.Substitute(registration, dbValue, out isSubstituted, out substituteString);
										if (isSubstituted)
										{
											// Statistika
											_RescanStatistic.AddSubstitutedValue();

                                            lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["SUBSTITUTED_VALUE"]);
										}
										else
										{
                                            lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["CORRECT_VALUE"]);
										}
									}
									
									// Pokud hodnota nebude ignorovana, tak bude importovana ...
									if(!isIgnored)
									{
										// The source row is kept so the import can honour the
										// "only selected" option.
										m_ImportPackColl.Add(new ImportPack(registration, timeStamp, type, dbValue, substituteString, row));
									}
								}
								catch
								{
                                    lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["INVALID_VALUE"]);

									// Statistika
									_RescanStatistic.AddInvalidValue();
								}
							}
							else
							{
                                lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["MISSING_REGISTRATION"]);

								// Statistika
								_RescanStatistic.AddMissingRegistration();
							}
						}
					}
				}

				// Povoleni importu
				butImport.Enabled = (m_ImportPackColl.Count > 0);
			}
			else
			{
				butImport.Enabled = false;
			}
		}

		/// <summary>
		/// Attaches flags to the packs built by ShowValidValue, so it must run after it. It uses
		/// the same prerequisites and row filter. If there is a flag-all column but no
		/// per-component flag column, no flags are attached, because the inner loop runs over flag
		/// columns only.
		/// </summary>
		private void ShowValidFlag()
		{
			if (m_ComponentColColl != null && m_ComponentColColl.Count > 0 &&
				m_MethodColColl != null && m_MethodColColl.Count > 0 &&
				m_MeasPrgCol != null &&
				m_DateCol != null && 
				m_SamplingIntervalCol != null && m_SamplingIntervalRowColl != null && m_SamplingIntervalRowColl.Count > 0)
			{
				if ((m_FlagAllCol != null) || ((m_ComponentFlagColColl != null) && (m_ComponentFlagColColl.Count > 0)))
				{
					string suffixFlagAbbrev = _ImportRules.ColumnIdentifierColl["flagIdentifier"].ColumnName;

					// Porovnani v zadanych rozsazich
					foreach (int rowIndex in m_MeasPrgRowColl.Values)
					{
                        C1.Win.C1FlexGrid.Row row = lisXLS.Rows[rowIndex];

						// Je presne co importovat ...
						if (m_DateRowColl.ContainsKey(rowIndex) &&
							m_ParallelOrderRowColl.ContainsKey(rowIndex) &&
							m_SamplingIntervalRowColl.ContainsKey(rowIndex))							
						{		
							string measPrg = Convert.ToString(row[m_MeasPrgCol.Index]); 			
							int parallelOrder = Convert.ToInt32(row[m_ParallelOrderCol.Index]); 
							DateTime timeStamp = _ImportRules.DateTranslateRule.Translate(Convert.ToString(row[m_DateCol.Index]));
							CInterval interval = new CInterval(Convert.ToString(row[m_SamplingIntervalCol.Index]));

							// Porovnani v zadanych rozsazich
							foreach (int colIndex in m_ComponentFlagColColl.Values)
							{
								// The component name comes from stripping the flag suffix from the
								// header in row 1.
								string abbrevComponent = GetComponentName(Convert.ToString(lisXLS.Rows[1][colIndex]), suffixFlagAbbrev); 
								string method = Convert.ToString(lisXLS.Rows[2][colIndex]).Trim(); 
								string value = Convert.ToString(row[colIndex]).Trim();
								string flagAllValue = string.Empty;

								// Precteni hodnoty vseho vlajky
								if (m_FlagAllCol != null)
								{
									flagAllValue = Convert.ToString(row[m_FlagAllCol.Index]).Trim();
									if (flagAllValue.Length > 0)
									{
										// The row's common flags are appended to the column's own
										// flags. "A" with flag-all "B" becomes "A,B"; an empty
										// cell with flag-all "B" becomes ",B", which is non-empty
										// and is processed.
										value = value + "," + flagAllValue;
									}
								}
                        
								// Jen neprazdne hodnoty
								if (!string.IsNullOrEmpty(value))
								{
									CRegistration registration = _Application.MeasuringProgramColl.GetRegistration(measPrg, parallelOrder, method, abbrevComponent, interval, cheOnlyVirtual.Checked);

									// Nelze flagovat registraci, která nemá flag
									if (registration != null)
									{
										// A registration without flags cannot receive them; the
										// cell is marked and nothing is attached.
										if (!registration.IsFlag)
										{
											lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["NOT_FLAG_REGISTRATION"]);

											// Statistika
											_RescanStatistic.AddNotFlagRegistration();
										}
										else
										{
											string flagAbbrevs;

											// Konverze dle nastaveni
											if (_ImportRules.IdentifyFlagByAbbrev)
											{
												// Konverzi neřešíme
												flagAbbrevs = value;
											}
											else
											{
												// Konverze importovanych flagu na Abbrev
												flagAbbrevs = _Application.DataFlagColl.GetFlagsAsAbbrevs(value);
											}
											
											// Existence flagu ?
											if (_Application.DataFlagColl.Contains(flagAbbrevs.Split(CDataFlagColl.Separators)))
											{
												lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["CORRECT_VALUE"]);

												// Aktualizace ImportPack
												UpdateFlag(registration, timeStamp, flagAbbrevs);

												// Statistika
												_RescanStatistic.AddCorrectFlag();
											}
											else
											{
												lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["INVALID_VALUE"]);

												// Statistika
												_RescanStatistic.AddMissingFlag();
											}
										}
									}
									else
									{
                                        lisXLS.SetCellStyle(row.Index, colIndex, lisXLS.Styles["MISSING_REGISTRATION"]);

										// Statistika
										_RescanStatistic.AddMissingRegistrationForFlag();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only colours the flag-all column; it attaches no flags itself. It checks rows with a
		/// valid date, parallel order and interval, even if their programme is not recognised.
		/// </summary>
		private void ShowValidAllFlag()
		{
			if (m_FlagAllCol != null)
			{
				int flagColIndex = m_FlagAllCol.Index;

				for (int rowIndex = lisXLS.Rows.Fixed; rowIndex < lisXLS.Rows.Count; rowIndex++)
				{
                    C1.Win.C1FlexGrid.Row row = lisXLS.Rows[rowIndex];
					string value = Convert.ToString(row[flagColIndex]).Trim();
							
					if (m_DateRowColl.ContainsKey(rowIndex) &&
						m_ParallelOrderRowColl.ContainsKey(rowIndex) &&
						m_SamplingIntervalRowColl.ContainsKey(rowIndex))
					{
						string flagAbbrevs;

						// Konverze dle nastaveni
						if (_ImportRules.IdentifyFlagByAbbrev)
						{
							// Konverzi neřešíme
							flagAbbrevs = value;
						}
						else
						{
							// Konverze importovanych flagu na Abbrev
							flagAbbrevs = _Application.DataFlagColl.GetFlagsAsAbbrevs(value);
						}
							
						// Existence flagu ?
						if (_Application.DataFlagColl.Contains(flagAbbrevs.Split(CDataFlagColl.Separators)))
						{
							lisXLS.SetCellStyle(row.Index, flagColIndex, lisXLS.Styles["ALL_COMPONENT_FLAG_VALUE"]);
						}
						else
						{
							lisXLS.SetCellStyle(row.Index, flagColIndex, lisXLS.Styles["INVALID_VALUE"]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the first pack with the same registration Id and timestamp and sets its flags. If
		/// any flag is an error flag, the pack is also switched to the error value type. With no
		/// matching pack, nothing changes.
		/// </summary>
		private void UpdateFlag(CRegistration registration, DateTime timeStamp, string flags)
		{
			foreach(ImportPack ip in m_ImportPackColl)
			{
				if(ip.Registration.Id == registration.Id && ip.TimeStamp == timeStamp)
				{
					// Konfigurace flagu !!!
					if (_Application.DataFlagColl.ContainsAnyErrorFlag(flags.Split(CDataFlagColl.Separators)))
					{
						// Flag chyby !!!
						ip.SetFlags(flags, _Application.ValueTypeColl.ErrorValueType);
						_RescanStatistic.AddUpdateCorrectErrorFlag();
					}
					else
					{
						// Flag uzivatelske
						ip.SetFlags(flags);
						_RescanStatistic.AddUpdateCorrectFlag();
					}
					return;
				}
			}
		}

		/// <summary>
		/// Resets all data-cell styles and then reruns every check in dependency order. The
		/// component and flag column sets must exist before ShowValidMeasMethod. The blank-row
		/// marks must exist before ShowValidRegistration. Packs must exist before ShowValidFlag.
		/// </summary>
		private void Rescan()
		{
			_RescanStatistic.Clear();
			Cursor = Cursors.WaitCursor;
            // Starts at row 1 and column 1, so the fixed caption row and row-number column keep
            // their styles.
            for (int rowIndex = 1; rowIndex < lisXLS.Rows.Count; rowIndex++)
			{
				// Priznak prazdneho radku
				bool isFreeRow = true;

				// Reset barvy datove radky ...
                for (int colIndex = 1; colIndex < lisXLS.Cols.Count; colIndex++)
				{
                    lisXLS.SetCellStyle(rowIndex, colIndex, lisXLS.Styles.Normal);
					// A row counts as blank only if every data cell converts to an empty string.
					isFreeRow &= string.IsNullOrEmpty(Convert.ToString(lisXLS[rowIndex, colIndex]));
				}

				// Zapamatovat
                lisXLS.Rows[rowIndex].UserData = isFreeRow;
			}

			// Nezmazane značky a barvy ?
			ShowColForComponent();
			ShowColForComponentFlag();
			ShowColForAllComponentFlag();

			ShowColForParallelOrder();
			ShowValidDateTime();

			ShowValidMeasMethod();
			ShowValidSamplingInterval();
			ShowValidRegistration();

			ShowValidValue();

			ShowValidAllFlag();
			ShowValidFlag();
			Cursor = Cursors.Default;
		}		
		
		/// <summary>
		/// The button is also the form's CancelButton, so Esc closes the form too.
		/// </summary>
		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The warning check runs before anything is loaded. Then the last file is reopened, or the
		/// user is asked to choose one.
		/// </summary>
		private void frmImportSrazky_Load(object sender, System.EventArgs e)
		{
			// Kontrola integrity ...
			frmWarningBeforeImport.ShowIfNeed(_Application);

			// Import zatim neni povolen
			butImport.Enabled = false;
			butOpenFile.Focus();

			// Pokud se pokusil otevřít posledně otevřený
			if (File.Exists(texFilename.Text))
			{
				LoadSrazky(texFilename.Text);
			}
			else
			{
				// Vyber souboru
				butOpenFile_Click(null, null);
			}
		}
        
		private void butOpenFile_Click(object sender, System.EventArgs e)
		{
			// Otevření otevřené historie
			OpenFileDialog ofd = new OpenFileDialog();

			ofd.Filter = FileMask;
			// Pre-fills the dialog with the current file name.
			ofd.FileName = texFilename.Text;
			
			if (ofd.ShowDialog(this) == DialogResult.OK)
			{
				texFilename.Text = ofd.FileName;
				// Repaints so the new file name is visible before the possibly long load starts.
				Refresh();

				LoadSrazky(texFilename.Text);
			}
		}

		private void butTranslate_Click(object sender, System.EventArgs e)
		{
			GoTranslateSetting();			
		}

		/// <summary>
		/// Imports each pack and builds a log that is shown in frmImportLog at the end. With "only
		/// selected" set, packs whose source row is not selected are skipped.
		/// </summary>
		private void butImport_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
		
			StringBuilder logStringBuilder = new StringBuilder(32000);

			logStringBuilder.AppendFormat("Importovaný soubor: {0}", texFilename.Text);
			logStringBuilder.AppendFormat("\r\nČas: {0:G}\r\n", DateTime.Now);
							
			// Pokus o import
			try
			{
				// Set to false when the user answers No, which suppresses the prompts for later
				// failures.
				bool showMessages = true;

				// Rewrite existing
				bool isOverWrite = cheRewrite.Checked;

				// Selected only
				bool isonlySelected = cheOnlySelected.Checked;

				// Statistika importu
				int countOk = 0;
				int countError = 0;
				int countSkip = 0;

				// Import the data
				foreach (ImportPack ip in m_ImportPackColl)
				{
					// Tests the pack's source grid row against the current selection.
					bool selected = lisXLS.Selection.ContainsRow(ip.Source.Index);

					if (isonlySelected && !selected)
					{
						// Skip not selected
						countSkip++;
					}
					else if (ip.Import(isOverWrite))
					{
						// OK, imported
						countOk++;
					}
					else
					{
						// Do not overwrite existing
						countError++;
						logStringBuilder.AppendFormat("\r\nZáznam pro '{0}' a čas '{1:yyyy-MM-dd}' již existuje a nemůže být přepsán.",
							ip.Registration, ip.TimeStamp);

						// Neprerusovat pri importu
						if (showMessages)
						{
							// Unable to overwrite
							string ask = string.Format("Při importu došlo k následující chybě:\n\nExistující záznam nemůže být přepsán:\n Registrace: {0}\n Čas: {1:yyyy-MM-dd}\n\nZobrazovat i následující chyby ? ('Storno' ukončí import)",
								ip.Registration, ip.TimeStamp);

							bool interruptImport = false;	
								
							switch(MessageBox.Show(this, ask, "Import",
								MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error))
							{
								case DialogResult.Yes:
									showMessages = true;
									break;

								case DialogResult.No:
									showMessages = false;
									break;

								// Cancel ends the loop; packs already imported are not revisited.
								// The summary still shows the counts so far, and packs that were
								// not visited are not counted as skipped.
								case DialogResult.Cancel:
									interruptImport = true;
									break;
							}

							// Prerusit import ?
							if (interruptImport)
							{
								break;
							}
						}
					}
				}

				// Výstup
				logStringBuilder.AppendFormat("\r\n\r\nRekapitulace\r\n Importováno: {0}\r\n Přeskočeno: {1}\r\n Počet chyb: {2}", countOk, countSkip, countError);
				logStringBuilder.Append("\r\n");

				// The log is shown only when the loop finishes without an exception; an exception
				// shows just the message box.
				frmImportLog frmLog = new frmImportLog(texFilename.Text, logStringBuilder);
				frmLog.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			butExit.Focus();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// KeyPreview is on, so Ctrl+O reaches the form even when the grid has focus.
		/// </summary>
		private void frmImportSrazky_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.O && e.Control && butOpenFile.Enabled)
			{
				butOpenFile_Click(null, null);
			}

		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Copies only the current cell, since the start and end row and column are the
				// same.
				Clipboard.SetDataObject(C2Extenders.C1FlxGridExtender.CopyDataDisplay(lisXLS, lisXLS.Row, lisXLS.Row, lisXLS.Col, lisXLS.Col, false));
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void butShowLog_Click(object sender, System.EventArgs e)
		{
			// Shows the statistics text from the most recent Rescan.
			frmImportLog frm = new frmImportLog(_RescanStatistic.ToString(), "Analýza", "Výsledek analýzy Xls souboru:");
			frm.ShowDialog();
		}
	}
}
