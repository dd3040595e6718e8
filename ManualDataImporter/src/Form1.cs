/*
 * Main window of a measurement-data editor. The tree on the left lists measuring programs with
 * their registrations. The C1FlexGrid on the right shows and edits the value table of the selected
 * registration. A CApplication instance holds configuration, metadata, code lists and loaded data;
 * the constructor creates it and the form releases it on close. Menu, toolbar and key actions
 * mostly call a Go… method that works on that instance, and deleting, exporting, linearizing and
 * switching metadata first pass through SaveAndContinue. The CSV column import window is modeless
 * and returns its rows through an event, while the other dialogs are modal.
 */
using System;
using IDEA.Forms;
using IDEA.Library;

#region USING

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

#endregion

namespace ManualDataImporter
// ReSharper disable once IdentifierTypo
// ReSharper disable once InconsistentNaming
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class Form1 : Form
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        public Form1()
        // Required for Windows Form Designer support
        {
            // The designer controls must exist before the help provider and the other fields below
            // are set.
            InitializeComponent();
            // GoHelp later opens the help file named by this namespace.
            helpProvider1.HelpNamespace = MyAssembly.GetHelpNameSpace();
            // Configuration is loaded here, so IsFirstStart and the other settings are known when
            // Form1_Load runs; metadata are loaded later, in Form1_Load.
            _Application = new CApplication();
            _Application.LoadConfiguration();
            // Subscribing before Form1_Load lets the form react both to metadata loaded at
            // start-up and to any later load or change reported by the application.
            _Application.OnMetadataLoaded += Application_OnMetadataLoaded;
            _Application.OnMetadataChanged += Application_OnMetadataChanged;
        } //Form1()
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// After Load Form
        /// </summary>
        /// <param name="sender">The Form</param>
        /// <param name="e">Event Arguments</param>
        private void Form1_Load(object sender, EventArgs e)
        {
            // The caption and the window are painted before the possibly slow metadata load below.
            SetCaption();
            Refresh();
            // The assembly title is appended to the captions of both menu items, so they name this
            // program.
            mnuHelpFor.Text = mnuHelpFor.Text + MyAssembly.GetAssemblyTitle() + @"…";
            mnuAbout.Text = mnuAbout.Text + MyAssembly.GetAssemblyTitle() + @"…";
            // Passing null unbinds and hides the grid and its button panel until a registration is
            // selected.
            ShowRegistration(null);

            // Commands are enabled or disabled from the current metadata state before any dialog
            // can appear.
            EnableAsContext();
            // On a first start the user may run settings and then the metadata dialog, in that
            // order, before metadata are loaded below.
            if (_Application.IsFirstStart)
            {
                if (MessageBox.Show(this, @"Chcete provést prvotní nastavení parametrů programu ?", Text, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    GoSetting();
                    GoMetadata();
                }
            }

            // A failure to load metadata is only reported; the form still opens and the commands
            // keep the state EnableAsContext gave them.
            try
            {
                Cursor = Cursors.WaitCursor;
                _Application.LoadMetadata();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, @"Metadata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The cursor is reset outside the try, so both the success path and the failure path
            // restore it.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Closing Form
        /// </summary>
        /// <param name="sender">The Form</param>
        /// <param name="e">Event Arguments</param>
        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            // Unsaved data lead to a three-way question. Yes closes only if saving succeeded. No
            // closes without saving. Cancel keeps the window open.
            if (_Application.IsUnsavedData)
            {
                switch (MessageBox.Show(this,
                            "Některé z dat byly modifikovány.\nChcete je před ukončení programu uložit?",
                            @"Uložení dat", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        e.Cancel = !GoSaveAllData();
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Closed Form
        /// </summary>
        /// <param name="sender">The Form</param>
        /// <param name="e">Event Arguments</param>
        private void Form1_Closed(object sender, EventArgs e)
        {
            // The modeless CSV import window is closed together with the main window; its own
            // Closed handler then clears the field.
            _FormImportCSV?.Close();

            // Configuration is saved on every close, whatever happened before; a failure is only
            // reported.
            try
            {
                _Application.SaveConfiguration();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Z důvodů chyby selhalo uložení konfigurace aplikace.\r\n\r\nPopis chyby:\r\n" + exception.Message,
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The application object is dropped last, after the import window and the
            // configuration save no longer need it.
            _Application = null;
        }

        /// <summary>
        /// Click on Menu Export/ISKO2
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void mnuExportToISKO2_Click(object sender, EventArgs e)
        {
            GoExportToISKO2();
        }

        /// <summary>
        /// Click on Menu Help/Info
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            frmAboutForm.ShowAbout();
        }

        /// <summary>
        /// Click on Menu Help/Program on WWW
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void mnuProgramOnWWW_Click(object sender, EventArgs e)
        {
            MyAssembly.ShowAppInfoOnWEB();
        }

        /// <summary>
        /// Click on Menu File/Close
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void menuExit_Click(object sender, EventArgs e)
        {
            // Close raises Form1_Closing, which can still cancel the close when unsaved data
            // remain.
            Close();
        }

        /// <summary>
        /// Click on Menu Help/Context Help
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void menuHelpFor_Click(object sender, EventArgs e)
        {
            GoHelp();
        }

        /// <summary>
        /// Click on Menu File/Settings
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void menuSettings_Click(object sender, EventArgs e)
        {
            GoSetting();
        }

        /// <summary>
        /// Click on Munu File/Metadata
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void mnuMetadata_Click(object sender, EventArgs e)
        {
            GoMetadata();
        }

        /// <summary>
        /// Click on Menu File/DeleteData
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void menuDeleteData_Click(object sender, EventArgs e)
        {
            GoDeleteData();
        }

        /// <summary>
        /// Row selection Changed
        /// </summary>
        /// <param name="sender">The TreeView</param>
        /// <param name="e">Event Arguments</param>
        private void lisMeasuringProgramColl_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Program nodes carry a CMeasuringProgram tag, so the cast gives null and the grid is
            // hidden; registration nodes show their values.
            ShowRegistration(e.Node.Tag as CRegistration);
        }

        /// <summary>
        /// Clicked button Add TimeStamp
        /// </summary>
        /// <param name="sender">The Button</param>
        /// <param name="e">Event Aruments</param>
        private void butAddTimestamp_Click(object sender, EventArgs e)
        {
            GoAddTimeStamp();
        }

        /// <summary>
        /// Clicked to MenuItem Save All
        /// </summary>
        /// <param name="sender">The MenuItem</param>
        /// <param name="e">Event Arguments</param>
        private void mnuSaveAll_Click(object sender, EventArgs e)
        {
            GoSaveAllData();
        }

        /// <summary>
        /// Key Down on TreeView
        /// </summary>
        /// <param name="sender">The TreeView</param>
        /// <param name="e">Event Arguments</param>
        private void lisMeasuringProgramColl_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter toggles a program node open or closed, or moves focus from a registration node
            // into its values; the keypad plus key adds time stamps to a selected registration.
            if (e.KeyCode == Keys.Return && lisMeasuringProgramColl.SelectedNode != null)
            {
                if (lisMeasuringProgramColl.SelectedNode.Tag is CMeasuringProgram)
                {
                    if (lisMeasuringProgramColl.SelectedNode.IsExpanded)
                    {
                        lisMeasuringProgramColl.SelectedNode.Collapse();
                    }
                    else
                    {
                        lisMeasuringProgramColl.SelectedNode.Expand();
                    }
                }
                else
                {
                    if (lisMeasuringProgramColl.SelectedNode.Tag is CRegistration)
                    {
                        // Row 0 is the grid's header row, so a count of one or less means the
                        // registration has no values yet; focus then goes to the add button
                        // instead.
                        if (lisValues.Rows.Count <= 1)
                        {
                            butAddTimestamp.Focus();
                        }
                        else
                        {
                            // The current column is set to the value column before focusing, so
                            // typing edits the value straight away; if no such column is found the
                            // current column stays.
                            var columnData = lisValues.Cols["Data"];
                            if (columnData != null)
                            {
                                lisValues.Col = columnData.Index;
                            }

                            lisValues.Focus();
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Add && lisMeasuringProgramColl.SelectedNode != null && lisMeasuringProgramColl.SelectedNode.Tag is CRegistration)
            {
                GoAddTimeStamp();
            }
        }

        /// <summary>
        /// After cell edit
        /// </summary>
        /// <param name="sender">The FlexGrid</param>
        /// <param name="e">Event Arguments</param>
        private void lisValues_AfterEdit(object sender, RowColEventArgs e)
        {
            // After an edit, the method reads the new value and decides whether the row must get
            // the error value type. It then writes the result to the edited row only, or to every
            // row of a multi-row selection.
            object value = lisValues.GetData(e.Row, e.Col);
            var isErrorValueType = false;
            int errorValueTypeId = 0;
            // Only edits in the data column are checked for error values; other columns keep
            // isErrorValueType false.
            if (_Application != null && e.Col == lisValues.Cols["data"].Index)
            {
                try
                {
                    // A cleared cell is filled with -5009, and the row is marked with the error
                    // value type.
                    if (value == DBNull.Value)
                    {
                        isErrorValueType = true;
                        errorValueTypeId = _Application.ValueTypeColl.ErrorValueType.Id;
                        value = -5009;
                        lisValues.SetData(e.Row, "data", value);
                    }
                    else
                    {
                        // A number equal to a known data error code also marks the row with the
                        // error value type, and the code stays as entered. A number outside the
                        // int range throws OverflowException in Convert.ToInt32; the catch
                        // swallows it, so the value is then kept as an ordinary value.
                        if (_Application.DataErrorCodeColl.ContainsId(Convert.ToInt32(lisValues.GetData(e.Row, "data"))))
                        {
                            isErrorValueType = true;
                            errorValueTypeId = _Application.ValueTypeColl.ErrorValueType.Id;
                        }
                    }
                }
                catch (OverflowException)
                {
                }
            }

            //jestliže je vybrána vice než jedna buňka
            CellRange selection = lisValues.Selection;
            // With one cell selected, only the edited row is marked changed, and the method ends.
            if (selection.IsSingleCell)
            {
                if (isErrorValueType)
                {
                    lisValues.SetData(e.Row, "id_value_type", errorValueTypeId);
                }

                lisValues.SetData(e.Row, "changed", true);
                return;
            }

            // For a range, the edited value is copied down the edited column of every selected
            // row, each marked changed. For example, selected rows 3 to 5 and an edit in row 4 set
            // rows 3, 4 and 5. The columns c1..c2 only serve to restore the selection.
            Cursor = Cursors.WaitCursor;
            int firstRow = lisValues.Selection.r1;
            int lastRow = lisValues.Selection.r2;
            int firstCol = lisValues.Selection.c1;
            int lastCol = lisValues.Selection.c2;
            for (int row = firstRow; row <= lastRow; row++)
            {
                lisValues.SetData(row, e.Col, value);
                lisValues.SetData(row, "changed", true);
                if (isErrorValueType)
                {
                    lisValues.SetData(row, "id_value_type", errorValueTypeId);
                }
            }

            // Editing is ended and the original range reselected, so the user still sees which
            // rows were filled.
            lisValues.FinishEditing(false);
            lisValues.Select(firstRow, firstCol, lastRow, lastCol, true);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Select Range Changed
        /// </summary>
        /// <param name="sender">The FlexGrid</param>
        /// <param name="e">Event Arguments</param>
        private void lisValues_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Enter moves down only when a single cell is selected; with a range it does nothing,
            // so the range survives for the multi-row fill in lisValues_AfterEdit.
            if (e.NewRange.IsSingleCell)
            {
                lisValues.KeyActionEnter = KeyActionEnum.MoveDown;
            }
            else
            {
                lisValues.KeyActionEnter = KeyActionEnum.None;
            }
        }

        /// <summary>
        /// Click on Menu Export/Any
        /// </summary>
        /// <param name="sender">The Menu</param>
        /// <param name="e">Event Arguments</param>
        private void mnuExportToAny_Click(object sender, EventArgs e)
        {
            GoExportToAll();
        }

        /// <summary>
        /// Event ToolBarButtonClick for main toolbar
        /// </summary>
        /// <param name="sender">ToolBar</param>
        /// <param name="e">Event Args</param>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Toolbar buttons are told apart by the Tag strings set in InitializeComponent; a tag
            // with no case here does nothing.
            switch (e.Button.Tag.ToString())
            {
                case "SAVE":
                    GoSaveAllData();
                    break;
                case "METADATA":
                    GoMetadata();
                    break;
                case "EXPORTTOISKO2":
                    GoExportToISKO2();
                    break;
                case "EXPORTTOALL":
                    GoExportToAll();
                    break;
                case "HELP":
                    GoHelp();
                    break;
                case "EXIT":
                    Close();
                    break;
                case "LINEARIZATIONDATA":
                    GoLinearizationData();
                    break;
            }
        }

        /// <summary>
        /// Click on Menu Remove selected line
        /// </summary>
        /// <param name="sender">The MenuItem</param>
        /// <param name="e">Event Arguments</param>
        private void mnuRemodeSelectedLine_Click(object sender, EventArgs e)
        {
            // The context menu acts on the grid's current row selection.
            GoRemoveSelectedLines();
        }

        /// <summary>
        /// Click on Menu Import/Columns
        /// </summary>
        /// <param name="sender">The Menu Item</param>
        /// <param name="e">Event Arguments</param>
        private void mnuImportColls_Click(object sender, EventArgs e)
        {
            GoImportColumns();
        }

        /// <summary>
        /// Click on Menu Import/Usti
        /// </summary>
        /// <param name="sender">The Menu Item</param>
        /// <param name="e">Event Arguments</param>
        private void mnuImportUsti_Click(object sender, EventArgs e)
        {
            GoImportHromadny();
        }

        /// <summary>
        /// Click on Menu Import/Srazky
        /// </summary>
        /// <param name="sender">The MenuItem</param>
        /// <param name="e">Event Arguments</param>
        private void mnuImportSrazky_Click(object sender, EventArgs e)
        {
            GoImportSrazky();
        }

        /// <summary>
        /// Click on Menu File/LinearizationData
        /// <param name="sender">The Menu Item</param>
        /// <param name="e">Event Arguments</param>
        /// </summary>
        private void mnuLinearizeData_Click(object sender, EventArgs e)
        {
            GoLinearizationData();
        }

        /// <summary>
        /// Click on some flag
        /// </summary> 
        /// <param name="sender">The Menu Item</param>
        /// <param name="e">Event Arguments</param>
        private void lisValues_CellButtonClick(object sender, RowColEventArgs e)
        {
            // Raised by the '...' cell button that ShowRegistration gives the flags column.
            GoFlagEdit(e);
        }

        /// <summary>
        /// Click on Menu Find
        /// </summary>
        /// <param name="sender">The MenuItem</param>
        /// <param name="e">Event Arguments</param>
        private void mnuFind_Click(object sender, EventArgs e)
        {
            // The search dialog starts with the last search text. An empty result leaves the
            // previous text and search position unchanged.
            string findText = frmFindText.GetSearchText(_FindText);
            if (!string.IsNullOrEmpty(findText))
            {
                _FindText = findText;
                // A new search always starts from the first node.
                Find(_FindText, false);
            }
        }

        /// <summary>
        /// Click on Menu Find/FindNext
        /// </summary>
        /// <param name="sender">The MenuItem</param>
        /// <param name="e">Event Arguments</param>
        private void mnuFindNext_Click(object sender, EventArgs e)
        {
            // Find next without an earlier search text falls back to the full Find dialog.
            if (string.IsNullOrEmpty(_FindText))
            {
                mnuFind_Click(null, null);
            }
            else
            {
                Find(_FindText, true);
            }
        }

        /// <summary>
        /// On metadata loaded
        /// </summary>
        /// <param name="sender">The Application</param>
        private void Application_OnMetadataLoaded(object sender)
        {
            // The status bar, caption and tree are filled from the newly loaded metadata, and the
            // commands are enabled afterwards.
            statusBar1.Text = _Application.MetadataDescription;
            SetCaption();
            ShowMeasuringProgramInTreeView(lisMeasuringProgramColl, _Application);
            EnableAsContext();
        }

        /// <summary>
        /// Show MeastringProgram in tree view
        /// </summary>
        /// <param name="treeView">The treeView</param>
        /// <param name="application">The Application</param>
        internal static void ShowMeasuringProgramInTreeView(TreeView treeView, CApplication application)
        {
            // Rebuilds the tree from scratch. Each measuring program gets one root node, and each
            // of its registrations a child node; every node's Tag holds its object for the
            // handlers to cast.
            treeView.Nodes.Clear();
            // The regular font is copied before the tree font is made bold, so program nodes
            // inherit bold while registration nodes keep the regular weight through NodeFont.
            var registrationFont = new Font(treeView.Font, FontStyle.Regular);
            treeView.Font = new Font(treeView.Font, FontStyle.Bold);
            foreach (CMeasuringProgram item in application.MeasuringProgramColl)
            {
                var treeNode = new TreeNode { Text = item.ToString(), Tag = item };
                treeView.Nodes.Add(treeNode);
                foreach (CRegistration itemRegistration in item.RegistrationColl)
                {
                    // Registration nodes use images 2 and 3. Program nodes use the tree's default
                    // images, which are 0 and 1 on lisMeasuringProgramColl.
                    var treeNodeRegistration = new TreeNode
                    {
                        Text = itemRegistration.ToString(),
                        Tag = itemRegistration,
                        NodeFont = registrationFont,
                        ImageIndex = 2,
                        SelectedImageIndex = 3
                    };
                    treeNode.Nodes.Add(treeNodeRegistration);
                }
            }

            if (treeView.Nodes.Count > 0)
            {
                // Selecting the first program raises AfterSelect; on Form1's tree this hides the
                // value grid, because a program node is not a registration.
                treeView.SelectedNode = treeView.Nodes[0];
            }

            treeView.Focus();
        }

        /// <summary>
        /// On metadta changed
        /// </summary>
        /// <param name="sender">The Application</param>
        private void Application_OnMetadataChanged(object sender)
        {
            // After a metadata change the old tree and grid no longer match, so both are cleared
            // and the commands re-evaluated.
            statusBar1.Text = string.Empty;
            SetCaption();
            lisMeasuringProgramColl.Nodes.Clear();
            ShowRegistration(null);

            EnableAsContext();
        }

        /// <summary>
        /// Set Caption with metadata description
        /// </summary>
        private void SetCaption()
        {
            // With metadata loaded, the caption is the assembly title followed by the metadata in
            // square brackets; otherwise it is the title alone.
            if (_Application.IsMetadataLoaded)
            {
                Text = MyAssembly.GetAssemblyTitle() + @" [" + _Application.Metadata + @"]";
            }
            else
            {
                Text = MyAssembly.GetAssemblyTitle();
            }
        }

        /// <summary>
        /// Show registration
        /// </summary>
        /// <param name="registration">CRegistration</param>
        private void ShowRegistration(CRegistration registration)
        {
            if (registration != null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // The grid is bound directly to the registration's own DataTable, so edits in
                    // the grid change that table.
                    DataTable dataTable = registration.Values.DataTable;
                    //AddColumn
                    if (!dataTable.Columns.Contains("flags_int"))
                    {
                        dataTable.Columns.Add("flags_int", typeof(string));
                    }
                    //FillColumn
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // flags_int is a display column. It is added to the registration's table
                        // once and refilled on every show, so it matches the current flags text.
                        // Removed rows are skipped, and a stored row stays unchanged, so only the
                        // user's changes count as unsaved data.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        // For example, a row read from storage is Unchanged, and writing flags_int
                        // makes it Modified; AcceptChanges returns it to Unchanged. An Added or
                        // Modified row keeps its state.
                        DataRowState rowState = row.RowState;
                        row["flags_int"] = _Application.DataFlagColl.GetFlagsAsInts(Convert.ToString(row["flags"]));
                        if (rowState == DataRowState.Unchanged)
                        {
                            row.AcceptChanges();
                        }
                    }

                    // The table is bound first, because the columns configured below only exist in
                    // the grid once it is bound.
                    lisValues.DataSource = dataTable;
                    lisValues.Visible = true;
                    panValues.Visible = true;
                    //FlexGrid options
                    lisValues.KeyActionEnter = KeyActionEnum.MoveDown;
                    // Sorting and column dragging are off, so the row order and the column order
                    // set here stay as they are.
                    lisValues.AllowSorting = AllowSortingEnum.None;
                    lisValues.AllowDragging = AllowDraggingEnum.None;
                    lisValues.AllowDelete = true;
                    lisValues.ScrollBars = ScrollBars.Vertical;
                    lisValues.ExtendLastCol = true;
                    // There are no fixed columns. The first column, the time stamp after the Move
                    // below, is frozen.
                    lisValues.Cols.Fixed = 0;
                    lisValues.Cols.Frozen = 1;
                    //Formatting Columns
                    Column cid = lisValues.Cols["id_registration"];
                    // A column name not found in the grid gives null, and the property set that
                    // follows throws; the catch below reports it.
                    cid.Visible = false;
                    //datum
                    Column ctimeStamp = lisValues.Cols["time_stamp"];
                    ctimeStamp.Caption = @"Datum";
                    ctimeStamp.Format = @"ddd  dd.MM.yyyy HH:mm:ss";
                    // The time stamp becomes the first column and is read-only.
                    ctimeStamp.Move(0);
                    ctimeStamp.WidthDisplay = 130;
                    ctimeStamp.AllowEditing = false;
                    ctimeStamp.TextAlign = TextAlignEnum.RightCenter;
                    //typ
                    Column ctypValue = lisValues.Cols["id_value_type"];
                    ctypValue.Caption = @"Typ hodnoty";
                    // The value-type id is shown through a lookup built from the value-type code
                    // list.
                    ctypValue.DataMap = _Application.ValueTypeColl.GetHashtable();
                    ctypValue.TextAlign = TextAlignEnum.CenterCenter;
                    ctypValue.WidthDisplay = 120;
                    //hodnota
                    Column cValue = lisValues.Cols["data"];
                    cValue.Caption = "Hodnota";
                    // The second format section shows negative values as whole numbers in
                    // parentheses, so -5009 displays as (-5009).
                    cValue.Format = @"#######0.#####0;(-#######0)";
                    cValue.WidthDisplay = 100;
                    // Values equal to a data error code are shown through that code list instead
                    // of as plain numbers.
                    cValue.DataMap = _Application.DataErrorCodeColl.GetSortedList();
                    cValue.ComboList = @"|";
                    cValue.Move(3);
                    //exportovano
                    Column cExported = lisValues.Cols["exported"];
                    cExported.WidthDisplay = 30;
                    cExported.Caption = @"Exp";
                    cExported.AllowEditing = false;
                    cExported.AllowResizing = false;
                    cExported.TextAlign = TextAlignEnum.CenterCenter;
                    //changed
                    Column cChanged = lisValues.Cols["changed"];
                    cChanged.WidthDisplay = 30;
                    cChanged.Caption = @"Zm";
                    cChanged.AllowEditing = false;
                    cChanged.AllowResizing = false;
                    cChanged.TextAlign = TextAlignEnum.CenterCenter;
                    //flags int
                    Column cflagsInt = lisValues.Cols["flags_int"];
                    // Count - 2 puts the numeric flags column second to last.
                    cflagsInt.Move(lisValues.Cols.Count - 2);
                    cflagsInt.WidthDisplay = 30;
                    cflagsInt.Caption = @"Flagy (číslo)";
                    cflagsInt.AllowEditing = false;
                    cflagsInt.AllowResizing = true;
                    cflagsInt.TextAlign = TextAlignEnum.LeftCenter;
                    //flags
                    Column cflags = lisValues.Cols["flags"];
                    cflags.WidthDisplay = 30;
                    cflags.Caption = @"Flagy";
                    // Flags are editable only for registrations whose IsFlag is set. The '...'
                    // ComboList adds a cell button whose CellButtonClick opens GoFlagEdit.
                    cflags.AllowEditing = registration.IsFlag;
                    cflags.AllowResizing = false;
                    cflags.TextAlign = TextAlignEnum.LeftCenter;
                    cflags.ComboList = "...";
                }
                catch (Exception exception)
                {
                    // Any failure while preparing the grid is shown, and the finally block
                    // restores the cursor on every path.
                    MessageBox.Show(this, exception.Message, @"Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                // Without a registration the grid is unbound and hidden together with its button
                // panel.
                lisValues.DataSource = null;
                lisValues.Visible = false;
                panValues.Visible = false;
            }
        }

        /// <summary>
        /// Is SaveAndContinue
        /// </summary>
        /// <returns>bool</returns>
        private bool SaveAndContinue()
        {
            // Returns true at once when nothing is unsaved. Otherwise it asks the user, and
            // returns false if the user declines or the save fails, so the caller stops.
            if (!_Application.IsUnsavedData)
            {
                return true;
            }

            if (MessageBox.Show(this,
                    "Před požadovanou operací je potřeba\nuložit modifikovaná data.\n\nMám data uložit a pokračovat?",
                    @"Uložení dat", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return false;
            }

            return GoSaveAllData();
        }

        /// <summary>
        /// Go Save All modified data
        /// </summary>
        /// <returns>bool</returns>
        private bool GoSaveAllData()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Any open cell editor is ended before the application saves.
                lisValues.FinishEditing(true);
                // A save exception is shown and turned into false. That keeps the window open in
                // Form1_Closing and stops callers of SaveAndContinue.
                _Application.SaveAllData();
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, @"Uložit data", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Go Metadata
        /// </summary>
        private void GoMetadata()
        {
            // Switching metadata with unsaved edits requires saving them first.
            if (!SaveAndContinue())
            {
                return;
            }

            using (var formMetadata = new frmMetadata(_Application))
            {
                formMetadata.ShowDialog(this);
                // Commands are re-evaluated from the state the dialog left. The tree and caption
                // are handled by the metadata event handlers.
                EnableAsContext();
            }
        }

        /// <summary>
        /// Go Delete Data
        /// </summary>
        private void GoDeleteData()
        {
            // The save question is asked only when unsaved data exist; SaveAndContinue would
            // repeat that check anyway.
            bool canContinue = true;
            lisValues.FinishEditing(true);
            if (_Application.IsUnsavedData)
            {
                canContinue = SaveAndContinue();
            }

            if (canContinue)
            {
                var formDeleteData = new frmDeleteData(_Application);
                int deletedCount = 0;
                if (formDeleteData.ShowDialog(this) == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    Refresh();
                    try
                    {
                        // The finally block also runs after a failed delete. It clears the caches
                        // of all registrations, shows the selected registration again and reports
                        // the count, which stays 0 when DeleteData threw.
                        deletedCount = _Application.DeleteData(formDeleteData.DeleteDataSetting);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(this, exception.Message, @"Rušení dat", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        _Application.ClearCacheInAllRegistration();
                        ShowRegistration(lisMeasuringProgramColl.SelectedNode?.Tag as CRegistration);
                        MessageBox.Show(this, $@"Počet zrušených záznamů: {deletedCount}", @"Rušení dat", MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }

                    Cursor = Cursors.Default;
                }

                formDeleteData.Dispose();
            }
            else
            {
                // A declined or failed save ends here with a notice that nothing was deleted.
                MessageBox.Show(this, @"Data nebyla zrušena.", @"Rušení dat",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Go export to ISKO2
        /// </summary>
        private void GoExportToISKO2()
        {
            bool canContinue = true;
            lisValues.FinishEditing(true);
            if (_Application.IsUnsavedData)
            {
                // Export runs only after unsaved edits were saved, or after the user confirmed
                // there was nothing to save.
                canContinue = SaveAndContinue();
            }

            if (canContinue)
            {
                var formExportToIsko2 = new frmExportToISKO2(_Application);
                if (formExportToIsko2.ShowDialog(this) == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    Refresh();
                    try
                    {
                        // An export error is shown, and the dialog is disposed afterwards in
                        // either case.
                        _Application.ExportToISKO2(formExportToIsko2.ExportISKO2Setting);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(this, exception.Message, @"Export do ISKO2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    Cursor = Cursors.Default;
                }
                formExportToIsko2.Dispose();
                // The selected registration is shown again, refilling the grid from its table,
                // whether or not the export ran.
                ShowRegistration(lisMeasuringProgramColl.SelectedNode?.Tag as CRegistration);
            }
            else
            {
                // A declined or failed save ends here with a notice that nothing was exported.
                MessageBox.Show(this, @"Data nebyla exportována.", @"Export do ISKO2",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Go export to all registrated formats
        /// </summary>
        private void GoExportToAll()
        {
            lisValues.FinishEditing(true);
            // The save question always goes through SaveAndContinue, which returns true at once
            // when nothing is unsaved.
            if (!SaveAndContinue())
            {
                return;
            }

            var formExportToAll = new frmExportToAll(_Application, _Application.ExportDirectory);
            if (formExportToAll.ShowDialog(this) == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;
                Refresh();
                // The chosen directory is stored in the application before exporting, so it is
                // kept even if the export fails, and SaveConfiguration on close can persist it.
                _Application.ExportDirectory = formExportToAll.ExportDirectory;
                try
                {
                    _Application.ExportToAll(formExportToAll.ExportAllSetting);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, @"Export v univerzálním tvaru", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Cursor = Cursors.Default;
            }
            formExportToAll.Dispose();
            // The selected registration is shown again whether the dialog was confirmed or
            // cancelled.
            ShowRegistration(lisMeasuringProgramColl.SelectedNode?.Tag as CRegistration);
        }

        /// <summary>
        /// Go show help
        /// </summary>
        private void GoHelp()
        {
            try
            {
                // Opens the table of contents of the help namespace set in the constructor; any
                // exception is shown instead of being passed on.
                Help.ShowHelp(this,
                    helpProvider1.HelpNamespace,
                    HelpNavigator.TableOfContents);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, @"Nápověda", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Go Add TimeStamp
        /// </summary>
        private void GoAddTimeStamp()
        {
            // Works on the registration selected in the tree; the dialog starts from that
            // registration's last time stamp and from the stored memento.
            var selectedRegistration = lisMeasuringProgramColl.SelectedNode.Tag as CRegistration;
            var formAddTimestamps = new frmAddTimestamps(_Application, selectedRegistration, selectedRegistration.Values.LastTimeStamp);
            formAddTimestamps.SetMemento(_AddTimeStampMemento);
            if (formAddTimestamps.ShowDialog(this) == DialogResult.OK)
            {
                Refresh();
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The whole array of time stamps from the dialog is added in one call, with
                    // one value type, value and flags text.
                    selectedRegistration.Values.AddNew(formAddTimestamps.GetTimeStampArray(),
                        formAddTimestamps.ValueType,
                        formAddTimestamps.Value, formAddTimestamps.Flags);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, "Časová razítka", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Cursor = Cursors.Default;
            }

            // The memento is taken even after Cancel, so the next opening shows the last dialog
            // state.
            _AddTimeStampMemento = formAddTimestamps.GetMemento();
            formAddTimestamps.Dispose();
        }

        /// <summary>
        /// Go remove selected lines
        /// </summary>
        private void GoRemoveSelectedLines()
        {
            // Removes the rows of the current grid selection. A range that touches row 0, the
            // header row, is ignored.
            CellRange selection = lisValues.Selection;
            int firstRow = selection.r1;
            int lastRow = selection.r2;
            string strMessage = string.Empty;
            if (firstRow > 0 && lastRow > 0)
            {
                // The question follows Czech grammatical number: one row, 2 to 4 rows, or 5 and
                // more. For example, rows 4 to 7 give a difference of 3, so the 2-to-4 form is
                // used with the count 4.
                switch (lastRow - firstRow)
                {
                    case 0:
                        strMessage = "Zrušit vybraný řádek?";
                        break;
                    case 1:
                    case 2:
                    case 3:
                        strMessage = "Zrušit " + Convert.ToString(lastRow - firstRow + 1) +
                                     " vybrané řádky?";
                        break;
                    default:
                        strMessage = "Zrušit " + Convert.ToString(lastRow - firstRow + 1) +
                                     " vybraných řádků?";
                        break;
                }

                if (MessageBox.Show(this, strMessage, "Zrušit data", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Cursor = Cursors.WaitCursor;
                    // Rows are removed from the bottom up, so each removal leaves the indexes of
                    // the rows still to remove unchanged.
                    for (int row = lastRow; row >= firstRow; row--)
                    {
                        lisValues.Rows.Remove(row);
                    }
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Close FormImportCSV
        /// </summary>
        /// <param name="sender">The frmImportCSV</param>
        /// <param name="e">Event Arguments</param>
        private void FormImportCSV_Closed(object sender, EventArgs e)
        {
            // Runs whenever the import window closes, by any route. It forgets the window and
            // clears the menu check mark, detaching the Click handler while Checked changes and
            // attaching it again.
            _FormImportCSV = null;
            mnuImportCols.Click -= mnuImportColls_Click;
            mnuImportCols.Checked = false;
            mnuImportCols.Click += mnuImportColls_Click;
        }

        /// <summary>
        /// Import data
        /// </summary>
        /// <param name="sender">The frmImportCSV</param>
        /// <param name="dataTable">The DataTable</param>
        /// <param name="isRewrite">Is rewrite</param>
        /// <param name="stringBuilder">The StringBuilder for messages</param>
        private void FormImportCSV_OnDataImport(object sender, DataTable dataTable, bool isRewrite, System.Text.StringBuilder stringBuilder)
        {
            // Imported rows go to the registration selected in the main tree at the moment of
            // import; without one, nothing is imported.
            var registration = lisMeasuringProgramColl.SelectedNode?.Tag as CRegistration;
            if (registration == null)
            {
                MessageBox.Show(this, "Není vybrána registrace.", "Import",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Cursor = Cursors.WaitCursor;
            // A substitute rule is looked up only when substitution is enabled; null means no
            // substitution.
            var valueSubstituteRule = _Application.ImportRulesCSV.ValueSubstituteRuleColl.Enabled ? _Application.ImportRulesCSV.ValueSubstituteRuleColl.GetFor(registration) : null;

            // The row-exists handler is attached only for this one Import call and detached right
            // after, so its questions appear only during this import.
            registration.Values.OnImportedRowExist += Values_OnImportedRowExist;
            registration.Values.Import(dataTable, isRewrite, stringBuilder, valueSubstituteRule,
                _Application.ValueTypeColl.DefaultValue.Id, _Application.ImportRulesCSV.ValueSubstituteRuleColl.SetFlagEnabled,
                _Application.ImportRulesCSV.ValueSubstituteRuleColl.Flag);
            registration.Values.OnImportedRowExist -= Values_OnImportedRowExist;
            Cursor = Cursors.Default;
        }

        void Values_OnImportedRowExist(object sender, ImportedRowExistEventArgs e)
        {
            // The answer is mapped to e.Action for the import code. Yes gives CallWarning, No
            // gives Ignore and Cancel gives Cancel.
            switch (MessageBox.Show(this, "Při importu došlo k následující chybě:\n\n" + e.Message + "\n\nChcete nadále zobrazovat tyto zprávy, případně ukončit import ?", "Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
            {
                case DialogResult.Yes:
                    e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.CallWarning;
                    break;
                case DialogResult.No:
                    e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.Ignore;
                    break;
                case DialogResult.Cancel:
                    e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.Cancel;
                    break;
            }
        }

        /// <summary>
        /// Go import columns /from file CSV)
        /// </summary>
        private void GoImportColumns()
        {
            // Works as a toggle. With no window open, it creates and shows one modeless window
            // with import and close handlers and checks the menu item. With a window open, it
            // detaches the import handler and closes it, and FormImportCSV_Closed then resets the
            // field and the check mark.
            if (_FormImportCSV == null)
            {
                _FormImportCSV = new frmImportCSV(_Application, _Application.ImportRulesCSV, _Application.DataErrorCodeColl, _Application.ValueTypeColl);
                _FormImportCSV.OnDataImport += FormImportCSV_OnDataImport;
                _FormImportCSV.Closed += FormImportCSV_Closed;
                _FormImportCSV.Show();
                mnuImportCols.Click -= mnuImportColls_Click;
                mnuImportCols.Checked = true;
                mnuImportCols.Click += mnuImportColls_Click;
            }
            else
            {
                _FormImportCSV.OnDataImport -= FormImportCSV_OnDataImport;
                _FormImportCSV.Close();
            }
        }

        /// <summary>
        /// Go import
        /// </summary>
        private void GoImportHromadny()
        {
            // Bulk import runs in its own modal dialog, which gets the import rules and the
            // application.
            var formImportHromadny = new frmImportHromadny(_Application.ImportRulesHromadny, _Application);
            formImportHromadny.ShowDialog();
            formImportHromadny.Dispose();
        }

        /// <summary>
        /// Go import srazky
        /// </summary>
        private void GoImportSrazky()
        {
            var formImportSrazky = new frmImportSrazky(_Application.ImportRulesSrazky, _Application);
            formImportSrazky.ShowDialog();
            formImportSrazky.Dispose();
        }

        /// <summary>
        /// Go Settings
        /// </summary>
        private void GoSetting()
        {
            using (var formSettings = new frmSettings(_Application))
            {
                formSettings.ShowDialog(this);
                formSettings.Dispose();
            }
        }

        /// <summary>
        /// Flag edit
        /// </summary>
        /// <param name="e">Event Arguments</param>
        private void GoFlagEdit(RowColEventArgs e)
        {
            // The flags dialog starts from the flags text of the clicked row; Cancel disposes it
            // and changes nothing.
            var formFlagsEdit = new frmFlagsEdit(_Application.DataFlagColl, Convert.ToString(lisValues.GetData(e.Row, "flags")));
            if (formFlagsEdit.ShowDialog() != DialogResult.OK)
            {
                formFlagsEdit.Dispose();
                return;
            }

            // The new flags text and its numeric form come from the same dialog result and are
            // written together, so flags and flags_int stay in step.
            int errorValueTypeId = _Application.ValueTypeColl.ErrorValueType.Id;
            string newFlag = formFlagsEdit.NewFlags;
            string newFlagsInt = _Application.DataFlagColl.GetFlagsAsInts(formFlagsEdit.NewFlags);

            // lisValues_AfterEdit is detached while the rows are written and attached again at the
            // end of this OK path.
            lisValues.AfterEdit -= lisValues_AfterEdit;

            //jestliže je vybrána vice než jedna buňka
            if (lisValues.Selection.IsSingleCell)
            {
                lisValues.SetData(e.Row, "flags", newFlag);
                lisValues.SetData(e.Row, "flags_int", newFlagsInt);
                // Flags that the dialog reports as incorrect switch the row to the error value
                // type; otherwise the type stays as it was.
                if (formFlagsEdit.IsIncorrectInNewFlags)
                {
                    lisValues.SetData(e.Row, "id_value_type", errorValueTypeId);
                }

                lisValues.SetData(e.Row, "changed", true);
            }
            else
            {
                Cursor = Cursors.WaitCursor;

                // For a range, every selected row gets the same flags and is marked changed. For
                // example, rows 2 to 6 update five rows.
                int firstRow = lisValues.Selection.r1;
                int lastRow = lisValues.Selection.r2;
                int firstCol = lisValues.Selection.c1;
                int lastCol = lisValues.Selection.c2;
                for (int row = firstRow; row <= lastRow; row++)
                {
                    lisValues.SetData(row, "flags", newFlag);
                    lisValues.SetData(row, "flags_int", newFlagsInt);
                    lisValues.SetData(row, "changed", true);
                    if (formFlagsEdit.IsIncorrectInNewFlags)
                    {
                        lisValues.SetData(row, "id_value_type", errorValueTypeId);
                    }
                }

                // Editing is ended and the original range reselected, as in lisValues_AfterEdit.
                lisValues.FinishEditing(false);
                lisValues.Select(firstRow, firstCol, lastRow, lastCol, true);
                Cursor = Cursors.Default;
            }

            formFlagsEdit.Dispose();
            lisValues.AfterEdit += lisValues_AfterEdit;
        }

        /// <summary>
        /// Find registration text
        /// </summary>
        /// <param name="text">Podhrněný text</param>
        /// <param name="continues">Find next registration</param>
        private void Find(String text, bool continues)
        {
            // Searches only the root nodes, which are the measuring programs. It compares their
            // text case-insensitively in the current culture and selects the first match.
            bool isFind = false;
            // A continued search starts one past the last match. For example, a last hit at node 2
            // makes Find next start at node 3.
            int startIndex = continues ? _FindStartIndex + 1 : 0;

            for (int pos = startIndex; pos < lisMeasuringProgramColl.Nodes.Count; pos++)
            {
                if (lisMeasuringProgramColl.Nodes[pos].Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    lisMeasuringProgramColl.SelectedNode = lisMeasuringProgramColl.Nodes[pos];
                    isFind = true;
                    // The hit position is stored for the next Find next; a search without a hit
                    // leaves it unchanged.
                    _FindStartIndex = pos;
                    break;
                }
            }

            if (isFind)
            {
                return;
            }

            // When a continued search finds nothing further, the user may wrap to the top, which
            // repeats the search from node 0.
            if (continues && startIndex > 0)
            {
                if (MessageBox.Show("Další výskyt '" + text + "' nenalezen." +
                                    "\r\nPokračovat v hledání od začátku dokumentu?",
                                    @"Hledat", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Find(text, false);
                }
            }
            else
            {
                if (continues && startIndex == 0)
                {
                    MessageBox.Show("Další výskyt '" + text + "' nenalezen.",
                        @"Hledat", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // A fresh search without a match only reports it, and the stored position
                    // stays.
                    MessageBox.Show("Výskyt '" + text + "' nenalezen.",
                        @"Hledat", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Go to narovnat data
        /// </summary>
        private void GoLinearizationData()
        {
            // Pending edits are ended and unsaved data saved first. Linearization then works on
            // the selected registration only.
            lisValues.FinishEditing(true);
            if (_Application.IsUnsavedData && !SaveAndContinue())
            {
                return;
            }

            var registration = lisMeasuringProgramColl.SelectedNode?.Tag as CRegistration;
            if (registration == null)
            {
                MessageBox.Show(@"Vyberte napřed primární registraci.", @"Narovnání nepravidelných měření", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var frmLinearizationData = new FrmLinearizationData(_Application, registration);
            if (frmLinearizationData.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the registration is shown again, refilling the grid from its table.
                ShowRegistration(registration);
            }

            frmLinearizationData.Dispose();
        }

        /// <summary>
        /// Enable button, menu items if metadata
        /// </summary>
        private void EnableAsContext()
        {
            // The data commands depend only on whether a measuring-program collection exists.
            // Metadata, settings, search and help commands are not touched here.
            bool enable = _Application.MeasuringProgramColl != null;
            mnuSaveAll.Enabled = enable;
            butSave.Enabled = enable;
            mnuExport.Enabled = enable;
            butExportISKO2.Enabled = enable;
            butExportToAll.Enabled = enable;
            mnuImport.Enabled = enable;
            mnuDeleteData.Enabled = enable;
            MnuLinearizeData.Enabled = enable;
            ButLinearizationData.Enabled = enable;
        }

        #endregion

        #region FIELDS

        /// <summary>
        /// Application
        /// </summary>
        private CApplication _Application;

        /// <summary>
        /// Memento for add timestamo form
        /// </summary>
        private CAddTimeStampMemento _AddTimeStampMemento;

        /// <summary>
        /// Instance of FormImportCSV
        /// </summary>
        private frmImportCSV _FormImportCSV;

        /// <summary>
        /// Text to find
        /// </summary>
        private string _FindText = string.Empty;

        /// <summary>
        /// Start index for find
        /// </summary>
        private int _FindStartIndex;

        #endregion

        #region METHODS TO COMPLETLY

        #region COMPLETE METHOD

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is disposed only on an explicit
            // dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion COMPLETE METHOD

        #region INFORMATION METHOD

        #endregion INFORMATION METHOD

        #endregion METHODS TO COMPLETLY

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mnuMain = new System.Windows.Forms.MainMenu(this.components);
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuSaveAll = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuMetadata = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuExport = new System.Windows.Forms.MenuItem();
            this.mnuExportToISKO2 = new System.Windows.Forms.MenuItem();
            this.mnuExportToAny = new System.Windows.Forms.MenuItem();
            this.mnuImport = new System.Windows.Forms.MenuItem();
            this.mnuImportCols = new System.Windows.Forms.MenuItem();
            this.mnuImportUsti = new System.Windows.Forms.MenuItem();
            this.mnuImportSrazky = new System.Windows.Forms.MenuItem();
            this.mnuDeleteData = new System.Windows.Forms.MenuItem();
            this.MnuLinearizeData = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuSettings = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuSearch = new System.Windows.Forms.MenuItem();
            this.mnuFind = new System.Windows.Forms.MenuItem();
            this.mnuFindNext = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuHelpFor = new System.Windows.Forms.MenuItem();
            this.mnuProgramOnWWW = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lisValues = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuRemodeSelectedLine = new System.Windows.Forms.MenuItem();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lisMeasuringProgramColl = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.panValues = new System.Windows.Forms.Panel();
            this.butAddTimestamp = new System.Windows.Forms.Button();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.butSave = new System.Windows.Forms.ToolBarButton();
            this.butMetadata = new System.Windows.Forms.ToolBarButton();
            this.butSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.butExportISKO2 = new System.Windows.Forms.ToolBarButton();
            this.butExportToAll = new System.Windows.Forms.ToolBarButton();
            this.ButLinearizationData = new System.Windows.Forms.ToolBarButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.realPosition1 = new IDEA.Forms.RealPosition(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.lisValues)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuSearch,
            this.menuItem3});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSaveAll,
            this.menuItem4,
            this.mnuMetadata,
            this.menuItem2,
            this.mnuExport,
            this.mnuImport,
            this.MnuLinearizeData,
            this.mnuDeleteData,
            this.menuItem1,
            this.mnuSettings,
            this.menuItem6,
            this.mnuExit});
            this.mnuFile.Text = "&Soubor";
            // 
            // mnuSaveAll
            // 
            this.mnuSaveAll.Index = 0;
            this.mnuSaveAll.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.mnuSaveAll.Text = "&Uložit";
            this.mnuSaveAll.Click += new System.EventHandler(this.mnuSaveAll_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "-";
            // 
            // mnuMetadata
            // 
            this.mnuMetadata.Index = 2;
            this.mnuMetadata.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.mnuMetadata.Text = "M&etadata…";
            this.mnuMetadata.Click += new System.EventHandler(this.mnuMetadata_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 3;
            this.menuItem2.Text = "-";
            // 
            // mnuExport
            // 
            this.mnuExport.Index = 4;
            this.mnuExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExportToISKO2,
            this.mnuExportToAny});
            this.mnuExport.Text = "&Export";
            // 
            // mnuExportToISKO2
            // 
            this.mnuExportToISKO2.Index = 0;
            this.mnuExportToISKO2.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
            this.mnuExportToISKO2.Text = "Export do &ISKO2…";
            this.mnuExportToISKO2.Click += new System.EventHandler(this.mnuExportToISKO2_Click);
            // 
            // mnuExportToAny
            // 
            this.mnuExportToAny.Index = 1;
            this.mnuExportToAny.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.mnuExportToAny.Text = "Export v &univerzálním tvaru…";
            this.mnuExportToAny.Click += new System.EventHandler(this.mnuExportToAny_Click);
            // 
            // mnuImport
            // 
            this.mnuImport.Index = 5;
            this.mnuImport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuImportCols,
            this.mnuImportUsti,
            this.mnuImportSrazky});
            this.mnuImport.Text = "&Import";
            // 
            // mnuImportCols
            // 
            this.mnuImportCols.Index = 0;
            this.mnuImportCols.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            this.mnuImportCols.Text = "Sloupcový &import…";
            this.mnuImportCols.Click += new System.EventHandler(this.mnuImportColls_Click);
            // 
            // mnuImportUsti
            // 
            this.mnuImportUsti.Index = 1;
            this.mnuImportUsti.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
            this.mnuImportUsti.Text = "Hromadný import…";
            this.mnuImportUsti.Click += new System.EventHandler(this.mnuImportUsti_Click);
            // 
            // mnuImportSrazky
            // 
            this.mnuImportSrazky.Index = 2;
            this.mnuImportSrazky.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            this.mnuImportSrazky.Text = "Hromadný import srážek…";
            this.mnuImportSrazky.Click += new System.EventHandler(this.mnuImportSrazky_Click);
            // 
            // mnuDeleteData
            // 
            this.mnuDeleteData.Index = 7;
            this.mnuDeleteData.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
            this.mnuDeleteData.Text = "&Zrušit exportovaná data…";
            this.mnuDeleteData.Click += new System.EventHandler(this.menuDeleteData_Click);
            // 
            // MnuLinearizeData
            // 
            this.MnuLinearizeData.Index = 6;
            this.MnuLinearizeData.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
            this.MnuLinearizeData.Text = "Narovnání nepravidelných měření";
            this.MnuLinearizeData.Click += new System.EventHandler(this.mnuLinearizeData_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 8;
            this.menuItem1.Text = "-";
            // 
            // mnuSettings
            // 
            this.mnuSettings.Index = 9;
            this.mnuSettings.Text = "&Možnosti…";
            this.mnuSettings.Click += new System.EventHandler(this.menuSettings_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 10;
            this.menuItem6.Text = "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 11;
            this.mnuExit.Text = "&Konec";
            this.mnuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // mnuSearch
            // 
            this.mnuSearch.Index = 1;
            this.mnuSearch.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFind,
            this.mnuFindNext});
            this.mnuSearch.Text = "Hl&edat";
            // 
            // mnuFind
            // 
            this.mnuFind.Index = 0;
            this.mnuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.mnuFind.Text = "Najít…";
            this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
            // 
            // mnuFindNext
            // 
            this.mnuFindNext.Index = 1;
            this.mnuFindNext.Shortcut = System.Windows.Forms.Shortcut.F3;
            this.mnuFindNext.Text = "Najít další";
            this.mnuFindNext.Click += new System.EventHandler(this.mnuFindNext_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpFor,
            this.mnuProgramOnWWW,
            this.mnuAbout});
            this.menuItem3.Text = "Nápo&věda";
            // 
            // mnuHelpFor
            // 
            this.mnuHelpFor.Index = 0;
            this.mnuHelpFor.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.mnuHelpFor.Text = "Nápo&věda pro ";
            this.mnuHelpFor.Click += new System.EventHandler(this.menuHelpFor_Click);
            // 
            // mnuProgramOnWWW
            // 
            this.mnuProgramOnWWW.Index = 1;
            this.mnuProgramOnWWW.Text = "Program v síti &WWW";
            this.mnuProgramOnWWW.Click += new System.EventHandler(this.mnuProgramOnWWW_Click);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Index = 2;
            this.mnuAbout.Text = "&O aplikaci ";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // lisValues
            // 
            this.lisValues.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.lisValues.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.lisValues.ContextMenu = this.contextMenu1;
            this.lisValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lisValues.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Inset;
            this.lisValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lisValues.Location = new System.Drawing.Point(0, 0);
            this.lisValues.Name = "lisValues";
            this.lisValues.Rows.DefaultSize = 19;
            this.lisValues.Size = new System.Drawing.Size(349, 264);
            this.lisValues.StyleInfo = resources.GetString("lisValues.StyleInfo");
            this.lisValues.TabIndex = 2;
            this.toolTip1.SetToolTip(this.lisValues, "Tabulka naměřených hodnot");
            this.lisValues.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.lisValues_AfterSelChange);
            this.lisValues.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisValues_AfterEdit);
            this.lisValues.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisValues_CellButtonClick);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRemodeSelectedLine});
            // 
            // mnuRemodeSelectedLine
            // 
            this.mnuRemodeSelectedLine.DefaultItem = true;
            this.mnuRemodeSelectedLine.Index = 0;
            this.mnuRemodeSelectedLine.Text = "Zrušit…";
            this.mnuRemodeSelectedLine.Click += new System.EventHandler(this.mnuRemodeSelectedLine_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 340);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(552, 16);
            this.statusBar1.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 44);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 296);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lisMeasuringProgramColl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 44);
            this.panel1.Name = "panel1";
            this.realPosition1.SetRestoreLocation(this.panel1, true);
            this.panel1.Size = new System.Drawing.Size(200, 296);
            this.panel1.TabIndex = 2;
            // 
            // lisMeasuringProgramColl
            // 
            this.lisMeasuringProgramColl.BackColor = System.Drawing.SystemColors.Info;
            this.lisMeasuringProgramColl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lisMeasuringProgramColl.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lisMeasuringProgramColl.HideSelection = false;
            this.lisMeasuringProgramColl.ImageIndex = 0;
            this.lisMeasuringProgramColl.ImageList = this.imageList1;
            this.lisMeasuringProgramColl.Location = new System.Drawing.Point(0, 0);
            this.lisMeasuringProgramColl.Name = "lisMeasuringProgramColl";
            this.lisMeasuringProgramColl.SelectedImageIndex = 1;
            this.lisMeasuringProgramColl.ShowRootLines = false;
            this.lisMeasuringProgramColl.Size = new System.Drawing.Size(200, 296);
            this.lisMeasuringProgramColl.TabIndex = 0;
            this.lisMeasuringProgramColl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.lisMeasuringProgramColl_AfterSelect);
            this.lisMeasuringProgramColl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lisMeasuringProgramColl_KeyDown);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lisValues);
            this.panel2.Controls.Add(this.panValues);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(203, 44);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(349, 296);
            this.panel2.TabIndex = 3;
            // 
            // panValues
            // 
            this.panValues.BackColor = System.Drawing.SystemColors.Control;
            this.panValues.Controls.Add(this.butAddTimestamp);
            this.panValues.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panValues.Location = new System.Drawing.Point(0, 264);
            this.panValues.Name = "panValues";
            this.panValues.Size = new System.Drawing.Size(349, 32);
            this.panValues.TabIndex = 3;
            // 
            // butAddTimestamp
            // 
            this.butAddTimestamp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.butAddTimestamp.Location = new System.Drawing.Point(8, 6);
            this.butAddTimestamp.Name = "butAddTimestamp";
            this.butAddTimestamp.Size = new System.Drawing.Size(128, 20);
            this.butAddTimestamp.TabIndex = 1;
            this.butAddTimestamp.Text = "&Přidat časová razítka…";
            this.butAddTimestamp.Click += new System.EventHandler(this.butAddTimestamp_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.butSave,
            this.butMetadata,
            this.butSeparator1,
            this.butExportISKO2,
            this.butExportToAll,
            this.ButLinearizationData});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList2;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(552, 44);
            this.toolBar1.TabIndex = 4;
            this.toolBar1.Wrappable = false;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // butSave
            // 
            this.butSave.ImageIndex = 0;
            this.butSave.Name = "butSave";
            this.butSave.Tag = "SAVE";
            this.butSave.ToolTipText = "Uložit";
            // 
            // butMetadata
            // 
            this.butMetadata.ImageIndex = 3;
            this.butMetadata.Name = "butMetadata";
            this.butMetadata.Tag = "METADATA";
            this.butMetadata.ToolTipText = "Metadata";
            // 
            // butSeparator1
            // 
            this.butSeparator1.Name = "butSeparator1";
            this.butSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // butExportISKO2
            // 
            this.butExportISKO2.ImageIndex = 2;
            this.butExportISKO2.Name = "butExportISKO2";
            this.butExportISKO2.Tag = "EXPORTTOISKO2";
            this.butExportISKO2.ToolTipText = "Export do ISKO2";
            // 
            // butExportToAll
            // 
            this.butExportToAll.ImageIndex = 1;
            this.butExportToAll.Name = "butExportToAll";
            this.butExportToAll.Tag = "EXPORTTOALL";
            this.butExportToAll.ToolTipText = "Export v univerzálním tvaru";
            // 
            // ButLinearizationData
            // 
            this.ButLinearizationData.ImageIndex = 4;
            this.ButLinearizationData.Name = "ButLinearizationData";
            this.ButLinearizationData.Tag = "LINEARIZATIONDATA";
            this.ButLinearizationData.ToolTipText = "Narovnání nepravidelných měření";
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "benzen.png");
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(552, 356);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.toolBar1);
            this.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mnuMain;
            this.Name = "Form1";
            this.realPosition1.SetRestoreLocation(this, true);
            this.Text = "Form1";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lisValues)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panValues.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region PUBLIC METHODS

        #endregion

        /// <summary>
        /// Container for the main menu, tooltip, image lists and position helper; Dispose releases
        /// them through it.
        /// </summary>
        private IContainer components;
        private MainMenu mnuMain;
        private MenuItem mnuFile;
        private MenuItem mnuExit;
        private MenuItem mnuMetadata;
        private MenuItem mnuExport;
        private MenuItem mnuExportToISKO2;
        private MenuItem mnuExportToAny;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem mnuAbout;
        private MenuItem mnuProgramOnWWW;
        private MenuItem mnuHelpFor;
        private ToolTip toolTip1;
        private HelpProvider helpProvider1;
        private MenuItem mnuSettings;
        private StatusBar statusBar1;
        private Splitter splitter1;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Registered with SetRestoreLocation for panel1 and for the form itself in
        /// InitializeComponent.
        /// </summary>
        private RealPosition realPosition1;
        /// <summary>
        /// Value grid, bound by ShowRegistration to the selected registration's DataTable, and
        /// unbound and hidden while no registration is selected.
        /// </summary>
        private C1FlexGrid lisValues;
        private Button butAddTimestamp;
        /// <summary>
        /// Bottom panel with the add-time-stamps button, shown and hidden together with the grid.
        /// </summary>
        private Panel panValues;
        private MenuItem mnuSaveAll;
        private MenuItem menuItem4;
        private ToolBar toolBar1;
        /// <summary>
        /// Tree of measuring programs and registrations; each node's Tag holds the
        /// CMeasuringProgram or CRegistration object the handlers cast.
        /// </summary>
        private TreeView lisMeasuringProgramColl;
        private ToolBarButton butExportISKO2;
        private ToolBarButton butExportToAll;
        private ToolBarButton butSave;
        private ToolBarButton butSeparator1;
        private ToolBarButton butMetadata;
        private ImageList imageList2;
        private ImageList imageList1;
        private ContextMenu contextMenu1;
        private MenuItem mnuRemodeSelectedLine;
        /// <summary>
        /// Its check mark shows whether the modeless CSV import window is open.
        /// </summary>
        private MenuItem mnuImportCols;
        private MenuItem mnuImport;
        private MenuItem mnuImportUsti;
        private MenuItem mnuImportSrazky;
        private MenuItem mnuSearch;
        private MenuItem mnuFind;
        private MenuItem mnuFindNext;
        private MenuItem mnuDeleteData;
        private MenuItem menuItem6;
        /// <summary>
        /// Linearization toolbar button, enabled and disabled with the other data commands in
        /// EnableAsContext.
        /// </summary>
        private ToolBarButton ButLinearizationData;
        private MenuItem MnuLinearizeData;
    }
}
