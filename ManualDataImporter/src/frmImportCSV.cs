/*
 * A dialog that loads an Excel sheet (through the grid's own loader) or a semicolon-separated text
 * file into the grid lisCSV. The user assigns grid columns to roles: a value column, and either
 * one whole-date column or separate year, month, day, hour, minute and second columns. The user
 * also marks the rows to import. Column roles live in the m_*Col fields, and a marked row has
 * Row.UserData set to true. CellStyleRepaint rebuilds all colours and captions from that state
 * after every change. GoImport checks the roles and converts each marked row through the
 * ImportRules date and value rules into a DataTable. It passes that table to OnDataImport and then
 * shows a log, so a file must be loaded and roles assigned before importing does anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

namespace ManualDataImporter
{
	internal class frmImportCSV : Form
	{
		/// <summary>
		/// The handler receives the table built by GoImport, the state of cheRewrite, and the log
		/// builder; whatever it appends to the builder is shown in the log window that GoImport
		/// opens after the call.
		/// </summary>
		public delegate void DataImportCallBack( object sender, DataTable dataTable, bool isRewrite, StringBuilder stringBuilder );
		public event DataImportCallBack OnDataImport;

		/// <summary>
		/// LoadData and GoImport read _ImportRules, and frmImportCSV_Load passes _Application on,
		/// so these are expected to come from the four-argument constructor.
		/// </summary>
		private ImportRules _ImportRules = null;
		private CApplication _Application = null;

		/// <summary>
		/// Each schema holds 17 colours in the order the constructor reads them: index 0 for marked
		/// rows, then pairs (whole-column style, marked-row cell style) for date, year, month, day,
		/// hour, minute, second and value.
		/// </summary>
		readonly Color[] Schema1 = new Color[] { Color.WhiteSmoke, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.Linen, Color.Bisque };
		readonly Color[] Schema2 = new Color[] { Color.WhiteSmoke, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.Linen, Color.Bisque, Color.AliceBlue, Color.SkyBlue };
		readonly Color[] Schema3 = new Color[] { Color.WhiteSmoke, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.AliceBlue, Color.SkyBlue, Color.WhiteSmoke, Color.LightSteelBlue };

		/// <summary>
		/// The open-dialog filter offers Excel workbooks, semicolon-separated CSV and all files;
		/// LoadData picks the reader by extension, not by the filter chosen.
		/// </summary>
		private const string FILE_MASK = "Soubory Microsoft Excel|*.xls;*.xlsx;*.xlsm|CSV (oddělený středníkem)|*.csv|Všechny soubory|*.*";

		/// <summary>
		/// Each field holds the grid column assigned to that role, or null. The date column and the
		/// part columns exclude each other, because every setter clears the other side. The value
		/// column can share a column with any other role.
		/// </summary>
		private Column m_DateCol = null;
		private Column m_YearCol = null;
		private Column m_MonthCol = null;
		private Column m_DayCol = null;
		private Column m_HourCol = null;
		private Column m_MinuteCol = null;
		private Column m_SecondCol = null;
		private Column m_ValueCol = null;

		/// <summary>
		/// The value type collection supplies the default and error type ids for each imported row;
		/// the error code collection is only handed to the translation settings form.
		/// </summary>
		private CDataErrorCodeColl m_DataErrorCodeColl = null;
		private CValueTypeColl m_ValueTypeColl = null;

		private Button butOpenFile;
		private C1.Win.C1FlexGrid.C1FlexGrid lisCSV;
		private Button butImport;
		private Label labFilename;
		private Button butExit;
		private Button butTranslate;
		private Panel panBottom;
		private Panel panTop;
		private ContextMenu conHeader;
		private MenuItem mnuDateCol;
		private ContextMenu conRows;
		private MenuItem mnuRowsWithIdentityValue;
		private MenuItem mnuRowsToEnd;
		private MenuItem mnuRowsSelection;
		private MenuItem menuItem1;
		private MenuItem mnuRowsSelectionClear;
		private MenuItem mnuYearCol;
		private MenuItem mnuMonthCol;
		private MenuItem mnuDayCol;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem mnuValueCol;
		private IDEA.Forms.RealPosition realPosition1;
		private Label texFilename;
		private MenuItem mnuNothing;
		private MenuItem menuItem4;
		private CheckBox cheRewrite;
		private MenuItem menuItem5;
		private MenuItem mnuHourCol;
		private MenuItem mnuMinuteCol;
		private MenuItem mnuSecondCol;
		private IContainer components;

		/// <summary>
		/// Registers the named cell styles that CellStyleRepaint looks up, using Schema3.
		/// </summary>
		public frmImportCSV()
		{
			this.InitializeComponent();

			Color[] schema = Schema3;

			// A plain name such as DATE colours a whole assigned column, and the SELROW variant
			// colours that column's cell in a marked row.
			this.lisCSV.Styles.Add( "SELROW" ).BackColor = schema[ 0 ];
			this.lisCSV.Styles.Add( "DATE" ).BackColor = schema[ 1 ];
			this.lisCSV.Styles.Add( "SELROWDATE" ).BackColor = schema[ 2 ];
			this.lisCSV.Styles.Add( "YEAR" ).BackColor = schema[ 3 ];
			this.lisCSV.Styles.Add( "SELROWYEAR" ).BackColor = schema[ 4 ];
			this.lisCSV.Styles.Add( "MONTH" ).BackColor = schema[ 5 ];
			this.lisCSV.Styles.Add( "SELROWMONTH" ).BackColor = schema[ 6 ];
			this.lisCSV.Styles.Add( "DAY" ).BackColor = schema[ 7 ];
			this.lisCSV.Styles.Add( "SELROWDAY" ).BackColor = schema[ 8 ];
			this.lisCSV.Styles.Add( "HOUR" ).BackColor = schema[ 9 ];
			this.lisCSV.Styles.Add( "SELROWHOUR" ).BackColor = schema[ 10 ];
			this.lisCSV.Styles.Add( "MINUTE" ).BackColor = schema[ 11 ];
			this.lisCSV.Styles.Add( "SELROWMINUTE" ).BackColor = schema[ 12 ];
			this.lisCSV.Styles.Add( "SECOND" ).BackColor = schema[ 13 ];
			this.lisCSV.Styles.Add( "SELROWSECOND" ).BackColor = schema[ 14 ];
			this.lisCSV.Styles.Add( "VALUE" ).BackColor = schema[ 15 ];
			this.lisCSV.Styles.Add( "SELROWVALUE" ).BackColor = schema[ 16 ];
			// Row-range selection keeps Selection.r1..r2 meaningful as whole rows for
			// mnuRowsSelection_Click.
			this.lisCSV.SelectionMode = SelectionModeEnum.RowRange;
			this.lisCSV.Styles.Focus.BackColor = Color.Red;
			this.lisCSV.Styles.Focus.ForeColor = Color.White;
			this.lisCSV.Styles.Focus.Border.Style = BorderStyleEnum.Raised;
			this.lisCSV.Styles.Highlight.Border.Style = BorderStyleEnum.Raised;
		}

		public frmImportCSV( CApplication application, ImportRules importRules, CDataErrorCodeColl dataErrorCodeColl, CValueTypeColl valueTypeColl )
			: this()
		{
			_Application = application;
			_ImportRules = importRules;
			this.m_DataErrorCodeColl = dataErrorCodeColl;
			this.m_ValueTypeColl = valueTypeColl;
			// Showing the last imported file here lets frmImportCSV_Load reload it automatically.
			texFilename.Text = _ImportRules.LastImportedFile;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls and wires their events. conRows is the grid's context menu for
		/// marking rows. conHeader holds the role items whose numbers 0 to 8 match the numpad keys
		/// in lisCSV_KeyDown, and it is opened through BeforeSort. cheRewrite is created hidden and
		/// disabled, so the user cannot tick it, yet its Checked state is still passed to
		/// OnDataImport.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager( typeof( frmImportCSV ) );
			this.lisCSV = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.conRows = new ContextMenu();
			this.mnuRowsSelection = new MenuItem();
			this.mnuRowsToEnd = new MenuItem();
			this.mnuRowsWithIdentityValue = new MenuItem();
			this.menuItem1 = new MenuItem();
			this.mnuRowsSelectionClear = new MenuItem();
			this.butOpenFile = new Button();
			this.butImport = new Button();
			this.labFilename = new Label();
			this.butExit = new Button();
			this.butTranslate = new Button();
			this.panBottom = new Panel();
			this.cheRewrite = new CheckBox();
			this.panTop = new Panel();
			this.texFilename = new Label();
			this.conHeader = new ContextMenu();
			this.mnuValueCol = new MenuItem();
			this.menuItem3 = new MenuItem();
			this.mnuDateCol = new MenuItem();
			this.menuItem2 = new MenuItem();
			this.mnuYearCol = new MenuItem();
			this.mnuMonthCol = new MenuItem();
			this.mnuDayCol = new MenuItem();
			this.menuItem5 = new MenuItem();
			this.mnuHourCol = new MenuItem();
			this.mnuMinuteCol = new MenuItem();
			this.mnuSecondCol = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.mnuNothing = new MenuItem();
			this.realPosition1 = new IDEA.Forms.RealPosition( this.components );
			((ISupportInitialize)(this.lisCSV)).BeginInit();
			this.panBottom.SuspendLayout();
			this.panTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// lisCSV
			// 
			this.lisCSV.AllowDragging = AllowDraggingEnum.None;
			this.lisCSV.AllowEditing = false;
			this.lisCSV.AllowSorting = AllowSortingEnum.None;
			this.lisCSV.ColumnInfo = "0,0,0,0,0,85,Columns:";
			this.lisCSV.ContextMenu = this.conRows;
			this.lisCSV.Dock = DockStyle.Fill;
			this.lisCSV.Font = new Font( "Microsoft Sans Serif", 8.25F );
			this.lisCSV.KeyActionEnter = KeyActionEnum.None;
			this.lisCSV.Location = new Point( 0, 35 );
			this.lisCSV.Name = "lisCSV";
			this.lisCSV.Rows.Count = 0;
			this.lisCSV.Rows.DefaultSize = 19;
			this.lisCSV.Rows.Fixed = 0;
			this.lisCSV.Size = new Size( 527, 233 );
			this.lisCSV.StyleInfo = resources.GetString( "lisCSV.StyleInfo" );
			this.lisCSV.TabIndex = 0;
			this.lisCSV.BeforeSort += new SortColEventHandler( this.lisCSV_BeforeSort );
			this.lisCSV.KeyDown += new KeyEventHandler( this.lisCSV_KeyDown );
			// 
			// conRows
			// 
			this.conRows.MenuItems.AddRange( new MenuItem[] { this.mnuRowsSelection, this.mnuRowsToEnd, this.mnuRowsWithIdentityValue, this.menuItem1, this.mnuRowsSelectionClear } );
			// 
			// mnuRowsSelection
			// 
			this.mnuRowsSelection.DefaultItem = true;
			this.mnuRowsSelection.Index = 0;
			this.mnuRowsSelection.Text = "Vybrané řádky";
			this.mnuRowsSelection.Click += new EventHandler( this.mnuRowsSelection_Click );
			// 
			// mnuRowsToEnd
			// 
			this.mnuRowsToEnd.Index = 1;
			this.mnuRowsToEnd.Text = "Řádky od aktuální pozice do konce";
			this.mnuRowsToEnd.Click += new EventHandler( this.mnuRowsToEnd_Click );
			// 
			// mnuRowsWithIdentityValue
			// 
			this.mnuRowsWithIdentityValue.Index = 2;
			this.mnuRowsWithIdentityValue.Text = "Okolní řádky s identickou hodnotou sloupce";
			this.mnuRowsWithIdentityValue.Click += new EventHandler( this.mnuRowsWithIdentityValue_Click );
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "-";
			// 
			// mnuRowsSelectionClear
			// 
			this.mnuRowsSelectionClear.Index = 4;
			this.mnuRowsSelectionClear.Shortcut = Shortcut.CtrlD;
			this.mnuRowsSelectionClear.Text = "Zrušit výběr řádků";
			this.mnuRowsSelectionClear.Click += new EventHandler( this.mnuRowsSelectionClear_Click );
			// 
			// butOpenFile
			// 
			this.butOpenFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.butOpenFile.Location = new Point( 499, 8 );
			this.butOpenFile.Name = "butOpenFile";
			this.butOpenFile.Size = new Size( 20, 20 );
			this.butOpenFile.TabIndex = 0;
			this.butOpenFile.Text = "…";
			this.butOpenFile.Click += new EventHandler( this.butOpenFile_Click );
			// 
			// butImport
			// 
			this.butImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.butImport.Location = new Point( 381, 8 );
			this.butImport.Name = "butImport";
			this.butImport.Size = new Size( 64, 30 );
			this.butImport.TabIndex = 1;
			this.butImport.Text = "&Import";
			this.butImport.Click += new EventHandler( this.butImport_Click );
			// 
			// labFilename
			// 
			this.labFilename.AutoSize = true;
			this.labFilename.Location = new Point( 8, 11 );
			this.labFilename.Name = "labFilename";
			this.labFilename.Size = new Size( 75, 13 );
			this.labFilename.TabIndex = 0;
			this.labFilename.Text = "&Soubor s daty:";
			// 
			// butExit
			// 
			this.butExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.butExit.DialogResult = DialogResult.Cancel;
			this.butExit.Location = new Point( 451, 8 );
			this.butExit.Name = "butExit";
			this.butExit.Size = new Size( 64, 30 );
			this.butExit.TabIndex = 2;
			this.butExit.Text = "&Zavřít";
			this.butExit.Click += new EventHandler( this.butExit_Click );
			// 
			// butTranslate
			// 
			this.butTranslate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.butTranslate.Location = new Point( 239, 8 );
			this.butTranslate.Name = "butTranslate";
			this.butTranslate.Size = new Size( 136, 30 );
			this.butTranslate.TabIndex = 0;
			this.butTranslate.Text = "Nastavení &převodů…";
			this.butTranslate.Click += new EventHandler( this.butTranslate_Click );
			// 
			// panBottom
			// 
			this.panBottom.Controls.Add( this.cheRewrite );
			this.panBottom.Controls.Add( this.butExit );
			this.panBottom.Controls.Add( this.butImport );
			this.panBottom.Controls.Add( this.butTranslate );
			this.panBottom.Dock = DockStyle.Bottom;
			this.panBottom.Location = new Point( 0, 268 );
			this.panBottom.Name = "panBottom";
			this.panBottom.Size = new Size( 527, 48 );
			this.panBottom.TabIndex = 1;
			// 
			// cheRewrite
			// 
			this.cheRewrite.Enabled = false;
			this.cheRewrite.Location = new Point( 8, 16 );
			this.cheRewrite.Name = "cheRewrite";
			this.cheRewrite.Size = new Size( 136, 16 );
			this.cheRewrite.TabIndex = 5;
			this.cheRewrite.Text = "Přepsat existující data";
			this.cheRewrite.Visible = false;
			// 
			// panTop
			// 
			this.panTop.Controls.Add( this.texFilename );
			this.panTop.Controls.Add( this.butOpenFile );
			this.panTop.Controls.Add( this.labFilename );
			this.panTop.Dock = DockStyle.Top;
			this.panTop.Location = new Point( 0, 0 );
			this.panTop.Name = "panTop";
			this.panTop.Size = new Size( 527, 35 );
			this.panTop.TabIndex = 0;
			// 
			// texFilename
			// 
			this.texFilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.texFilename.BorderStyle = BorderStyle.Fixed3D;
			this.texFilename.Location = new Point( 88, 8 );
			this.texFilename.Name = "texFilename";
			this.texFilename.Size = new Size( 407, 20 );
			this.texFilename.TabIndex = 1;
			// 
			// conHeader
			// 
			this.conHeader.MenuItems.AddRange( new MenuItem[] { this.mnuValueCol, this.menuItem3, this.mnuDateCol, this.menuItem2, this.mnuYearCol, this.mnuMonthCol, this.mnuDayCol, this.menuItem5, this.mnuHourCol, this.mnuMinuteCol, this.mnuSecondCol, this.menuItem4, this.mnuNothing } );
			// 
			// mnuValueCol
			// 
			this.mnuValueCol.DefaultItem = true;
			this.mnuValueCol.Index = 0;
			this.mnuValueCol.Text = "&1. Hodnota";
			this.mnuValueCol.Click += new EventHandler( this.mnuValueCol_Click );
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// mnuDateCol
			// 
			this.mnuDateCol.Index = 2;
			this.mnuDateCol.Text = "&2. Datum";
			this.mnuDateCol.Click += new EventHandler( this.mnuDateCol_Click );
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";
			// 
			// mnuYearCol
			// 
			this.mnuYearCol.Index = 4;
			this.mnuYearCol.Text = "&3. Rok";
			this.mnuYearCol.Click += new EventHandler( this.mnuYearCol_Click );
			// 
			// mnuMonthCol
			// 
			this.mnuMonthCol.Index = 5;
			this.mnuMonthCol.Text = "&4. Měsíc";
			this.mnuMonthCol.Click += new EventHandler( this.mnuMonthCol_Click );
			// 
			// mnuDayCol
			// 
			this.mnuDayCol.Index = 6;
			this.mnuDayCol.Text = "&5. Den";
			this.mnuDayCol.Click += new EventHandler( this.mnuDayCol_Click );
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 7;
			this.menuItem5.Text = "-";
			// 
			// mnuHourCol
			// 
			this.mnuHourCol.Index = 8;
			this.mnuHourCol.Text = "&6 Hodina";
			this.mnuHourCol.Click += new EventHandler( this.mnuHourCol_Click );
			// 
			// mnuMinuteCol
			// 
			this.mnuMinuteCol.Index = 9;
			this.mnuMinuteCol.Text = "&7 Minuta";
			this.mnuMinuteCol.Click += new EventHandler( this.mnuMinuteCol_Click );
			// 
			// mnuSecondCol
			// 
			this.mnuSecondCol.Index = 10;
			this.mnuSecondCol.Text = "&8 Sekunda";
			this.mnuSecondCol.Click += new EventHandler( this.mnuSecondCol_Click );
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 11;
			this.menuItem4.Text = "-";
			// 
			// mnuNothing
			// 
			this.mnuNothing.Index = 12;
			this.mnuNothing.Text = "&0. Nic";
			this.mnuNothing.Click += new EventHandler( this.mnuNothing_Click );
			// 
			// frmImportCSV
			// 
			this.AutoScaleBaseSize = new Size( 5, 13 );
			this.ClientSize = new Size( 527, 316 );
			this.Controls.Add( this.lisCSV );
			this.Controls.Add( this.panTop );
			this.Controls.Add( this.panBottom );
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Icon = ((Icon)(resources.GetObject( "$this.Icon" )));
			this.KeyPreview = true;
			this.MinimumSize = new Size( 296, 128 );
			this.Name = "frmImportCSV";
			this.realPosition1.SetRestoreLocation( this, true );
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Sloupcový import";
			this.Load += new EventHandler( this.frmImportCSV_Load );
			this.KeyDown += new KeyEventHandler( this.frmImportCSV_KeyDown );
			((ISupportInitialize)(this.lisCSV)).EndInit();
			this.panBottom.ResumeLayout( false );
			this.panTop.ResumeLayout( false );
			this.panTop.PerformLayout();
			this.ResumeLayout( false );
		}

		#region CELÉ NAČTENÍ DAT

		/// <summary>
		/// Resets the grid, loads the file, then tries to guess the date column. All role fields
		/// are cleared because the old Column objects belong to columns that are discarded here.
		/// </summary>
		private void LoadData( string fileName )
		{
			this.Cursor = Cursors.WaitCursor;
			this.lisCSV.Redraw = false;
			// Row 0 becomes the fixed header; lines read from a CSV file are appended after it and
			// start at index 1, which is why the row-marking loops start at 1.
			this.lisCSV.Rows.Count = 1;
			this.lisCSV.Rows.Fixed = 1;
			this.lisCSV.Cols.Count = 0;

			m_DateCol = null;
			m_YearCol = null;
			m_MonthCol = null;
			m_DayCol = null;
			m_HourCol = null;
			m_MinuteCol = null;
			m_SecondCol = null;
			m_ValueCol = null;

			// The extension is compared in upper case, so ".Xlsx" also counts as Excel; any other
			// extension, or none, goes to the CSV reader.
			string ext = Path.GetExtension( fileName ).ToUpper();
			if( ext == ".XLS" || ext == ".XLSX" || ext == ".XLSM" )
			{
				LoadDataByXls( fileName );
			}
			else
			{
				LoadDataByCsv( fileName );
			}

			foreach( Column column in lisCSV.Cols )
			{
				column.Caption = column.Index.ToString();
			}

			lisCSV.Redraw = true;
			// The file name is stored even when the sheet dialog in LoadDataByXls was cancelled
			// and nothing was loaded.
			_ImportRules.LastImportedFile = fileName;
			// Sorting is switched on so that a header click raises BeforeSort, which never sorts
			// but opens the column-role menu.
			lisCSV.AllowSorting = AllowSortingEnum.SingleColumn;

			DetectDateCol();

			lisCSV.Focus();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// With more than one sheet the user picks one; on Cancel nothing is loaded and the grid
		/// stays as LoadData reset it. One sheet, or a list without names, goes to LoadExcel
		/// without a sheet name.
		/// </summary>
		private void LoadDataByXls( string fileName )
		{
			string[] sheetNames = lisCSV.LoadExcelSheetNames( fileName );

			if( sheetNames.Length > 1 )
			{
				frmSelectXLSSheet frm = new frmSelectXLSSheet( sheetNames );
				if( frm.ShowDialog() == DialogResult.OK )
				{
					this.lisCSV.LoadExcel( fileName, frm.SheetName );
				}
				frm.Dispose();

				return;
			}
			else
			{
				this.lisCSV.LoadExcel( fileName );
			}
		}

		/// <summary>
		/// Splits each line on ';' with no handling of quotes, so a quoted field that contains ';'
		/// becomes two cells. The StreamReader looks for a byte-order mark to choose the encoding,
		/// and FileShare.Read lets other readers open the file at the same time.
		/// </summary>
		private void LoadDataByCsv( string fileName )
		{
			using( Stream fileSystemStream = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 64000 ) )
			{
				using( StreamReader reader = new StreamReader( fileSystemStream, true ) )
				{
					string line = reader.ReadLine();
					int colCount = 0;
					while( line != null )
					{
						// An empty line is never added as a row.
						if( line.Length > 0 )
						{
							string[] items = line.Split( new char[] { ';' } );
							// The column count only grows. For lines "a;b" then "1;2;3", the count
							// becomes 3 and then 4; shorter lines leave their trailing cells
							// empty.
							if( items.Length > colCount )
							{
								colCount = items.Length;
								this.lisCSV.Cols.Count = colCount + 1;
							}

							Row row = this.lisCSV.Rows.Add();
							int index = 0;
							foreach( string item in items )
							{
								row[ index++ ] = item;
							}
						}

						line = reader.ReadLine();
					}

					reader.Close();
				}
			}
		}

		#endregion

		/// <summary>
		/// Scans columns left to right over rows 0..maxIndex. A column is chosen when 10 cells in
		/// an unbroken run contain a character from DateSeparatorArray. Once a run has started, the
		/// first cell without such a character ends the scan of that column. For example, rows 1 to
		/// 12 holding "1.2.2020" pick the column at row 10, but a plain cell at row 5 stops it with
		/// a count of 4.
		/// </summary>
		private void DetectDateCol()
		{
			Column resultDateCol = null;
			try
			{
				// With more than 50 rows, rows 0 to 50 are checked; otherwise every row is
				// checked. An empty grid gives -1, and the inner loop does not run.
				int maxIndex = (lisCSV.Rows.Count > 50 ? 50 : lisCSV.Rows.Count - 1);
				foreach( Column column in lisCSV.Cols )
				{
					int count = 0;
					for( int index = 0; index <= maxIndex; index++ )
					{
						if( Convert.ToString( lisCSV[ index, column.Index ] ).LastIndexOfAny( DateTranslateRule.DateSeparatorArray ) >= 0 )
						{
							count++;
							if( count >= 10 )
							{
								resultDateCol = column;
								break;
							}
						}
						else if( count > 0 ) break;
					}
					if( resultDateCol != null ) break;
				}
			}
			catch( Exception ex )
			{
				// A failure only shows a warning; the file stays loaded without a date column.
				MessageBox.Show( this, "Selhalo automatické rozpoznávání sloupce\ns časovým razítkem.\n\n" + ex.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
			if( resultDateCol != null )
			{
				SetDateCol( resultDateCol );
			}
		}

		/// <summary>
		/// Assigning the whole-date column also drops all six part columns and resets their
		/// captions, because GoImport uses either the date column or the parts, never both.
		/// </summary>
		private void SetDateCol( Column column )
		{
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = column;

			SetDefaultColumnHeader( m_YearCol );
			SetDefaultColumnHeader( m_MonthCol );
			SetDefaultColumnHeader( m_DayCol );
			SetDefaultColumnHeader( m_HourCol );
			SetDefaultColumnHeader( m_MinuteCol );
			SetDefaultColumnHeader( m_SecondCol );

			m_YearCol = null;
			m_MonthCol = null;
			m_DayCol = null;
			m_HourCol = null;
			m_MinuteCol = null;
			m_SecondCol = null;

			CellStyleRepaint();
		}

		/// <summary>
		/// Assigning a part column clears the whole-date column but keeps the other parts;
		/// SetMonthCol through SetSecondCol follow the same pattern.
		/// </summary>
		private void SetYearCol( Column column )
		{
			SetDefaultColumnHeader( m_YearCol );
			m_YearCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		private void SetMonthCol( Column column )
		{
			SetDefaultColumnHeader( m_MonthCol );
			m_MonthCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		private void SetDayCol( Column column )
		{
			SetDefaultColumnHeader( m_DayCol );
			m_DayCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		private void SetHourCol( Column column )
		{
			SetDefaultColumnHeader( m_HourCol );
			m_HourCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		private void SetMinuteCol( Column column )
		{
			SetDefaultColumnHeader( m_MinuteCol );
			m_MinuteCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		private void SetSecondCol( Column column )
		{
			SetDefaultColumnHeader( m_SecondCol );
			m_SecondCol = column;
			SetDefaultColumnHeader( m_DateCol );
			m_DateCol = null;
			CellStyleRepaint();
		}

		/// <summary>
		/// Removes every role the column holds. The captions are rebuilt afterwards by
		/// CellStyleRepaint.
		/// </summary>
		private void SetNothingCol( Column column )
		{
			if( m_DateCol == column )
			{
				m_DateCol = null;
			}
			if( m_YearCol == column )
			{
				m_YearCol = null;
			}
			if( m_MonthCol == column )
			{
				m_MonthCol = null;
			}
			if( m_DayCol == column )
			{
				m_DayCol = null;
			}
			if( m_HourCol == column )
			{
				m_HourCol = null;
			}
			if( m_MinuteCol == column )
			{
				m_MinuteCol = null;
			}
			if( m_SecondCol == column )
			{
				m_SecondCol = null;
			}
			if( m_ValueCol == column )
			{
				m_ValueCol = null;
			}
			CellStyleRepaint();
		}

		/// <summary>
		/// Unlike the date setters, this leaves other roles alone, so one column can be both value
		/// and, for example, year.
		/// </summary>
		private void SetValueCol( Column column )
		{
			SetDefaultColumnHeader( m_ValueCol );
			m_ValueCol = column;
			CellStyleRepaint();
		}

		/// <summary>
		/// Accepts null so that callers can pass a role field that is not assigned.
		/// </summary>
		private void SetDefaultColumnHeader( Column column )
		{
			if( column != null ) column.Caption = column.Index.ToString();
		}

		/// <summary>
		/// Rebuilds all styles and captions from the role fields and row marks. Every cell of every
		/// row is touched, so the cost grows with rows times columns.
		/// </summary>
		private void CellStyleRepaint()
		{
			this.Cursor = Cursors.WaitCursor;
			CellStyle selRowDate = lisCSV.Styles[ "SELROWDATE" ];
			CellStyle selRowValue = lisCSV.Styles[ "SELROWVALUE" ];
			CellStyle selRowYear = lisCSV.Styles[ "SELROWYEAR" ];
			CellStyle selRowMonth = lisCSV.Styles[ "SELROWMONTH" ];
			CellStyle selRowDay = lisCSV.Styles[ "SELROWDAY" ];
			CellStyle selRowHour = lisCSV.Styles[ "SELROWHOUR" ];
			CellStyle selRowMinute = lisCSV.Styles[ "SELROWMINUTE" ];
			CellStyle selRowSecond = lisCSV.Styles[ "SELROWSECOND" ];
			lisCSV.Redraw = false;

			foreach( Column column in lisCSV.Cols )
			{
				column.Caption = string.Empty;
			}

			foreach( Row row in lisCSV.Rows )
			{
				foreach( Column column in lisCSV.Cols )
				{
					// Every cell style is cleared first, so a column that lost its role also loses
					// its colour in marked rows.
					lisCSV.SetCellStyle( row.Index, column.Index, string.Empty );
				}

				// UserData is null for rows never marked; the row handlers only ever store true or
				// false there.
				if( row.UserData != null && ((bool)row.UserData) )
				{
					// In a marked row the date cell is coloured instead of the part cells; the
					// part cells are only coloured when there is no date column.
					if( m_DateCol != null )
					{
						lisCSV.SetCellStyle( row.Index, m_DateCol.Index, selRowDate );
					}
					else
					{
						if( m_YearCol != null ) lisCSV.SetCellStyle( row.Index, m_YearCol.Index, selRowYear );
						if( m_MonthCol != null ) lisCSV.SetCellStyle( row.Index, m_MonthCol.Index, selRowMonth );
						if( m_DayCol != null ) lisCSV.SetCellStyle( row.Index, m_DayCol.Index, selRowDay );
						if( m_HourCol != null ) lisCSV.SetCellStyle( row.Index, m_HourCol.Index, selRowHour );
						if( m_MinuteCol != null ) lisCSV.SetCellStyle( row.Index, m_MinuteCol.Index, selRowMinute );
						if( m_SecondCol != null ) lisCSV.SetCellStyle( row.Index, m_SecondCol.Index, selRowSecond );
					}

					if( m_ValueCol != null )
					{
						lisCSV.SetCellStyle( row.Index, m_ValueCol.Index, selRowValue );
					}

					row.Style = lisCSV.Styles[ "SELROW" ];
				}
				else
				{
					row.Style = null;
				}
			}

			foreach( Column column in lisCSV.Cols )
			{
				column.Style = null;
			}

			if( m_DateCol != null )
			{
				m_DateCol.Style = lisCSV.Styles[ "DATE" ];
				AddName( m_DateCol, "Datum" );
			}
			if( m_YearCol != null )
			{
				m_YearCol.Style = lisCSV.Styles[ "YEAR" ];
				AddName( m_YearCol, "Rok" );
			}
			if( m_MonthCol != null )
			{
				m_MonthCol.Style = lisCSV.Styles[ "MONTH" ];
				AddName( m_MonthCol, "Měsíc" );
			}
			if( m_DayCol != null )
			{
				m_DayCol.Style = lisCSV.Styles[ "DAY" ];
				AddName( m_DayCol, "Den" );
			}
			if( m_HourCol != null )
			{
				m_HourCol.Style = lisCSV.Styles[ "HOUR" ];
				AddName( m_HourCol, "Hodina" );
			}
			if( m_MinuteCol != null )
			{
				m_MinuteCol.Style = lisCSV.Styles[ "MINUTE" ];
				AddName( m_MinuteCol, "Minuta" );
			}
			if( m_SecondCol != null )
			{
				m_SecondCol.Style = lisCSV.Styles[ "SECOND" ];
				AddName( m_SecondCol, "Sekunda" );
			}
			if( m_ValueCol != null )
			{
				m_ValueCol.Style = lisCSV.Styles[ "VALUE" ];
				AddName( m_ValueCol, "Hodnota" );
			}
			// Columns left with no role get their index back as the caption.
			foreach( Column column in lisCSV.Cols )
			{
				if( column.Caption == string.Empty ) column.Caption = column.Index.ToString();
			}

			lisCSV.Redraw = true;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Joins role names with "/" in the order CellStyleRepaint calls it. A column that is both
		/// year and value therefore reads "Rok/Hodnota".
		/// </summary>
		private void AddName( Column column, string name )
		{
			string caption = column.Caption;
			caption += (caption == string.Empty ? name : "/" + name);
			column.Caption = caption;
		}

		/// <summary>
		/// Alt+Left and Alt+Right move the value role one column. For example, with value column 3,
		/// Alt+Left makes column 3 current and moves the role to column 2. At either edge nothing
		/// changes. With no value column, column 0 takes the role.
		/// </summary>
		private void MoveValueCol( bool left )
		{
			if( lisCSV.Cols.Count > 0 )
			{
				if( m_ValueCol != null )
				{
					if( left && m_ValueCol.Index > 0 )
					{
						lisCSV.Col = m_ValueCol.Index;
						m_ValueCol = lisCSV.Cols[ m_ValueCol.Index - 1 ];
						CellStyleRepaint();
					}
					else if( !left && m_ValueCol.Index < lisCSV.Cols.Count - 1 )
					{
						lisCSV.Col = m_ValueCol.Index;
						m_ValueCol = lisCSV.Cols[ m_ValueCol.Index + 1 ];
						CellStyleRepaint();
					}
				}
				else
				{
					m_ValueCol = lisCSV.Cols[ 0 ];
					CellStyleRepaint();
					lisCSV.Col = 0;
				}
			}
		}

		#region HANDLERS

		/// <summary>
		/// The settings form gets the same ImportRules object that GoImport later reads.
		/// </summary>
		private void GoTranslateSetting()
		{
			frmTranslateSetting frm = new frmTranslateSetting( _Application, this._ImportRules, null, this.m_DataErrorCodeColl, true );
			frm.ShowDialog( this );
			frm.Dispose();
		}

		/// <summary>
		/// First checks that the roles needed by the date format are assigned, then converts each
		/// marked row and hands the result over.
		/// </summary>
		private void GoImport()
		{
			//------------------------- kontrola
			string error = string.Empty;
			// In Separate mode the timestamp is assembled from part columns, and a part may be
			// missing only if its completion is enabled in the rules.
			if( _ImportRules.DateTranslateRule.DateFormat == DateTranslateRule.DateFormatEnum.Separate )
			{
				// Each failing check overwrites error, so only the last failure is reported; a
				// missing value column is therefore reported ahead of any date problem.
				if( m_YearCol == null && !_ImportRules.DateTranslateRule.IsYearCompletion )
				{
					error = "Není přiřazen sloupec ROK, nebo není nastaveno nahrazení chybějícího roku.";
				}

				if( m_MonthCol == null && !_ImportRules.DateTranslateRule.IsMonthCompletion )
				{
					error = "Není přiřazen sloupec MĚSÍC, nebo není nastaveno nahrazení chybějícího měsíce.";
				}

				// The day check also accepts a missing day column when IsDayCompletion is set,
				// although its message names only the column.
				if( m_DayCol == null && !_ImportRules.DateTranslateRule.IsDayCompletion )
				{
					error = "Není přiřazen sloupec DEN.";
				}
			}
			else
			{
				if( m_DateCol == null )
				{
					error = "Není přiřazen sloupec DATUM.";
				}
			}

			if( m_ValueCol == null )
			{
				error = "Není nastaven sloupec HODNOTA.";
			}

			if( error.Length > 0 )
			{
				MessageBox.Show( this, error, "Import", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			//------------------------- import
			DataTable valueTable = new DataTable();
			valueTable.Columns.Add( "time_stamp", typeof( DateTime ) );
			valueTable.Columns.Add( "id_value_type", typeof( int ) );
			valueTable.Columns.Add( "data", typeof( double ) );
			valueTable.Columns.Add( "flags", typeof( string ) );

			bool showErrors = true;
			// The log starts with the file name and the current time; the event handler may append
			// more before it is shown.
			StringBuilder stringBuilder = new StringBuilder( 32000 );
			stringBuilder.AppendFormat( "Importovaný soubor: {0}", texFilename.Text );
			stringBuilder.AppendFormat( "\r\nČas: {0:G}\r\n", DateTime.Now );

			DateTime dt;
			double result; int valueTypeId; bool isIgnored;

			foreach( Row row in lisCSV.Rows )
			{
				// Convert.ToBoolean returns false for null, so rows that were never marked are
				// skipped.
				if( Convert.ToBoolean( row.UserData ) )
				{
					try
					{
						int idValueType = m_ValueTypeColl.DefaultValue.Id;
						int idValueTypeError = m_ValueTypeColl.ErrorValueType.Id;
						if( _ImportRules.DateTranslateRule.DateFormat == DateTranslateRule.DateFormatEnum.Separate )
						{
							// A part column that is not assigned is passed as an empty string. Any
							// other cell, such as a numeric Excel cell, is passed as its text, and
							// an empty cell as an empty string.
							string y = m_YearCol == null ? string.Empty : string.Format( "{0}", row[ m_YearCol.Index ] );
							string m = m_MonthCol == null ? string.Empty : string.Format( "{0}", row[ m_MonthCol.Index ] );
							string d = m_DayCol == null ? string.Empty : string.Format( "{0}", row[ m_DayCol.Index ] );
							string h = m_HourCol == null ? string.Empty : string.Format( "{0}", row[ m_HourCol.Index ] );
							string n = m_MinuteCol == null ? string.Empty : string.Format( "{0}", row[ m_MinuteCol.Index ] );
							string s = m_SecondCol == null ? string.Empty : string.Format( "{0}", row[ m_SecondCol.Index ] );
							dt = _ImportRules.DateTranslateRule.Translate( y, m, d, h, n, s );
						}
						else
						{
							// string.Format turns a null cell into an empty string, so
							// DateTranslateRule.Translate always receives a string.
							dt = _ImportRules.DateTranslateRule.Translate( string.Format( "{0}", row[ m_DateCol.Index ] ) );
						}
						// The value rules return the number, the value type to store, and whether
						// the row should be dropped; they are given the collection's default and
						// error type ids.
						result = _ImportRules.ValueTranslateRuleColl.Translate( string.Format( "{0}", row[ this.m_ValueCol.Index ] ), idValueType, idValueTypeError, out valueTypeId, out isIgnored );

						// Values the rules ignore are dropped silently and never reach the
						// table.
						if( isIgnored == false )
						{
							// The value type from the value rules is stored in the id_value_type
							// column.
							valueTable.Rows.Add( new object[] { dt, valueTypeId, result, string.Empty } );
						}
					}
					catch( Exception ex )
					{
						// Yes keeps showing errors and No hides later ones; in both cases the
						// import goes on and the failing row is skipped. Cancel, or closing the
						// box, returns at once: no event is raised, no log is shown, and the rows
						// already converted are dropped.
						if( showErrors )
						{
							string question = "Při importu došlo k následující chybě: \n\n " + ex.Message + "\n\nZobrazovat i následující chyby ? ('Storno' ukončí import)";
							DialogResult dr = MessageBox.Show( this, question, "Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error );
							switch( dr )
							{
								case DialogResult.Yes:
									break;
								case DialogResult.No:
									showErrors = false;
									break;
								default:
									return;
							}
						}
					}
				}
			}

			// The log window is shown even when no handler is attached.
			if( OnDataImport != null )
			{
				OnDataImport( this, valueTable, cheRewrite.Checked, stringBuilder );
			}

			stringBuilder.Append( "\r\n" );
			frmImportLog frmImportLog = new frmImportLog( this.texFilename.Text, stringBuilder );
			frmImportLog.ShowDialog();
			frmImportLog.Dispose();
		}

		/// <summary>
		/// Reloads the last imported file if it still exists, then lets frmWarningBeforeImport
		/// decide whether to show its warning.
		/// </summary>
		private void frmImportCSV_Load( object sender, EventArgs e )
		{
			butOpenFile.Focus();
			if( File.Exists( this.texFilename.Text ) )
			{
				LoadData( this.texFilename.Text );
			}

			frmWarningBeforeImport.ShowIfNeed( this._Application );
		}

		private void butExit_Click( object sender, EventArgs e )
		{
			Close();
		}

		/// <summary>
		/// The dialog starts at the last file. Refresh repaints the form before the load, which can
		/// take a while. Ctrl+O in frmImportCSV_KeyDown calls this with null arguments.
		/// </summary>
		private void butOpenFile_Click( object sender, EventArgs e )
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = FILE_MASK;
			dialog.FileName = this.texFilename.Text;
			if( dialog.ShowDialog( this ) != DialogResult.OK )
			{
				return;
			}
			this.texFilename.Text = dialog.FileName;
			this.Refresh();
			this.LoadData( this.texFilename.Text );
		}

		/// <summary>
		/// The role handlers act on lisCSV.Col, which BeforeSort sets to the clicked header column
		/// before it opens the menu.
		/// </summary>
		private void mnuDateCol_Click( object sender, EventArgs e )
		{
			SetDateCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuYearCol_Click( object sender, EventArgs e )
		{
			SetYearCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuMonthCol_Click( object sender, EventArgs e )
		{
			SetMonthCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuDayCol_Click( object sender, EventArgs e )
		{
			SetDayCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuValueCol_Click( object sender, EventArgs e )
		{
			SetValueCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuHourCol_Click( object sender, EventArgs e )
		{
			SetHourCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuMinuteCol_Click( object sender, EventArgs e )
		{
			SetMinuteCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuSecondCol_Click( object sender, EventArgs e )
		{
			SetSecondCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		private void mnuNothing_Click( object sender, EventArgs e )
		{
			SetNothingCol( lisCSV.Cols[ lisCSV.Col ] );
		}

		/// <summary>
		/// Turns a header click into the column-role menu shown just under the header cell, and
		/// cancels the sort. Ctrl+Enter in lisCSV_KeyDown calls it with the current column.
		/// </summary>
		private void lisCSV_BeforeSort( object sender, SortColEventArgs e )
		{
			lisCSV.Col = e.Col;
			Point relXY = lisCSV.GetCellRect( 0, e.Col ).Location;
			relXY.Offset( 0, lisCSV.Rows[ 0 ].HeightDisplay );
			conHeader.Show( lisCSV, relXY );

			e.Cancel = true;
		}

		/// <summary>
		/// Marks the run of rows around the current row whose trimmed text in the current column
		/// matches it, going down and then up and stopping at the first different cell. If rows 3
		/// to 6 read "A" and row 5 is current, rows 3 to 6 are marked. The upward walk stops at row
		/// 1, so the header is never marked by it.
		/// </summary>
		private void mnuRowsWithIdentityValue_Click( object sender, EventArgs e )
		{
			if( lisCSV.Rows.Count > 1 )
			{
				int colIndex = lisCSV.Col;
				int selRowIndex = lisCSV.Row;
				int maxRowIndex = lisCSV.Rows.Count - 1;
				string identityValue = Convert.ToString( lisCSV.Rows[ selRowIndex ][ colIndex ] ).Trim();

				for( int rowIndex = selRowIndex; rowIndex <= maxRowIndex; rowIndex++ )
				{
					if( Convert.ToString( lisCSV.Rows[ rowIndex ][ colIndex ] ).Trim() != identityValue )
					{
						break;
					}
					lisCSV.Rows[ rowIndex ].UserData = true;
				}
				for( int rowIndex = selRowIndex; rowIndex >= 1; rowIndex-- )
				{
					if( Convert.ToString( lisCSV.Rows[ rowIndex ][ colIndex ] ).Trim() != identityValue )
					{
						break;
					}
					lisCSV.Rows[ rowIndex ].UserData = true;
				}
				CellStyleRepaint();
			}
		}

		/// <summary>
		/// Marks every row from the current row to the last one.
		/// </summary>
		private void mnuRowsToEnd_Click( object sender, EventArgs e )
		{
			if( lisCSV.Rows.Count > 1 )
			{
				int selRowIndex = lisCSV.Row;
				int maxRowIndex = lisCSV.Rows.Count - 1;
				for( int rowIndex = selRowIndex; rowIndex <= maxRowIndex; rowIndex++ )
				{
					lisCSV.Rows[ rowIndex ].UserData = true;
				}
				CellStyleRepaint();
			}
		}

		/// <summary>
		/// Unmarks rows 1 to the end; row 0 is the header.
		/// </summary>
		private void mnuRowsSelectionClear_Click( object sender, EventArgs e )
		{
			int minRowIndex = 1;
			int maxRowIndex = lisCSV.Rows.Count - 1;
			for( int rowIndex = minRowIndex; rowIndex <= maxRowIndex; rowIndex++ )
			{
				lisCSV.Rows[ rowIndex ].UserData = false;
			}
			CellStyleRepaint();
		}

		/// <summary>
		/// Marks the selected row range, but only when the selection end lies below the header row.
		/// </summary>
		private void mnuRowsSelection_Click( object sender, EventArgs e )
		{
			if( lisCSV.RowSel > 0 )
			{
				int minRowIndex = lisCSV.Selection.r1;
				int maxRowIndex = lisCSV.Selection.r2;
				for( int rowIndex = minRowIndex; rowIndex <= maxRowIndex; rowIndex++ )
				{
					lisCSV.Rows[ rowIndex ].UserData = true;
				}
				CellStyleRepaint();
			}
		}

		/// <summary>
		/// Alt+Left/Right moves the value role. Ctrl+Enter opens the column-role menu, Enter opens
		/// the row menu just below the current cell, and numpad 0 to 8 assign the roles numbered
		/// the same in that menu.
		/// </summary>
		private void lisCSV_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if( e.Alt && e.KeyCode == Keys.Left )
			{
				MoveValueCol( true );
				return;
			}
			if( e.Alt && e.KeyCode == Keys.Right )
			{
				if( lisCSV.Cols.Count > 0 ) MoveValueCol( false );
				return;
			}
			if( !e.Alt && !e.Shift && e.Control && e.KeyCode == Keys.Return )
			{
				if( lisCSV.Cols.Count > 0 ) lisCSV_BeforeSort( null, new SortColEventArgs( lisCSV.Col, SortFlags.None ) );
				return;
			}
			if( !e.Alt && !e.Shift && !e.Control && e.KeyCode == Keys.Return )
			{
				if( lisCSV.Cols.Count > 0 )
				{
					Rectangle r = lisCSV.GetCellRect( lisCSV.Row, lisCSV.Col );
					r.Offset( 0, lisCSV.Rows[ lisCSV.Row ].HeightDisplay );
					conRows.Show( lisCSV, new Point( r.X, r.Y ) );
				}
				return;
			}
			if( !e.Alt && !e.Shift && !e.Control )
			{
				if( lisCSV.Cols.Count > 0 )
				{
					switch( e.KeyCode )
					{
						case Keys.NumPad1:
							SetValueCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad2:
							SetDateCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad3:
							SetYearCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad4:
							SetMonthCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad5:
							SetDayCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad6:
							SetHourCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad7:
							SetMinuteCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad8:
							SetSecondCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
						case Keys.NumPad0:
							SetNothingCol( lisCSV.Cols[ lisCSV.Col ] );
							return;
					}
				}
				return;
			}
		}

		private void butTranslate_Click( object sender, EventArgs e )
		{
			GoTranslateSetting();
		}

		private void butImport_Click( object sender, EventArgs e )
		{
			GoImport();
		}

		/// <summary>
		/// Because KeyPreview is on, these shortcuts also work while the grid has focus. Alt+Enter
		/// toggles between a maximized and a normal window, and none of the grid's own Enter cases
		/// match it.
		/// </summary>
		private void frmImportCSV_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.Alt && e.KeyCode == Keys.Return )
			{
				this.WindowState = (WindowState == FormWindowState.Normal) ? FormWindowState.Maximized : FormWindowState.Normal;
				return;
			}
			if( e.Control && e.KeyCode == Keys.O )
			{
				butOpenFile_Click( null, null );
			}
		}

		#endregion

	}
}
