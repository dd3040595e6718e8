/*
 * A dialog lets the user tick flags from a flag collection and returns the ticked ones as a
 * comma-separated list of abbreviations. The constructor stores the collection and the current
 * list. On Load, ShowItemColl builds a four-column grid, ticking each row whose abbreviation is in
 * the current list. Space or Enter toggles the focused row. OK or Ctrl+Enter runs butOk_Click,
 * which fills NewFlags and IsIncorrectInNewFlags before closing with OK. With the parameterless
 * constructor the collection stays null, so the grid shows only its header.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ManualDataImporter
{
	/// <summary>
	/// Dialog pro editaci Flag pro konkrétní položku dat (sloupec + KF + zdroj + číslo skupiny položek)
	/// </summary>
	public class frmFlagsEdit : Form
	{
		private readonly CDataFlagColl _DataFlagColl;
		/// <summary>
		/// Comma-separated abbreviations matched against each flag in ShowItemColl; left empty by
		/// the parameterless constructor.
		/// </summary>
		private readonly string _CurrentFlags = string.Empty;
		private string _NewFlags = string.Empty;
		private bool _IsIncorrectInNewFlags;

		private Button butOk;
		private Button butCancel;
		private IDEA.Forms.RealPosition realPosition1;
		private C1FlexGrid lisItemColl;
		private Button butClearAll;
		private ToolTip toolTip1;
		private IContainer components;

		public frmFlagsEdit()
		{
			InitializeComponent();
		}

		internal frmFlagsEdit(CDataFlagColl dataFlagColl, string currentFlags)
			: this()
		{
			_DataFlagColl = dataFlagColl;
			_CurrentFlags = currentFlags;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				components?.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.butOk = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.realPosition1 = new IDEA.Forms.RealPosition(this.components);
			this.lisItemColl = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.butClearAll = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.lisItemColl)).BeginInit();
			this.SuspendLayout();
			//
			// butOk
			//
			this.butOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.butOk.Location = new System.Drawing.Point(168, 237);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(50, 20);
			this.butOk.TabIndex = 2;
			this.butOk.Text = "&OK";
			this.toolTip1.SetToolTip(this.butOk, "Potvrdit změny a zavřít dialog (Ctrl+Enter)");
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			//
			// butCancel
			//
			this.butCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(224, 237);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(50, 20);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "&Storno";
			this.toolTip1.SetToolTip(this.butCancel, "Odvolat změny a zavřít dialog (Esc)");
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			//
			// lisItemColl
			//
			this.lisItemColl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lisItemColl.BorderStyle = ((C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum)(3));
			this.lisItemColl.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.lisItemColl.Location = new System.Drawing.Point(0, 0);
			this.lisItemColl.Name = "lisItemColl";
			this.lisItemColl.Rows.DefaultSize = 17;
			this.lisItemColl.Size = new System.Drawing.Size(280, 232);
			this.lisItemColl.TabIndex = 0;
			this.lisItemColl.KeyDown += new System.Windows.Forms.KeyEventHandler(lisItemColl_KeyDown);
			//
			// butClearAll
			//
			this.butClearAll.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.butClearAll.Location = new System.Drawing.Point(8, 237);
			this.butClearAll.Name = "butClearAll";
			this.butClearAll.Size = new System.Drawing.Size(64, 20);
			this.butClearAll.TabIndex = 1;
			this.butClearAll.Text = "&Zrušit vše";
			this.toolTip1.SetToolTip(this.butClearAll, "Zrušit zatržení u všech položek");
			this.butClearAll.Click += new System.EventHandler(this.butClearAll_Click);
			//
			// frmFlagsEdit
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(280, 262);
			this.Controls.Add(this.butClearAll);
			this.Controls.Add(this.lisItemColl);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.Name = "frmFlagsEdit";
			this.realPosition1.SetRestoreLocation(this, true);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Seznam flagů";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFlagsEdit_KeyDown);
			this.Load += new System.EventHandler(this.frmFlagsEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this.lisItemColl)).EndInit();
			this.ResumeLayout(false);
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			// NewFlags is written only in butOk_Click, so after Cancel it is empty unless an
			// earlier over-limit OK pass left a value.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void frmFlagsEdit_Load(object sender, EventArgs e)
		{
			ShowItemColl();
		}

		/// <summary>
		/// Nový seznam flagů
		/// </summary>
		public string NewFlags
		{
			get { return _NewFlags; }
		}

		/// <summary>
		/// V seznamu flagů je alespň jeden chybně zadaný (kategorie Incorrect - nelze je zadávat)
		/// </summary>
		public bool IsIncorrectInNewFlags
		{
			get { return _IsIncorrectInNewFlags; }
		}

		private void butOk_Click(object sender, EventArgs e)
		{
			// The list and the Incorrect mark are rebuilt from scratch on every OK, so a retry
			// after the over-limit error does not keep the previous pass.
			_NewFlags = string.Empty;
			_IsIncorrectInNewFlags = false;
			int iFlags = 0;
			foreach (Row row in lisItemColl.Rows)
			{
				if (row.UserData != null)
				{
					if (System.Convert.ToBoolean(row["check"]))
					{
						CDataFlag dataFlag = (CDataFlag) row.UserData;
						// Each abbreviation gets a leading comma, and the first comma is removed
						// below: checking A and B gives ",A,B", then "A,B".
						_NewFlags += "," + dataFlag.Abbrev;
						if (dataFlag.Category == "I")
							_IsIncorrectInNewFlags = true;
						iFlags ++;
					}
				}
			}

			// Over the limit the dialog stays open with no DialogResult set, and _NewFlags still
			// carries its leading comma until the next pass.
			if (iFlags > 10000)
			{
				MessageBox.Show(string.Format("Počet flagů je omezen na 10000, aktuální počet je {0}.", iFlags), 
					"Překročen počet flagů", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (_NewFlags.Length > 0)
				_NewFlags = _NewFlags.Substring(1);

			DialogResult = DialogResult.OK;
			Close();
		}

		private void ShowItemColl()
		{
			Cursor = Cursors.WaitCursor;
			lisItemColl.Redraw = false;
			// Clearing the columns and keeping one row leaves only the fixed header before the
			// four columns are added.
			lisItemColl.Cols.Count = 0;
			lisItemColl.Rows.Count = 1;
			lisItemColl.Rows.Fixed = 1;
			lisItemColl.AllowSorting = AllowSortingEnum.MultiColumn;
			lisItemColl.AllowDragging = AllowDraggingEnum.None;
			lisItemColl.KeyActionEnter = KeyActionEnum.None;
			lisItemColl.SelectionMode = SelectionModeEnum.Row;
			lisItemColl.ShowButtons = ShowButtonsEnum.Checkbox;
			lisItemColl.ExtendLastCol = true;
			lisItemColl.AllowEditing = true;
			lisItemColl.AutoSearch = AutoSearchEnum.FromTop;
			lisItemColl.Styles.Focus.Border.Width = 2;
			lisItemColl.Styles.Focus.Border.Color = Color.Red;
			lisItemColl.Styles.Focus.Border.Direction = BorderDirEnum.Vertical;
			lisItemColl.Styles.Focus.BackColor = SystemColors.Highlight;
			lisItemColl.Styles.Focus.ForeColor = SystemColors.HighlightText;
			lisItemColl.Styles.EmptyArea.BackColor = SystemColors.Window;
			lisItemColl.Styles.Search.BackColor = Color.DarkViolet;
			lisItemColl.Styles.Search.ForeColor = Color.White;
			CellStyle cellStyleError = lisItemColl.Styles.Add("Invalid", lisItemColl.Styles.Normal);
			cellStyleError.ForeColor = Color.Red;
			Column column;

			column = lisItemColl.Cols.Add();
			column.Name = "check";
			column.Caption = string.Empty;
			column.DataType = typeof(bool);
			column.Width = 30;

			column = lisItemColl.Cols.Add();
			column.Name = "number";
			column.Caption = "Číslo";
			column.DataType = typeof(int);
			column.Width = 30;
			column.AllowEditing = false;

			column = lisItemColl.Cols.Add();
			column.Name = "abbrev";
			column.Caption = "Zkratka";
			column.DataType = typeof(string);
			column.Width = 50;
			column.AllowEditing = false;

			column = lisItemColl.Cols.Add();
			column.Name = "name";
			column.Caption = "Název";
			column.DataType = typeof(string);
			column.Width = 50;
			column.AllowEditing = false;

			if (_DataFlagColl != null)
			{
				// Wrapping both the list and each abbreviation in commas matches whole entries
				// only: in ",AB,C," the search for ",A," fails, but ",C," is found.
				string currentFlags = "," + _CurrentFlags + ",";
				Row row;
				foreach (CDataFlag dataFlag in _DataFlagColl)
				{
					bool isChecked = currentFlags.IndexOf("," + dataFlag.Abbrev + ",") >= 0;
					row = lisItemColl.AddItem(new object[] {isChecked, dataFlag.IdentifierInt, dataFlag.Abbrev, dataFlag.Name});
					row.UserData = dataFlag;
					// Category "I" rows are shown red through the Invalid style but can still be
					// ticked, which sets IsIncorrectInNewFlags on OK.
					if (dataFlag.Category == "I")
						row.Style = cellStyleError;
				}
			}

			lisItemColl.Redraw = true;
			lisItemColl.Col = 1;
			// Sorts data rows by column 1, the flag number, ascending; Row = 1 then selects the
			// first data row below the header.
			lisItemColl.Sort(SortFlags.Ascending, 1);
			lisItemColl.Row = 1;
			lisItemColl.Focus();
			Cursor = Cursors.Default;
		}

		private void lisItemColl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
			{
				// Column 0 is left out, so the key toggles the row only while focus is on one of
				// the read-only text columns.
				if (lisItemColl.Row >= 0 && lisItemColl.Col != 0)
				{
					Row row = lisItemColl.Rows[lisItemColl.Row];
					// The header row has no UserData, so a key press on it changes nothing.
					if (row.UserData != null)
					{
						row["check"] = !(bool)row["check"];
					}
				}
			}
		}

		private void frmFlagsEdit_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && e.Modifiers == Keys.Control)
			{
				// Ctrl+Enter takes the same path as the OK button, including the limit check; the
				// handler does not use its arguments.
				butOk_Click(null, null);
			}
		}

		private void butClearAll_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			foreach (Row row in lisItemColl.Rows)
			{
				// Only data rows carry a CDataFlag in UserData; the fixed header row keeps its caption.
				if (row.UserData != null)
					row["check"] = false;
			}
			Cursor = Cursors.Default;
		}


	}
}
