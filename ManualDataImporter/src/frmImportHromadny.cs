/*
 * Loads a spreadsheet or semicolon-separated text file into a grid and finds the columns that hold
 * measuring program, parallel order, date, method, component values and flags. It does this by
 * matching header text against configured identifiers and known abbreviations, and it colours the
 * cells by what the scan decided about them. Rescan drives the scan in a fixed order: it clears
 * styles and marks empty rows, then column and row passes fill hashtables of accepted indices,
 * ShowValidValue combines them into a list of ImportPack objects, and ShowValidFlag attaches flags
 * to those packs. Counters for the analysis log accumulate in one RescanStatistic object that each
 * Rescan clears. Loading a file, closing the translation settings or toggling the virtual-only box
 * re-runs the scan, and the Import button walks the pack list under the rewrite and selected-rows
 * options.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ManualDataImporter
{
    public partial class frmImportHromadny : Form
    {
        private readonly CApplication _Application;
        private readonly ImportRules _ImportRules;

        /// <summary>
        /// Counters shared by all scan passes; cleared at the start of each Rescan and turned into
        /// text for the Log button, so they always describe the latest scan.
        /// </summary>
        private readonly RescanStatistic _RescanStatistic = new RescanStatistic();

        /// <summary>
        /// Filter pairs for the open dialog. Any file whose extension is not .xls, .xlsx or .xlsm,
        /// including one picked through the last entry, is read by the semicolon parser.
        /// </summary>
        private const string FILE_MASK =
            "Soubory Microsoft Excel|*.xls;*.xlsx;*.xlsm" +
            "|CSV (oddělený středníkem)|*.csv|Všechny soubory|*.*";

        //první sloupce, které se zobrazí jako veličina (označení jako veličina)
        private Hashtable _ComponentColColl;
        //první sloupce, které se zobrazí jako flag(označení veličiny jako flag) pro jednotlivou
        private Hashtable _ComponentFlagColColl;
        //sloupec pro veškerý flag
        private Column _FlagAllCol;

        //seznam řádků, které obsahují platné označení registrace
        private Hashtable _MeasPrgRowColl;
        //seznam sloupců, které obsahují platné označení registrace
        private Column _MeasPrgCol;

        /// <summary>
        /// Grid rows whose cell in the parallel-order column parses as an integer; key and value
        /// are both the row index, so the table serves as a set. It is empty, not null, when no
        /// such column exists, which makes ShowValidValue and ShowValidFlag reject every row.
        /// </summary>
        private Hashtable _ParallelOrderRowColl;
        private Column _ParallelOrderCol;

        /// <summary>
        /// Rows below the header whose date cell passes DateTranslateRule.Translate, and the first
        /// column whose header matches the date identifier.
        /// </summary>
        private Hashtable _DateRowColl;
        private Column _DateCol;

        /// <summary>
        /// Non-empty data rows whose method cell is a known method abbreviation, and the first
        /// column headed by the method identifier.
        /// </summary>
        private Hashtable _MethodRowColl;
        private Column _MethodCol;

        //řádky, které obsahují importovatelná data
        private List<ImportPack> _ImportPackColl;

        /// <summary>
        /// Taken from the application object and handed to the translation settings dialog.
        /// </summary>
        private readonly CDataErrorCodeColl _DataErrorCodeColl;


        /// <summary>
        /// Builds the named cell styles that the scan passes later apply by name, and copies their
        /// colours and fonts onto the legend labels so the legend matches the grid. Every
        /// SetCellStyle call below looks up one of these names, so a renamed style must be renamed
        /// in those calls as well.
        /// </summary>
        public frmImportHromadny()
        {
            InitializeComponent();

            //přidání stylů
            lisXLS.Styles.Normal.ForeColor = Color.DarkGray;

            CellStyle styleDate = lisXLS.Styles.Add("DATE");
            styleDate.BackColor = Color.SkyBlue;
            styleDate.ForeColor = Color.Black;
            styleDate.Format = string.Empty;

            CellStyle styleComponent = lisXLS.Styles.Add("COMPONENT");
            styleComponent.BackColor = Color.Gold;
            styleComponent.ForeColor = Color.Black;

            CellStyle styleComponentFlag = lisXLS.Styles.Add("COMPONENT_FLAG");
            styleComponentFlag.BackColor = Color.Yellow;
            styleComponentFlag.ForeColor = Color.Black;

            CellStyle styleFlagAll = lisXLS.Styles.Add("ALL_COMPONENT_FLAG");
            styleFlagAll.BackColor = Color.LightYellow;
            styleFlagAll.ForeColor = Color.Black;
            styleFlagAll.Font = new Font(styleFlagAll.Font, FontStyle.Bold);

            CellStyle styleValueFlagAll = lisXLS.Styles.Add("ALL_COMPONENT_FLAG_VALUE");
            styleValueFlagAll.BackColor = Color.LightYellow;
            styleValueFlagAll.ForeColor = Color.Black;

            CellStyle styleMethod = lisXLS.Styles.Add("METHOD");
            styleMethod.BackColor = Color.DarkGray;
            styleMethod.ForeColor = Color.Black;

            CellStyle styleMeasPrg = lisXLS.Styles.Add("MEAS_PRG");
            styleMeasPrg.BackColor = Color.Chocolate;
            styleMeasPrg.ForeColor = Color.Black;

            CellStyle styleParallelOrder = lisXLS.Styles.Add("PARALLEL_ORDER");
            styleParallelOrder.BackColor = Color.SandyBrown;
            styleParallelOrder.ForeColor = Color.Black;

            CellStyle styleCorrect = lisXLS.Styles.Add("CORRECT_VALUE");
            styleCorrect.ForeColor = Color.Green;
            styleCorrect.Font = new Font(styleCorrect.Font, FontStyle.Bold);

            CellStyle styleValueChanged = lisXLS.Styles.Add("SUBSTITUTED_VALUE");
            styleValueChanged.ForeColor = Color.Green;
            styleValueChanged.BackColor = Color.LightGreen;
            styleValueChanged.Font = new Font(styleValueChanged.Font, FontStyle.Bold);

            CellStyle styleTransl = lisXLS.Styles.Add("TRANSLATE_VALUE");
            styleTransl.ForeColor = Color.Red;
            styleTransl.Font = new Font(styleTransl.Font, FontStyle.Bold);

            //neplatná data, uživatel to ještě vidí
            CellStyle styleInvalid = lisXLS.Styles.Add("INVALID_VALUE");
            styleInvalid.ForeColor = Color.White;
            styleInvalid.BackColor = Color.Red;

            //neplatná/chybějící registrace, uživatel to ještě vidí
            CellStyle styleIgnored = lisXLS.Styles.Add("IGNORED_VALUE");
            styleIgnored.BackColor = Color.LightGray;
            styleIgnored.ForeColor = Color.Black;

            //neplatná/chybějící registrace
            CellStyle styleMissingReg = lisXLS.Styles.Add("MISSING_REGISTRATION");
            styleMissingReg.ForeColor = Color.Chocolate;

            //registrace flagu není validní
            CellStyle styleNotFlagRegistration = lisXLS.Styles.Add("NOT_FLAG_REGISTRATION");
            styleNotFlagRegistration.ForeColor = Color.Red;

            // Whole-row selection is what the import-only-selected option relies on when it tests
            // rows with Selection.ContainsRow.
            lisXLS.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            lisXLS.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;

            //nastavení barev pro label
            SetLabelAsStyle(labComponent, "COMPONENT");
            SetLabelAsStyle(labRegistration, "MEAS_PRG");
            SetLabelAsStyle(labParallelOrder, "PARALLEL_ORDER");
            SetLabelAsStyle(labDate, "DATE");
            SetLabelAsStyle(labMethod, "METHOD");
            SetLabelAsStyle(labImport, "CORRECT_VALUE");
            SetLabelAsStyle(labTranslate, "TRANSLATE_VALUE");
            SetLabelAsStyle(labMissingRegistration, "MISSING_REGISTRATION");
            SetLabelAsStyle(labUnknown, "NORMAL");
            SetLabelAsStyle(labInvalid, "INVALID_VALUE");
            SetLabelAsStyle(labRegFlag, "NOT_FLAG_REGISTRATION");
            SetLabelAsStyle(labIgnored, "IGNORED_VALUE");
        }

        /// <summary>
        /// Chaining to the parameterless constructor creates the controls and styles before any
        /// field here is set.
        /// </summary>
        internal frmImportHromadny(ImportRules importRules, CApplication application)
            : this()
        {
            _ImportRules = importRules;
            _Application = application;
            _DataErrorCodeColl = _Application.DataErrorCodeColl;
            // A Separate date format is replaced with DMR on the shared rule object itself, so the
            // change outlives this form; the scan reads each date from a single column.
            if (_ImportRules.DateTranslateRule.DateFormat == DateTranslateRule.DateFormatEnum.Separate)
                _ImportRules.DateTranslateRule.DateFormat = DateTranslateRule.DateFormatEnum.DMR;
            // The last imported path is shown again so the Load handler can reopen that file
            // without asking.
            texFilename.Text = _ImportRules.LastImportedFile;
            // Registration lookup takes the virtual-only flag as an argument, so changing the box
            // must redo the whole scan to recolour cells and rebuild the pack list.
            cheOnlyVirtual.CheckedChanged += (sender, args) => Rescan();
        }

        /// <summary>
        /// Copies fore colour, back colour and font from a grid style onto a label.
        /// </summary>
        private void SetLabelAsStyle(Label label, string styleName)
        {
            CellStyle style = lisXLS.Styles[styleName];
            label.ForeColor = style.ForeColor;
            label.BackColor = style.BackColor;
            label.Font = style.Font;
        }

        /// <summary>
        /// Collects the header texts of all non-fixed columns that are not known component
        /// abbreviations, without duplicates, and offers them to the translation settings dialog;
        /// after the modal dialog closes, Rescan applies whatever rules were changed.
        /// </summary>
        private void GoTranslateSetting()
        {
            List<string> unknownColl = new List<string>();
            Hashtable abbrevColl = _Application.MeasuringProgramColl.GetComponentAbbrevColl();
            // The header is read from row Rows.Fixed, which is the first line of the file once
            // ActionAfterLoad has inserted the fixed row.
            foreach (string head in from Column column in lisXLS.Cols
                                    where column.Index > 0
                                    select Convert.ToString(lisXLS.Rows[lisXLS.Rows.Fixed][column.Index]).Trim())
            {
                if (!abbrevColl.ContainsKey(head) && !unknownColl.Contains(head))
                    unknownColl.Add(head);
            }

            frmTranslateSetting frm = new frmTranslateSetting(_Application, _Application.ImportRulesHromadny, unknownColl, _DataErrorCodeColl, false);
            frm.ShowDialog(this);

            Rescan();
        }

        /// <summary>
        /// Resets every cached column and row set before loading, so a failed or cancelled load
        /// leaves nothing from the previous file for the scan or the Import button to use; import
        /// stays disabled until a scan finds packs.
        /// </summary>
        private void LoadHromadny(string fileName)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                butImport.Enabled = false;

                _ComponentColColl = null;
                _ComponentFlagColColl = null;
                _FlagAllCol = null;
                _MeasPrgRowColl = null;
                _MeasPrgCol = null;
                _ParallelOrderRowColl = null;
                _ParallelOrderCol = null;
                _DateRowColl = null;
                _DateCol = null;
                _MethodRowColl = null;
                _MethodCol = null;
                _ImportPackColl = null;

                //smaže všechny sloupce
                lisXLS.Rows.Count = 0;
                lisXLS.Cols.Count = 0;

                // The path is stored in the rules before loading, so it is remembered even if
                // loading then fails.
                _ImportRules.LastImportedFile = fileName;
                // Upper-casing makes the extension test case-insensitive; anything else, including
                // no extension, goes to the CSV reader.
                string extension = Path.GetExtension(fileName).ToUpper();
                if (extension == ".XLS" || extension == ".XLSX" || extension == ".XLSM")
                {
                    string[] worksheets = lisXLS.LoadExcelSheetNames(fileName);
                    // With several worksheets the user picks one; cancelling the picker skips
                    // ActionAfterLoad and leaves the grid empty.
                    if (worksheets.Length > 1)
                    {
                        frmSelectXLSSheet frm = new frmSelectXLSSheet(worksheets);
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            lisXLS.LoadExcel(fileName, frm.SheetName);
                            ActionAfterLoad();
                        }
                    }
                    else
                    {
                        lisXLS.LoadExcel(fileName);
                        ActionAfterLoad();
                    }
                }
                else
                {
                    LoadCSV(lisXLS, fileName);
                    ActionAfterLoad();
                }
            }
            catch (Exception ex)
            {
                // Any load or scan error is shown to the user and the form stays open with
                // whatever the grid holds.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both the normal path and the catch, so the wait cursor is reset either
            // way.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads the file line by line into the grid, one row per line, letting the reader detect
        /// the encoding from a byte order mark.
        /// </summary>
        private void LoadCSV(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, string fileName)
        {
            using (StreamReader r = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 64000), true))
            {
                string line = string.Empty;
                int maxCols = 0;

                // Drawing is suspended while rows are added one at a time and restored once the
                // whole file is read.
                lisXLS.Redraw = false;
                //smaže všechny sloupce
                lisXLS.Rows.Count = 0;
                lisXLS.Cols.Count = 0;

                //načte první řádek
                line = r.ReadLine();
                while (line != null)
                {
                    // Each line is split on every semicolon; quote characters stay part of the
                    // values, and a trailing semicolon yields an empty last value.
                    string[] values = line.Split(new char[] { ';' });
                    // The column count only grows and is kept one above the widest line: lines of
                    // 3 and then 5 fields give Cols.Count 4 and then 6, and earlier, shorter rows
                    // leave the new cells empty.
                    if (values.Length > maxCols)
                    {
                        maxCols = values.Length;
                        lisXLS.Cols.Count = maxCols + 1;
                    }
                    Row newRow = lisXLS.Rows.Add();
                    int colIndex = 0;
                    foreach (string value in values)
                    {
                        // Values fill columns from index 0; ActionAfterLoad later shifts them
                        // right by inserting the fixed column.
                        newRow[colIndex++] = value;
                    }

                    line = r.ReadLine();
                }
                lisXLS.Redraw = true;
            }
        }

        /// <summary>
        /// Turns the loaded sheet into the layout the scan expects: a fixed row 0 and a fixed
        /// column 0 are inserted, so the file's first line becomes row 1, the header row every pass
        /// reads, and data starts at row 2.
        /// </summary>
        private void ActionAfterLoad()
        {
            CApplication.ShrinkFlexGrid(lisXLS);
            lisXLS.Rows.Insert(0);
            lisXLS.Rows.Fixed = 1;
            lisXLS.Cols.Insert(0);
            lisXLS.Cols.Fixed = 1;
            lisXLS.Cols[0].Width = 30;

            lisXLS.Styles.Fixed.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            lisXLS.Styles.Fixed.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Raised;
            //fixní buňky nejsou obarveny z důvodu možnosti nekonzistence barev(vícebarevnost)

            //fixní říkádky a sloupce jsou tenčí
            lisXLS.Rows.MinSize = Convert.ToInt32(lisXLS.Styles.Normal.Font.GetHeight() * 1.3);

            //zobrazení pořadového čísla řádků
            foreach (Row r in lisXLS.Rows)
            {
                // Column 0 shows each row's grid index, so the header row reads 1 and the first
                // data row 2.
                r[0] = r.Index;
            }

            //změna textu v názvu sloupců na ABECEDU!!  0 -> A
            foreach (Column col in lisXLS.Cols)
            {
                // The index is shifted by one so the first data column, index 1, gets the name for
                // 0, while column 0 is passed -1.
                col.Caption = CApplication.GetColName(col.Index - 1);
            }
            lisXLS.AutoSizeCols(0);

            // The scan runs only after the fixed row and column exist, because every pass takes
            // row Rows.Fixed as the header and data rows as indices above 1.
            Rescan();

            lisXLS.Focus();
        }

        /// <summary>
        /// Marks every column whose trimmed header is a known component abbreviation; these are the
        /// value columns ShowValidValue reads. The guard leaves the set empty when the grid has no
        /// header row.
        /// </summary>
        private void ShowColForComponent()
        {
            int rowHeader = lisXLS.Rows.Fixed;
            _ComponentColColl = new Hashtable(100);
            if (rowHeader < lisXLS.Rows.Count)
            {
                Hashtable abbrevColl = _Application.MeasuringProgramColl.GetComponentAbbrevColl();
                foreach (Column column in lisXLS.Cols)
                {
                    string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]);
                    if (abbrevColl.ContainsKey(head.Trim()))
                    {
                        // Key and value are the column index, used as a set; each column is
                        // visited once, so Add never meets a duplicate key.
                        _ComponentColColl.Add(column.Index, column.Index);
                        lisXLS.SetCellStyle(rowHeader, column.Index, lisXLS.Styles["COMPONENT"]);
                        _RescanStatistic.AddComponent();
                    }
                }
            }
        }

        /// <summary>
        /// Marks flag columns: a header ending with the configured flag suffix, compared without
        /// case, whose remaining part is a known component abbreviation. An empty suffix or a
        /// missing header row leaves the set empty, which later keeps ShowValidFlag from running.
        /// </summary>
        private void ShowColForComponentFlag()
        {
            _ComponentFlagColColl = new Hashtable(100);
            int rowHeader = lisXLS.Rows.Fixed;

            string flagIdentifier = _ImportRules.ColumnIdentifierColl["flagIdentifier"].ColumnName;
            if (rowHeader >= lisXLS.Rows.Count || string.IsNullOrEmpty(flagIdentifier)) return;

            Hashtable componentFlagAbbrevColl = _Application.MeasuringProgramColl.GetComponentAbbrevColl();
            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]);
                string componentName = GetComponentName(head, flagIdentifier);
                if (componentName != null && componentFlagAbbrevColl.ContainsKey(componentName))
                {
                    _ComponentFlagColColl.Add(column.Index, column.Index);
                    lisXLS.SetCellStyle(rowHeader, column.Index, lisXLS.Styles["COMPONENT_FLAG"]);
                    _RescanStatistic.AddComponentFlag();
                }
            }
        }

        /// <summary>
        /// Remembers only the first column headed by the flag-all identifier; ShowValidFlag appends
        /// its values to every component flag on the same row.
        /// </summary>
        private void ShowColForAllComponentFlag()
        {
            int rowHeader = lisXLS.Rows.Fixed;
            _FlagAllCol = null;
            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]).Trim().ToUpper();
                if (head == _ImportRules.ColumnIdentifierColl["flagAllIdentifier"].ColumnName)
                {
                    _FlagAllCol = column;
                    lisXLS.SetCellStyle(rowHeader, column.Index, lisXLS.Styles["ALL_COMPONENT_FLAG"]);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the trimmed header with the suffix cut off, or null when it does not end with
        /// the suffix or is no longer than it. With a suffix "_F", "NO2_f" gives "NO2", "_F" alone
        /// gives null, and "NO2 _F" gives "NO2 " because the rest is not trimmed again.
        /// </summary>
        private string GetComponentName(string value, string flagSuffix)
        {
            value = value.Trim();

            if (value.EndsWith(flagSuffix, StringComparison.OrdinalIgnoreCase) && value.Length > flagSuffix.Length)
                return value.Remove(value.Length - flagSuffix.Length);
            return null;
        }

        /// <summary>
        /// Finds the first parallel-order column and collects every row, the header included, whose
        /// cell parses as an integer; unlike the other passes it adds nothing to the statistics.
        /// </summary>
        private void ShowColForParallelOrder()
        {
            _ParallelOrderRowColl = new Hashtable(100);
            _ParallelOrderCol = null;

            int rowHeader = lisXLS.Rows.Fixed;
            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]).Trim().ToUpper();
                // The header is trimmed and upper-cased before an ordinal comparison with the
                // configured column name, which is kept upper case. The same applies to the other
                // identifier columns.
                if (head == _ImportRules.ColumnIdentifierColl["parallelOrderIdentifier"].ColumnName)
                {
                    _ParallelOrderCol = column;
                    break;
                }
            }
            if (_ParallelOrderCol == null) return;

            foreach (Row r in lisXLS.Rows)
            {
                string value = Convert.ToString(r[_ParallelOrderCol.Index]);
                int intValue;
                // TryParse uses the current culture and allows surrounding white space and a
                // leading sign, so " 2" and "-1" pass while "2.0" does not.
                if (value.Length > 0 && int.TryParse(value, out intValue))
                {
                    _ParallelOrderRowColl.Add(r.Index, r.Index);
                    lisXLS.SetCellStyle(r.Index, _ParallelOrderCol.Index, lisXLS.Styles["PARALLEL_ORDER"]);
                }
            }
        }

        /// <summary>
        /// Accepts a row when its date cell is non-empty and DateTranslateRule.Translate does not
        /// throw; the parsed value is discarded here and parsed again in ShowValidValue and
        /// ShowValidFlag.
        /// </summary>
        private void ShowValidDateTime()
        {
            _DateRowColl = new Hashtable(100);
            _DateCol = null;

            int rowHeader = lisXLS.Rows.Fixed;
            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]).Trim().ToUpper();
                if (head == _ImportRules.ColumnIdentifierColl["dateIdentifier"].ColumnName)
                {
                    _DateCol = column;
                    break;
                }
            }
            if (_DateCol == null) return;

            foreach (Row r in lisXLS.Rows)
            {
                string value = Convert.ToString(r[_DateCol.Index]);
                if (value.Length > 0)
                {
                    // Index 0 is the inserted fixed row and index 1 the header, so only data rows
                    // are tested. Empty cells count neither as dates nor as errors.
                    if (r.Index > 1)
                    {
                        try
                        {
                            _ImportRules.DateTranslateRule.Translate(value);
                            _DateRowColl.Add(r.Index, r.Index);
                            lisXLS.SetCellStyle(r.Index, _DateCol.Index, lisXLS.Styles["DATE"]);
                            _RescanStatistic.AddDateTime();
                        }
                        catch
                        {
                            // Any exception from Translate counts as a parse error, and the cell
                            // keeps the normal style.
                            _RescanStatistic.AddParseErrorDateTime();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects data rows whose method cell, untrimmed, is a key of the method abbreviation
        /// table; every non-empty data row without such a cell counts as a missing method.
        /// </summary>
        private void ShowValidMeasMethod()
        {
            int rowHeader = lisXLS.Rows.Fixed;
            _MethodRowColl = new Hashtable(100);
            _MethodCol = null;

            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]).Trim().ToUpper();
                if (head == _ImportRules.ColumnIdentifierColl["measMethodIdentifier"].ColumnName)
                {
                    _MethodCol = column;
                    break;
                }
            }
            if (_MethodCol == null) return;

            Hashtable methodAbbrevColl = _Application.GetMeasMethodAbbrevColl();
            foreach (Row r in lisXLS.Rows)
            {
                // The index test comes first, so row 0, whose UserData Rescan never sets, is not
                // unboxed; rows that Rescan marked empty are skipped and not counted.
                if (r.Index > 1 && !(bool)r.UserData)
                {
                    string value = Convert.ToString(r[_MethodCol.Index]);
                    if (value.Length > 0 && methodAbbrevColl.ContainsKey(value))
                    {
                        _MethodRowColl.Add(r.Index, r.Index);
                        lisXLS.SetCellStyle(r.Index, _MethodCol.Index, lisXLS.Styles["METHOD"]);
                        _RescanStatistic.AddMethod();
                    }
                    else
                        _RescanStatistic.AddMissingMethod();
                }
            }
        }

        /// <summary>
        /// Same scheme as the method pass, against measuring program abbreviations; the rows found
        /// here drive the loops in ShowValidValue and ShowValidFlag.
        /// </summary>
        private void ShowValidRegistration()
        {
            int rowHeader = lisXLS.Rows.Fixed;
            _MeasPrgRowColl = new Hashtable(100);
            _MeasPrgCol = null;

            foreach (Column column in lisXLS.Cols)
            {
                string head = Convert.ToString(lisXLS.Rows[rowHeader][column.Index]).Trim().ToUpper();
                if (head == _ImportRules.ColumnIdentifierColl["measPrgIdentifier"].ColumnName)
                {
                    _MeasPrgCol = column;
                    break;
                }
            }

            // Without a registration column the set stays empty, and no value or flag can be
            // imported.
            if (_MeasPrgCol != null)
            {
                Hashtable measPrgAbbrevColl = _Application.GetMeasPrgAbbrevColl();
                foreach (Row r in lisXLS.Rows)
                {
                    if (r.Index > 1 && !(bool)r.UserData)
                    {
                        string value = Convert.ToString(r[_MeasPrgCol.Index]);
                        if (value.Length > 0 && measPrgAbbrevColl.ContainsKey(value))
                        {
                            _MeasPrgRowColl.Add(r.Index, r.Index);
                            lisXLS.SetCellStyle(r.Index, _MeasPrgCol.Index, lisXLS.Styles["MEAS_PRG"]);
                            _RescanStatistic.AddMeasPrg();
                        }
                        else
                            _RescanStatistic.AddMissingMeasPrg();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the import list. For each row accepted by the registration, date, parallel-order
        /// and method passes, it looks up the registration for each component column, translates
        /// the cell and colours it. Unless the value is ignored or translation throws, it adds an
        /// ImportPack. When a required column is missing, import stays disabled and _ImportPackColl
        /// stays null.
        /// </summary>
        private void ShowValidValue()
        {
            if (_ComponentColColl != null && _ComponentColColl.Count > 0 && _MeasPrgCol != null && _DateCol != null && _MethodCol != null)
            {
                _ImportPackColl = new List<ImportPack>();
                int okTypeId = _Application.ValueTypeColl.DefaultValue.Id;
                int errorValueTypeId = _Application.ValueTypeColl.ErrorValueType.Id;
                // Hashtable.Values has no defined order, so packs, and later the imports, do not
                // necessarily follow row order.
                foreach (int rowIndex in _MeasPrgRowColl.Values)
                {
                    Row row = lisXLS.Rows[rowIndex];

                    // The parallel-order column is not checked above; without it the set is empty
                    // and every row fails here.
                    if (_DateRowColl.ContainsKey(rowIndex)
                        && _ParallelOrderRowColl.ContainsKey(rowIndex)
                        && _MethodRowColl.ContainsKey(rowIndex)
                        )
                    {
                        //získání důležitých dat ze sloupců
                        string measProgramAbbrev = Convert.ToString(row[_MeasPrgCol.Index]);
                        // The row is in the parallel-order set, so this cell already parsed as an
                        // integer.
                        int parallelOrder = Convert.ToInt32(row[_ParallelOrderCol.Index]);
                        // The date is parsed again with the same rule that accepted it in
                        // ShowValidDateTime during this scan.
                        DateTime measDate = _ImportRules.DateTranslateRule.Translate(Convert.ToString(row[_DateCol.Index]));
                        string methodAbbrev = Convert.ToString(row[_MethodCol.Index]);

                        foreach (int col in _ComponentColColl.Values)
                        {
                            // Row 1 is the header row laid out by ActionAfterLoad.
                            string componentAbbrev = Convert.ToString(lisXLS.Rows[1][col]).Trim();
                            string value = Convert.ToString(row[col]).Trim();

                            // The lookup uses program, parallel order, method, component and the
                            // virtual-only box; no match marks the cell as a missing registration
                            // and creates no pack.
                            CRegistration registration = _Application.MeasuringProgramColl
                                .GetRegistration(measProgramAbbrev
                                    , parallelOrder
                                    , methodAbbrev
                                    , componentAbbrev
                                    , cheOnlyVirtual.Checked
                                    );

                            if (registration != null)
                            {
                                try
                                {
                                    string substituteFlag = string.Empty;
                                    int dataTypeId;
                                    bool isIgnored;
                                    // Translate returns the number and reports the value type and
                                    // whether the cell is to be ignored; if it throws, control
                                    // goes to the catch below.
                                    double dbValue = _ImportRules.ValueTranslateRuleColl.Translate(value, okTypeId, errorValueTypeId, out dataTypeId, out isIgnored);
                                    if (isIgnored)
                                    {
                                        lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["IGNORED_VALUE"]);
                                        _RescanStatistic.AddIgnoredValue();
                                    }
                                    else if (dataTypeId == errorValueTypeId)
                                    {
                                        // A value translated to the error type is still imported
                                        // with that type, but it is shown in red.
                                        lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["TRANSLATE_VALUE"]);
                                        _RescanStatistic.AddTranslateValue();
                                    }
                                    else
                                    {
                                        // Substitution runs only on values of a non-error type, so
                                        // a substituted value counts both as correct and as
                                        // substituted.
                                        _RescanStatistic.AddCorrectValue();
                                        bool changed = false;
                                        dbValue = _ImportRules.ValueSubstituteRuleColl.Substitute(registration, dbValue, out changed, out substituteFlag);
                                        if (changed)
                                        {
                                            _RescanStatistic.AddSubstitutedValue();
                                            lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["SUBSTITUTED_VALUE"]);
                                        }
                                        else
                                            lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["CORRECT_VALUE"]);
                                    }
                                    // substituteFlag stays empty unless substitution set a flag. An
                                    // exception from translation or substitution skips this line,
                                    // so an invalid cell never yields a pack.
                                    if (!isIgnored) _ImportPackColl.Add(new ImportPack(registration, measDate, dataTypeId, dbValue, substituteFlag, row));
                                }
                                catch
                                {
                                    // The cell is shown as invalid, and no pack is created for it.
                                    lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["INVALID_VALUE"]);
                                    _RescanStatistic.AddInvalidValue();
                                }
                            }
                            else
                            {
                                lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["MISSING_REGISTRATION"]);
                                _RescanStatistic.AddMissingRegistration();
                            }
                        }
                    }
                }
                //povolení importu platných dat ze souboru
                butImport.Enabled = _ImportPackColl.Count > 0;
            }
            else
                butImport.Enabled = false;
        }

        /// <summary>
        /// Applies the flag columns to the packs built by ShowValidValue. Its condition includes
        /// all of ShowValidValue's, so _ImportPackColl is non-null whenever this body runs. Flags
        /// never create packs: a flag for a registration and date without a value pack is coloured
        /// and counted but is attached to nothing.
        /// </summary>
        private void ShowValidFlag()
        {
            if (_ComponentColColl != null && _ComponentColColl.Count > 0
                    && _MeasPrgCol != null && _DateCol != null && _MethodCol != null
                    && _ComponentFlagColColl != null && _ComponentFlagColColl.Count > 0)
            {
                string flagIdentifier = _ImportRules.ColumnIdentifierColl["flagIdentifier"].ColumnName;
                int okTypeId = _Application.ValueTypeColl.DefaultValue.Id;
                int errorValueTypeId = _Application.ValueTypeColl.ErrorValueType.Id;
                foreach (int rowIndex in _MeasPrgRowColl.Values)
                {
                    Row row = lisXLS.Rows[rowIndex];

                    if (_DateRowColl.ContainsKey(rowIndex)
                        && _ParallelOrderRowColl.ContainsKey(rowIndex)
                        && _MethodRowColl.ContainsKey(rowIndex)
                        )
                    {
                        //získání důležitých dat ze sloupců
                        string measProgramAbbrev = Convert.ToString(row[_MeasPrgCol.Index]);
                        int parallelOrder = Convert.ToInt32(row[_ParallelOrderCol.Index]);
                        DateTime measDate = _ImportRules.DateTranslateRule.Translate(Convert.ToString(row[_DateCol.Index]));
                        string methodAbbrev = Convert.ToString(row[_MethodCol.Index]);

                        foreach (int col in _ComponentFlagColColl.Values)
                        {
                            // The column passed GetComponentName when it was selected, so the
                            // stripped name is not null here.
                            string componentAbbrev = GetComponentName(Convert.ToString(lisXLS.Rows[1][col]), flagIdentifier);
                            string flags = Convert.ToString(row[col]).Trim();
                            string flagsAll = string.Empty;
                            // With a flag-all column, its flags are joined to the component's with
                            // a comma, so "A" and "B" give "A,B"; a blank flag-all cell adds
                            // nothing.
                            if (_FlagAllCol != null)
                            {
                                flagsAll = Convert.ToString(row[_FlagAllCol.Index]).Trim();
                                if (flagsAll.Length > 0)
                                    flags = flags + "," + flagsAll;
                            }
                            // A cell that stays blank after the join is skipped without a style or
                            // a count.
                            if (!string.IsNullOrEmpty(flags))
                            {
                                CRegistration registration = _Application.MeasuringProgramColl
                                    .GetRegistration(
                                        measProgramAbbrev
                                        , parallelOrder
                                        , methodAbbrev
                                        , componentAbbrev
                                        , cheOnlyVirtual.Checked
                                        );

                                if (registration == null)
                                {
                                    lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["MISSING_REGISTRATION"]);
                                    _RescanStatistic.AddMissingRegistrationForFlag();
                                }
                                else if (!registration.IsFlag)
                                {
                                    lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["NOT_FLAG_REGISTRATION"]);
                                    _RescanStatistic.AddNotFlagRegistration();
                                }
                                else
                                {
                                    string flagAsAbbrev;
                                    // With IdentifyFlagByAbbrev set, the text is taken as
                                    // abbreviations already; otherwise DataFlagColl converts the
                                    // flag names to abbreviations before the check.
                                    if (_ImportRules.IdentifyFlagByAbbrev)
                                        flagAsAbbrev = flags;
                                    else
                                        //data jsou ve formě Neplatneho... a to se převádí na NVL,...
                                        flagAsAbbrev = _Application.DataFlagColl.GetFlagsAsAbbrevs(flags);

                                    string[] flagAsAbbrevArray = flagAsAbbrev.Split(CDataFlagColl.Separators);
                                    // The cell is valid only if DataFlagColl.Contains accepts the
                                    // whole split array; otherwise it is marked invalid and no
                                    // pack receives its flags.
                                    if (_Application.DataFlagColl.Contains(flagAsAbbrevArray))
                                    {
                                        lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["CORRECT_VALUE"]);
                                        // Attaches the flags to the matching value pack, if one
                                        // exists.
                                        UpdateFlag(registration, measDate, flagAsAbbrev);
                                        _RescanStatistic.AddCorrectFlag();
                                    }
                                    else
                                    {
                                        lisXLS.SetCellStyle(row.Index, col, lisXLS.Styles["INVALID_VALUE"]);
                                        _RescanStatistic.AddMissingFlag();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Colours each cell of the flag-all column on rows with an accepted date and parallel
        /// order, as valid or invalid flags. It does not touch packs or statistics; these flags
        /// reach the import only through ShowValidFlag.
        /// </summary>
        private void ShowValidAllFlag()
        {
            if (_FlagAllCol != null)
            {
                int col = _FlagAllCol.Index;
                // The loop starts at the header row, but the date set never holds the header, so
                // only data rows are styled.
                for (int rowIndex = lisXLS.Rows.Fixed; rowIndex < lisXLS.Rows.Count; rowIndex++)
                {
                    Row row = lisXLS.Rows[rowIndex];
                    string flags = Convert.ToString(row[col]).Trim();

                    // Method and registration are not checked here, so a flag-all cell can show as
                    // valid on a row that imports nothing.
                    if (_DateRowColl.ContainsKey(rowIndex)
                        && _ParallelOrderRowColl.ContainsKey(rowIndex)
                        )
                    {
                        string flagAsAbbrev;
                        if (_ImportRules.IdentifyFlagByAbbrev)
                            flagAsAbbrev = flags;
                        else
                            //data jsou ve formě Neplatneho... a to se převádí na NVL,...
                            flagAsAbbrev = _Application.DataFlagColl.GetFlagsAsAbbrevs(flags);

                        string[] flagAsAbbrevArray = flagAsAbbrev.Split(CDataFlagColl.Separators);
                        lisXLS.SetCellStyle(
                            row.Index
                            , col
                            , _Application.DataFlagColl.Contains(flagAsAbbrevArray)
                                ? lisXLS.Styles["ALL_COMPONENT_FLAG_VALUE"]
                                : lisXLS.Styles["INVALID_VALUE"]
                            );
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="registration"></param>
        /// <param name="timeStamp"></param>
        /// <param name="flags"></param>
        private void UpdateFlag(CRegistration registration, DateTime timeStamp, string flags)
        {
            //volá se v případě, kdy flag a hodnota pocházejí ze stejné registrace, 
            //je potřeba ošetřit dvojí opsání hodnoty
            foreach (ImportPack pack in _ImportPackColl)
            {
                // Only the first pack with the same registration id and timestamp is updated, and
                // the method returns right after it.
                if (pack.Registration.Id == registration.Id && pack.TimeStamp == timeStamp)
                {
                    // If any flag is an error flag, the pack is also switched to the error value
                    // type; otherwise only its flags change.
                    if (_Application.DataFlagColl.ContainsAnyErrorFlag(flags.Split(CDataFlagColl.Separators)))
                    {
                        pack.SetFlags(flags, _Application.ValueTypeColl.ErrorValueType);
                        _RescanStatistic.AddUpdateCorrectErrorFlag();
                    }
                    else
                    {
                        pack.SetFlags(flags);
                        _RescanStatistic.AddUpdateCorrectFlag();
                    }

                    return;
                }
            }
        }


        /// <summary>
        /// Runs every pass in the order each depends on: styles are reset and empty rows marked
        /// first, the column and row sets are filled next, ShowValidValue combines them into packs,
        /// and ShowValidFlag comes last because it updates those packs.
        /// </summary>
        private void Rescan()
        {
            _RescanStatistic.Clear();
            this.Cursor = Cursors.WaitCursor;

            // Row 0 and column 0 hold captions and row numbers, so they are neither reset nor
            // tested for emptiness.
            for (int r = 1; r < lisXLS.Rows.Count; r++)
            {
                bool emptyRow = true;
                for (int c = 1; c < lisXLS.Cols.Count; c++)
                {
                    lisXLS.SetCellStyle(r, c, lisXLS.Styles.Normal);
                    emptyRow = emptyRow && (string.IsNullOrEmpty(Convert.ToString(lisXLS[r, c])));
                }
                // UserData holds true for a row whose data cells are all empty; the method and
                // registration passes cast it to bool.
                lisXLS.Rows[r].UserData = emptyRow;
            }

            ShowColForComponent();
            ShowColForComponentFlag();
            ShowColForAllComponentFlag();
            ShowColForParallelOrder();
            ShowValidDateTime();
            ShowValidMeasMethod();
            ShowValidRegistration();
            ShowValidValue();
            ShowValidAllFlag();
            ShowValidFlag();

            this.Cursor = Cursors.Default;
        }

        //закрытие формы
        private void butExit_Click(object sender, EventArgs e)
        {
            // The button is also the form's cancel button, so Escape ends here too.
            this.Close();
        }

        private void frmImportUsti_Load(object sender, EventArgs e)
        {
            // The warning form decides for itself whether it needs to appear.
            frmWarningBeforeImport.ShowIfNeed(_Application);
            butImport.Enabled = false;
            butOpenFile.Focus();

            // The remembered file is reopened if it still exists; otherwise the open dialog is
            // shown at once.
            if (File.Exists(texFilename.Text))
                LoadHromadny(texFilename.Text);
            else
                butOpenFile_Click(null, null);
        }
        private void butOpenFile_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current path.
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Filter = FILE_MASK,
                FileName = texFilename.Text,
            };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                texFilename.Text = dialog.FileName;
                // Repaints so the new path is visible before the load blocks the form.
                this.Refresh();
                LoadHromadny(texFilename.Text);
            }
        }

        private void butTranslate_Click(object sender, EventArgs e)
        {
            GoTranslateSetting();
        }

        /// <summary>
        /// Imports the packs from the last scan and shows a log. Each pack whose Import returns
        /// false is logged as an existing record that cannot be overwritten, and a message box
        /// offers to keep showing such errors, hide them, or stop the import.
        /// </summary>
        private void butImport_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            StringBuilder log = new StringBuilder(32000);

            log.AppendFormat("Importovaný soubor: {0}", texFilename.Text);
            log.AppendFormat("\r\nČas: {0:G}\r\n", DateTime.Now);
            try
            {
                bool msgShowError = true;
                // Both options are read once, before the loop.
                bool rewrite = cheRewrite.Checked;
                bool onlySelected = cheOnlySelected.Checked;
                int countImported = 0;
                int countErrorOnImport = 0;
                int countSkippedNotSelected = 0;
                foreach (ImportPack pack in _ImportPackColl)
                {
                    // The pack's source row is tested against the current grid selection, which is
                    // made of whole rows.
                    bool isSelectedRow = lisXLS.Selection.ContainsRow(pack.Source.Index);
                    if (onlySelected && !isSelectedRow)
                    {
                        countSkippedNotSelected++;
                        continue;
                    }

                    // Import gets the rewrite option; a false result is reported as an existing
                    // record that was not overwritten.
                    if (pack.Import(rewrite))
                        countImported++;
                    else
                    {
                        countErrorOnImport++;
                        log.AppendFormat("\r\nZáznam pro '{0}' a čas '{1:yyyy-MM-dd}' již existuje a nemůže být přepsán."
                            , pack.Registration
                            , pack.TimeStamp);

                        if (msgShowError)
                        {
                            string msg = "Při importu došlo k následující chybě:" +
                               "\n\nExistující záznam nemůže být přepsán:"
                               + $"\n Registrace: {   pack.Registration}"
                               + $"\n Čas: {           pack.TimeStamp:yyyy-MM-dd}"
                               + "\n\nZobrazovat i následující chyby ? ('Storno' ukončí import)";

                            bool exit = false;
                            // Yes keeps showing later errors, No hides them while still logging
                            // them, and Cancel ends the loop.
                            switch (MessageBox.Show(this, msg, "Import"
                                                  , MessageBoxButtons.YesNoCancel
                                                  , MessageBoxIcon.Error))
                            {
                                case DialogResult.Yes:
                                    msgShowError = true;
                                    break;
                                case DialogResult.No:
                                    msgShowError = false;
                                    break;
                                case DialogResult.Cancel:
                                    exit = true;
                                    break;
                            }
                            // Leaving the loop still writes the summary; packs not reached after
                            // Cancel appear in none of the counts.
                            if (exit) break;
                        }
                    }
                }
                // With 10 packs, 3 outside the selection and 1 refused, the summary reads
                // Importováno 6, Přeskočeno 3, Počet chyb 1.
                log.AppendFormat("\r\n\r\nRekapitulace"
                    + "\r\n Importováno: {0}"
                    + "\r\n Přeskočeno: {1}"
                    + "\r\n Počet chyb: {2}",
                    countImported,
                    countSkippedNotSelected,
                    countErrorOnImport
                );

                log.Append("\r\n");

                frmImportLog frm = new frmImportLog(texFilename.Text, log);
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                // An exception ends the run without showing the log.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            butExit.Focus();
            this.Cursor = Cursors.Default;
        }

        private void frmImportUsti_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Ctrl+O reaches the form even when a child control has focus.
            if (e.KeyCode == Keys.O && e.Control && butOpenFile.Enabled)
                butOpenFile_Click(null, null);
        }

        private void butShowLog_Click(object sender, EventArgs e)
        {
            // Shows the counters of the most recent scan, not the results of an import.
            frmImportLog frm = new frmImportLog(_RescanStatistic.ToString(), "Analýza", "Výsledek analýzy Xls souboru:");
            frm.ShowDialog();
        }
    }
}
