// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
//
// One cell space of Rows.Count x Cols.Count cells: the top Rows.Fixed rows and the left Cols.Fixed
// columns are fixed (headers). The child DataGridView (virtual mode) shows it: grid row 0 is the
// DataGridView's column header row when Rows.Fixed > 0, so grid row r is view row r - 1 (else r);
// grid column c is view column c, fixed columns are frozen and read-only.
// DataSource = DataTable makes one column per table column and one row per DataRowView of the
// default view (under the fixed rows); the values stay in the DataRows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.SS.UserModel;

namespace C1.Win.C1FlexGrid
{
	public class C1FlexGrid : Control, ISupportInitialize
	{
		internal const int DefaultColumnWidth = 100;

		/// <summary>Mono's first shown display position of a scrolled DataGridView; null elsewhere.</summary>
		private static readonly FieldInfo FirstShownCol = typeof(DataGridView).GetField("first_col_index", BindingFlags.NonPublic | BindingFlags.Instance);

		private readonly GridView m_View;
		private int m_InitCount;
		private bool m_Redraw = true;
		private bool m_Syncing;
		private bool m_AllowEditing = true;
		private bool m_ExtendLastCol;
		private SelectionModeEnum m_SelectionMode;
		private Util.BaseControls.BorderStyleEnum m_BorderStyle = Util.BaseControls.BorderStyleEnum.Light3D;
		private object m_DataSource;
		private DataView m_DataView;
		private bool m_RowsStale;
		private bool m_RefreshPosted;
		private int m_OwnChange;
		private bool m_Selecting;
		private int m_PendingCol = -1;
		private Row m_EditedRow;
		private Column m_EditedColumn;
		private int m_SortCol = -1;
		private SortFlags m_SortOrder;

		public C1FlexGrid()
		{
			Rows = new RowCollection(this);
			Cols = new ColumnCollection(this);
			Styles = new CellStyleCollection(this);
			m_View = new GridView(this) { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D };
			Controls.Add(m_View);
			KeyActionEnter = KeyActionEnum.MoveDown;
			Rows.Count = 1;
			Rows.Fixed = 1;
		}

		public event RowColEventHandler AfterEdit;
		public event RowColEventHandler CellButtonClick;
		public event RangeEventHandler AfterSelChange;
		public event SortColEventHandler BeforeSort;

		public RowCollection Rows { get; }

		public ColumnCollection Cols { get; }

		public CellStyleCollection Styles { get; }

		#region Settings

		public bool AllowEditing
		{
			get { return m_AllowEditing; }
			set
			{
				m_AllowEditing = value;
				StructureChanged();
			}
		}

		/// <summary>Anything but None lets a header click raise BeforeSort and then sort.</summary>
		public AllowSortingEnum AllowSorting { get; set; }

		public AllowDraggingEnum AllowDragging { get; set; }

		/// <summary>Accepted; rows are removed only through Rows.Remove.</summary>
		public bool AllowDelete { get; set; }

		/// <summary>The last visible column fills the rest of the width.</summary>
		public bool ExtendLastCol
		{
			get { return m_ExtendLastCol; }
			set
			{
				m_ExtendLastCol = value;
				StructureChanged();
			}
		}

		/// <summary>What Enter does (also when it ends an edit): stay, next row or next column.</summary>
		public KeyActionEnum KeyActionEnter { get; set; }

		/// <summary>Accepted; Tab moves as the DataGridView moves it.</summary>
		public KeyActionEnum KeyActionTab { get; set; }

		/// <summary>Accepted; bool columns always show check boxes, "..." columns a cell button.</summary>
		public ShowButtonsEnum ShowButtons { get; set; }

		public AutoSearchEnum AutoSearch { get; set; }

		public FocusRectEnum FocusRect { get; set; }

		/// <summary>Designer data, accepted and ignored.</summary>
		public string ColumnInfo { get; set; }

		/// <summary>Designer data, accepted and ignored.</summary>
		public string StyleInfo { get; set; }

		public ScrollBars ScrollBars
		{
			get { return m_View.ScrollBars; }
			set { m_View.ScrollBars = value; }
		}

		public SelectionModeEnum SelectionMode
		{
			get { return m_SelectionMode; }
			set
			{
				m_SelectionMode = value;
				m_View.SelectionMode = value == SelectionModeEnum.Default ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
				m_View.MultiSelect = value != SelectionModeEnum.Row;
			}
		}

		public Util.BaseControls.BorderStyleEnum BorderStyle
		{
			get { return m_BorderStyle; }
			set
			{
				m_BorderStyle = value;
				m_View.BorderStyle = value == Util.BaseControls.BorderStyleEnum.FixedSingle ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.Fixed3D;
			}
		}

		/// <summary>
		/// Shown on a right click. Kept off Control.ContextMenu: Mono lets Alt activate a control's
		/// context menu, so that Enter then ran its default item.
		/// </summary>
		public override ContextMenu ContextMenu { get; set; }

		/// <summary>The ContextMenu's shortcuts (e.g. Ctrl+C, Ctrl+D) work while the grid has the focus.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			MenuItem item = ContextMenu == null ? null : ContextMenu.MenuItems.Cast<MenuItem>().FirstOrDefault(i => i.Enabled && i.Shortcut != Shortcut.None && (Keys)i.Shortcut == keyData);
			if (item != null)
			{
				item.PerformClick();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>False suspends painting and layout until it is set back to true.</summary>
		public bool Redraw
		{
			get { return m_Redraw; }
			set
			{
				m_Redraw = value;
				StructureChanged();
			}
		}

		public void BeginInit()
		{
			m_InitCount++;
		}

		public void EndInit()
		{
			if (m_InitCount > 0)
			{
				m_InitCount--;
			}

			StructureChanged();
		}

		#endregion

		#region Data binding

		/// <summary>
		/// A DataTable (or DataView) shown row by row in the view's order; null clears the grid.
		/// </summary>
		public object DataSource
		{
			get { return m_DataSource; }
			set
			{
				if (m_DataView != null)
				{
					m_DataView.ListChanged -= DataView_ListChanged;
				}

				m_DataSource = value;
				m_DataView = value as DataView ?? (value is DataTable ? ((DataTable)value).DefaultView : null);
				m_RowsStale = false;
				BeginInit();
				try
				{
					int fixedRows = Rows.Fixed;
					Cols.Count = 0;
					Rows.Count = fixedRows;
					if (m_DataView != null)
					{
						foreach (DataColumn dataColumn in m_DataView.Table.Columns)
						{
							Column column = Cols.Add();
							column.Name = dataColumn.ColumnName;
							column.DataColumn = dataColumn;
							column.Caption = dataColumn.Caption;
						}

						m_DataView.ListChanged += DataView_ListChanged;
						RebuildBoundRows();
					}
				}
				finally
				{
					EndInit();
				}
			}
		}

		private void DataView_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (m_OwnChange > 0)
			{
				return;
			}

			if (e.ListChangedType == ListChangedType.ItemChanged)
			{
				Repaint();
				return;
			}

			// Rows added, deleted or moved by others (the view's order): rebuilt on next use, and
			// once for a whole series of changes when the message loop runs.
			m_RowsStale = true;
			if (!m_RefreshPosted && IsHandleCreated)
			{
				m_RefreshPosted = true;
				BeginInvoke((MethodInvoker)delegate
				{
					m_RefreshPosted = false;
					EnsureRows();
				});
			}
		}

		internal void EnsureRows()
		{
			if (m_RowsStale && m_DataView != null)
			{
				RebuildBoundRows();
				StructureChanged();
			}
		}

		private void RebuildBoundRows()
		{
			m_RowsStale = false;
			List<Row> rows = Rows.List;
			int fixedRows = Math.Min(Rows.Fixed, rows.Count);
			Dictionary<DataRow, Row> known = new Dictionary<DataRow, Row>();
			for (int index = fixedRows; index < rows.Count; index++)
			{
				rows[index].m_Index = -1;
				if (rows[index].DataRow != null)
				{
					known[rows[index].DataRow] = rows[index];
				}
			}

			rows.RemoveRange(fixedRows, rows.Count - fixedRows);
			foreach (DataRowView rowView in m_DataView)
			{
				Row row;
				if (!known.TryGetValue(rowView.Row, out row))
				{
					row = new Row(this) { DataRow = rowView.Row };
				}

				rows.Add(row);
			}

			Rows.Renumber(fixedRows);
		}

		internal void DeleteDataRow(DataRow dataRow)
		{
			m_OwnChange++;
			try
			{
				dataRow.Delete();
			}
			finally
			{
				m_OwnChange--;
			}
		}

		#endregion

		#region Cells

		public object this[int row, int col]
		{
			get { return GetData(row, col); }
			set { SetData(row, col, value); }
		}

		public object this[int row, string colName]
		{
			get { return GetData(row, colName); }
			set { SetData(row, colName, value); }
		}

		/// <summary>The stored value: null for an empty unbound cell, DBNull for an empty bound one.</summary>
		public object GetData(int row, int col)
		{
			return GetData(Rows[row], Cols[col]);
		}

		public object GetData(int row, string colName)
		{
			return GetData(Rows[row], Cols.Find(colName));
		}

		/// <summary>Stores the value (in the bound DataRow, if any).</summary>
		public void SetData(int row, int col, object value)
		{
			SetData(Rows[row], Cols[col], value);
		}

		public void SetData(int row, string colName, object value)
		{
			SetData(Rows[row], Cols.Find(colName), value);
		}

		/// <summary>The text the cell shows.</summary>
		public string GetDataDisplay(int row, int col)
		{
			return DisplayText(Rows[row], Cols[col]);
		}

		internal object GetData(Row row, Column column)
		{
			return row.GetValue(column);
		}

		internal void SetData(Row row, Column column, object value)
		{
			row.SetValue(column, value);
			CellChanged(row, column);
		}

		/// <summary>Adds a row holding the items in columns 0, 1, …</summary>
		public Row AddItem(params object[] items)
		{
			Row row = Rows.Add();
			for (int index = 0; index < items.Length && index < Cols.Count; index++)
			{
				row.SetValue(Cols.List[index], items[index]);
			}

			Repaint();
			return row;
		}

		/// <summary>Style of one cell; null or string.Empty clears it.</summary>
		public void SetCellStyle(int row, int col, CellStyle style)
		{
			Row gridRow = Rows[row];
			Column column = Cols[col];
			if (style == null)
			{
				if (gridRow.CellStyles != null)
				{
					gridRow.CellStyles.Remove(column);
				}
			}
			else
			{
				if (gridRow.CellStyles == null)
				{
					gridRow.CellStyles = new Dictionary<Column, CellStyle>();
				}

				gridRow.CellStyles[column] = style;
			}

			CellChanged(gridRow, column);
		}

		public void SetCellStyle(int row, int col, string styleName)
		{
			SetCellStyle(row, col, string.IsNullOrEmpty(styleName) ? null : Styles[styleName]);
		}

		/// <summary>Sorts the scrollable rows by the column's values (stable).</summary>
		public void Sort(SortFlags order, int col)
		{
			EnsureRows();
			Column column = Cols[col];
			m_SortCol = col;
			m_SortOrder = order;
			List<Row> rows = Rows.List;
			int fixedRows = Math.Min(Rows.Fixed, rows.Count);
			IEnumerable<Row> data = rows.GetRange(fixedRows, rows.Count - fixedRows);
			ValueComparer comparer = new ValueComparer();
			List<Row> sorted = ((order & SortFlags.Descending) != 0
				? data.OrderByDescending(row => row.GetValue(column), comparer)
				: data.OrderBy(row => row.GetValue(column), comparer)).ToList();
			rows.RemoveRange(fixedRows, sorted.Count);
			rows.AddRange(sorted);
			Rows.Renumber(fixedRows);
			Repaint();
		}

		#endregion

		#region Cursor, selection and editing

		/// <summary>Row of the cursor cell, -1 if there is none.</summary>
		public int Row
		{
			get
			{
				int viewRow = m_View.CurrentCellAddress.Y;
				return viewRow >= 0 ? viewRow + HeaderRows : -1;
			}
			set
			{
				int col = Col;
				MoveCursor(value, col >= Cols.Fixed && col < Cols.Count && Cols[col].Visible ? col : FirstScrollableCol());
			}
		}

		/// <summary>Column of the cursor cell.</summary>
		public int Col
		{
			get
			{
				int viewCol = m_View.CurrentCellAddress.X;
				return viewCol >= 0 ? viewCol : m_PendingCol;
			}
			set
			{
				m_PendingCol = value;
				int row = Row;
				MoveCursor(row >= Rows.Fixed ? row : Rows.Fixed, value);
			}
		}

		/// <summary>Row of the selection's corner opposite the cursor.</summary>
		public int RowSel
		{
			get
			{
				CellRange range = Selection;
				return Row == range.r1 ? range.r2 : range.r1;
			}
		}

		/// <summary>Column of the selection's corner opposite the cursor.</summary>
		public int ColSel
		{
			get
			{
				CellRange range = Selection;
				return Col == range.c1 ? range.c2 : range.c1;
			}
		}

		/// <summary>The selected block in grid coordinates; whole rows in the row selection modes.</summary>
		public CellRange Selection
		{
			get
			{
				int row = Row;
				int col = Col;
				int r1 = int.MaxValue, r2 = -1, c1 = int.MaxValue, c2 = -1;
				if (row >= 0)
				{
					if (m_SelectionMode == SelectionModeEnum.Default)
					{
						foreach (DataGridViewCell cell in m_View.SelectedCells)
						{
							r1 = Math.Min(r1, cell.RowIndex);
							r2 = Math.Max(r2, cell.RowIndex);
							c1 = Math.Min(c1, cell.ColumnIndex);
							c2 = Math.Max(c2, cell.ColumnIndex);
						}
					}
					else
					{
						foreach (DataGridViewRow viewRow in m_View.SelectedRows)
						{
							r1 = Math.Min(r1, viewRow.Index);
							r2 = Math.Max(r2, viewRow.Index);
						}

						c1 = Cols.Fixed;
						c2 = Cols.Count - 1;
					}
				}

				if (r2 < 0)
				{
					return new CellRange(row, col, row, col);
				}

				return new CellRange(r1 + HeaderRows, c1, r2 + HeaderRows, c2);
			}
		}

		/// <summary>Puts the cursor on (row1, col1) and selects the block up to (row2, col2).</summary>
		public void Select(int row1, int col1, int row2, int col2, bool show)
		{
			m_Selecting = true;
			try
			{
				MoveCursor(row1, col1);
				m_View.ClearSelection();
				for (int row = Math.Min(row1, row2); row <= Math.Max(row1, row2); row++)
				{
					int viewRow = row - HeaderRows;
					if (viewRow < 0 || viewRow >= m_View.RowCount)
					{
						continue;
					}

					if (m_SelectionMode != SelectionModeEnum.Default)
					{
						m_View.Rows[viewRow].Selected = true;
						continue;
					}

					for (int col = Math.Max(0, Math.Min(col1, col2)); col <= Math.Max(col1, col2) && col < m_View.ColumnCount; col++)
					{
						m_View[col, viewRow].Selected = true;
					}
				}
			}
			finally
			{
				m_Selecting = false;
			}

			OnViewSelectionChanged();
		}

		/// <summary>
		/// Ends an open cell editor: true stores what was typed (raising AfterEdit), false drops it.
		/// </summary>
		public void FinishEditing(bool commit)
		{
			m_View.CloseEditor(commit);
			RaiseAfterEdit();
		}

		private int FirstScrollableCol()
		{
			Column column = Cols.List.Find(c => c.Index >= Cols.Fixed && c.Visible);
			return column != null ? column.Index : 0;
		}

		private void MoveCursor(int row, int col)
		{
			int viewRow = row - HeaderRows;
			if (viewRow < 0 || viewRow >= m_View.RowCount || col < 0 || col >= m_View.ColumnCount || !m_View.Columns[col].Visible)
			{
				return;
			}

			m_View.CurrentCell = m_View[col, viewRow];
		}

		/// <summary>Moves the cursor as a KeyActionEnum says (Enter).</summary>
		internal void KeyAction(KeyActionEnum action)
		{
			int row = Row;
			int col = Col;
			if (row < 0 || action == KeyActionEnum.None)
			{
				return;
			}

			if (action == KeyActionEnum.MoveDown)
			{
				MoveCursor(row + 1, col);
				return;
			}

			Column next = Cols.List.Find(c => c.Index > col && c.Visible);
			if (next != null)
			{
				MoveCursor(row, next.Index);
			}
			else
			{
				MoveCursor(row + 1, FirstScrollableCol());
			}
		}

		internal bool CanEdit(Row row, Column column)
		{
			return m_AllowEditing && column.AllowEditing && row.m_Index >= Rows.Fixed && column.Index >= Cols.Fixed;
		}

		/// <summary>True while an editor is closed without storing its text.</summary>
		internal bool Discarding { get; set; }

		internal void PushEdit(int viewRow, int viewCol, object value)
		{
			if (Discarding)
			{
				return;
			}

			Row row = ViewRow(viewRow);
			Column column = ViewColumn(viewCol);
			if (row != null && column != null)
			{
				SetData(row, column, value);
				m_EditedRow = row;
				m_EditedColumn = column;
			}
		}

		internal void RaiseAfterEdit()
		{
			Row row = m_EditedRow;
			Column column = m_EditedColumn;
			m_EditedRow = null;
			m_EditedColumn = null;
			if (row != null && row.m_Index >= 0 && column.Index >= 0 && AfterEdit != null)
			{
				AfterEdit(this, new RowColEventArgs(row.m_Index, column.Index));
			}
		}

		internal void RaiseCellButtonClick(int viewRow, int viewCol)
		{
			if (CellButtonClick != null)
			{
				CellButtonClick(this, new RowColEventArgs(viewRow + HeaderRows, viewCol));
			}
		}

		internal void OnViewSelectionChanged()
		{
			if (!m_Selecting && AfterSelChange != null)
			{
				AfterSelChange(this, new RangeEventArgs(Selection));
			}
		}

		internal void HeaderClicked(int col)
		{
			if (AllowSorting == AllowSortingEnum.None || col < 0 || col >= Cols.Count)
			{
				return;
			}

			SortFlags order = col == m_SortCol && m_SortOrder == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
			SortColEventArgs args = new SortColEventArgs(col, order);
			if (BeforeSort != null)
			{
				BeforeSort(this, args);
			}

			if (!args.Cancel)
			{
				Sort(order, col);
			}
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_View.Focus();
		}

		#endregion

		#region Layout

		/// <summary>Cell bounds in the grid's client coordinates (empty when not in view).</summary>
		public Rectangle GetCellRect(int row, int col)
		{
			if (col < 0 || col >= m_View.ColumnCount)
			{
				return Rectangle.Empty;
			}

			int viewRow = row < HeaderRows ? -1 : row - HeaderRows;
			return viewRow < m_View.RowCount ? m_View.GetCellDisplayRectangle(col, viewRow, false) : Rectangle.Empty;
		}

		/// <summary>
		/// Fits every visible column to its widest shown text, plus extraSpace pixels. Only the longest
		/// texts of a column (up to 100 of the two greatest lengths) are measured.
		/// </summary>
		public void AutoSizeCols(int extraSpace)
		{
			EnsureRows();
			BeginInit();
			try
			{
				using (Graphics graphics = CreateGraphics())
				{
					foreach (Column column in Cols.List.Where(c => c.Visible && !c.IsCheckBox))
					{
						List<KeyValuePair<string, Font>> texts = Rows.List.Select(row => new KeyValuePair<string, Font>(DisplayText(row, column), CellStyleOf(row, column).Font)).ToList();
						int longest = texts.Count == 0 ? 0 : texts.Max(text => text.Key.Length);
						int width = texts.Where(text => text.Key.Length >= longest - 1).Distinct().Take(100)
							.Select(text => TextRenderer.MeasureText(graphics, text.Key, text.Value).Width).DefaultIfEmpty(0).Max();
						column.Width = Math.Max(width + 8 + extraSpace, 16);
					}
				}
			}
			finally
			{
				EndInit();
			}
		}

		internal int GetRowHeight(Row row)
		{
			if (row.m_Index < HeaderRows)
			{
				return m_View.ColumnHeadersHeight;
			}

			int viewRow = row.m_Index - HeaderRows;
			return viewRow < m_View.RowCount ? m_View.Rows[viewRow].Height : Rows.DefaultSize;
		}

		/// <summary>Number of grid rows above view row 0: the header row, if any.</summary>
		internal int HeaderRows
		{
			get { return Rows.Fixed > 0 ? 1 : 0; }
		}

		internal Row ViewRow(int viewRow)
		{
			int row = viewRow + HeaderRows;
			return viewRow >= 0 && row < Rows.List.Count ? Rows.List[row] : null;
		}

		internal Column ViewColumn(int viewCol)
		{
			return viewCol >= 0 && viewCol < Cols.List.Count ? Cols.List[viewCol] : null;
		}

		private bool Suspended
		{
			get { return !m_Redraw || m_InitCount > 0 || m_View == null; }
		}

		/// <summary>Rows or columns changed: the view follows unless painting is suspended.</summary>
		internal void StructureChanged()
		{
			if (!Suspended && !m_Syncing)
			{
				Sync();
			}
		}

		internal void Repaint()
		{
			if (!Suspended)
			{
				SyncLook();
				m_View.Invalidate();
			}
		}

		private void CellChanged(Row row, Column column)
		{
			if (Suspended || column.Index >= m_View.ColumnCount)
			{
				return;
			}

			if (row.m_Index == 0 && HeaderRows > 0)
			{
				m_View.Columns[column.Index].HeaderText = DisplayText(row, column);
				return;
			}

			int viewRow = row.m_Index - HeaderRows;
			if (viewRow >= 0 && viewRow < m_View.RowCount)
			{
				m_View.InvalidateCell(column.Index, viewRow);
			}
		}

		private void Sync()
		{
			m_Syncing = true;
			try
			{
				if (m_RowsStale && m_DataView != null)
				{
					RebuildBoundRows();
				}

				// Columns are rebuilt, with no rows and no cursor, whenever their number or kinds change.
				DataGridViewColumnCollection viewCols = m_View.Columns;
				bool rebuild = viewCols.Count != Cols.Count;
				for (int index = 0; index < Cols.Count && !rebuild; index++)
				{
					rebuild = (viewCols[index] is DataGridViewCheckBoxColumn) != Cols.List[index].IsCheckBox;
				}

				if (rebuild)
				{
					m_View.CurrentCell = null;
					m_View.RowCount = 0;
					viewCols.Clear();
					foreach (Column column in Cols.List)
					{
						DataGridViewColumn viewCol = column.IsCheckBox ? new DataGridViewCheckBoxColumn { ValueType = typeof(bool) } : new DataGridViewColumn(new GridCell());
						viewCol.SortMode = DataGridViewColumnSortMode.NotSortable;
						viewCols.Add(viewCol);
					}
				}
				else if (viewCols.Count > 0)
				{
					viewCols[0].Frozen = false;
				}

				int lastVisible = Cols.List.FindLastIndex(c => c.Visible);
				for (int index = 0; index < Cols.Count; index++)
				{
					Column column = Cols.List[index];
					DataGridViewColumn viewCol = viewCols[index];
					viewCol.HeaderText = HeaderRows > 0 ? DisplayText(Rows.List[0], column) : column.Caption;
					viewCol.Visible = column.Visible;
					viewCol.ReadOnly = !(m_AllowEditing && column.AllowEditing) || index < Cols.Fixed;
					viewCol.Resizable = column.AllowResizing ? DataGridViewTriState.True : DataGridViewTriState.False;
					viewCol.Width = Math.Max(viewCol.MinimumWidth, column.WidthDisplay);
				}

				int frozen = Math.Min(Cols.Fixed + Cols.Frozen, viewCols.Count);
				if (frozen > 0)
				{
					viewCols[frozen - 1].Frozen = true;
				}

				PlaceFrozenCols();

				m_View.ColumnHeadersVisible = HeaderRows > 0;
				// Mono draws no text in a row lower than the font needs.
				m_View.RowTemplate.Height = Math.Max(Math.Max(Rows.DefaultSize, Rows.MinSize), Font.Height + 6);
				int rowCount = Cols.Count == 0 ? 0 : Rows.List.Count - HeaderRows;
				if (m_View.RowCount != rowCount)
				{
					m_View.RowCount = rowCount;
				}

				SyncLook();
				m_View.Invalidate();
			}
			finally
			{
				m_Syncing = false;
			}

			FitLastCol();
		}

		/// <summary>
		/// Mono's DataGridView draws no frozen columns: it shows the columns from its first scrolled
		/// display position on. The frozen columns are put at that position, after the ones scrolled out.
		/// </summary>
		internal void PlaceFrozenCols()
		{
			int count = m_View.ColumnCount;
			int frozen = Math.Min(Cols.Fixed + Cols.Frozen, count);
			if (FirstShownCol == null || frozen == 0)
			{
				return;
			}

			int scrolled = Math.Min((int)FirstShownCol.GetValue(m_View), count - frozen);
			foreach (int index in Enumerable.Range(frozen, scrolled).Concat(Enumerable.Range(0, frozen)).Concat(Enumerable.Range(frozen + scrolled, count - frozen - scrolled)))
			{
				// Each column set to the count goes last.
				m_View.Columns[index].DisplayIndex = count;
			}
		}

		/// <summary>ExtendLastCol: the last visible column is widened to the right edge.</summary>
		internal void FitLastCol()
		{
			int last = Cols.List.FindLastIndex(c => c.Visible);
			if (!m_ExtendLastCol || Suspended || last < 0 || last >= m_View.ColumnCount)
			{
				return;
			}

			int room = m_View.ClientSize.Width - 1;
			if (m_View.ClientSize.Width == m_View.Width)
			{
				// Mono draws the border inside the client area.
				room -= m_View.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D ? 4 : m_View.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle ? 2 : 0;
			}

			foreach (Control control in m_View.Controls)
			{
				if (control is VScrollBar && control.Visible)
				{
					room -= control.Width;
				}
			}

			for (int index = 0; index < m_View.ColumnCount; index++)
			{
				if (index != last && m_View.Columns[index].Visible)
				{
					room -= m_View.Columns[index].Width;
				}
			}

			m_Syncing = true;
			m_View.Columns[last].Width = Math.Max(room, Math.Max(m_View.Columns[last].MinimumWidth, Cols.List[last].WidthDisplay));
			m_Syncing = false;
		}

		private void SyncLook()
		{
			m_View.BackgroundColor = Styles.EmptyArea.BackColor;
			DataGridViewCellStyle header = m_View.ColumnHeadersDefaultCellStyle;
			header.BackColor = Styles.Fixed.BackColor;
			header.ForeColor = Styles.Fixed.ForeColor;
			header.Font = Styles.Fixed.Font;
			header.Alignment = ToAlignment(Styles.Fixed.Align, null);
			foreach (DataGridViewColumn viewCol in m_View.Columns)
			{
				viewCol.HeaderCell.Style.Alignment = header.Alignment;
			}
		}

		internal void ViewColumnWidthChanged(int viewCol, int width)
		{
			Column column = ViewColumn(viewCol);
			if (!m_Syncing && column != null)
			{
				m_Syncing = true;
				column.Width = width;
				m_Syncing = false;
			}
		}

		#endregion

		#region Display and parsing

		/// <summary>Cell style shown: the cell's, else the row's, else the column's, else Fixed or Normal.</summary>
		internal CellStyle CellStyleOf(Row row, Column column)
		{
			return row.GetCellStyle(column) ?? row.Style ?? column.Style
				?? (row.m_Index < Rows.Fixed || column.Index < Cols.Fixed ? Styles.Fixed : Styles.Normal);
		}

		/// <summary>The text shown: the DataMap's object, else the value with the column's or style's Format.</summary>
		internal string DisplayText(Row row, Column column)
		{
			object value = row.GetValue(column);
			if (value == null || value is DBNull)
			{
				return string.Empty;
			}

			object shown = column.DataMap != null ? MapLookup(column.DataMap, value) : null;
			if (shown != null)
			{
				return shown.ToString();
			}

			string format = column.Format ?? CellStyleOf(row, column).Format;
			IFormattable formattable = value as IFormattable;
			if (!string.IsNullOrEmpty(format) && formattable != null)
			{
				return formattable.ToString(format, CultureInfo.CurrentCulture);
			}

			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>The text an editor starts with: the mapped text, else the unformatted value.</summary>
		internal string EditText(Row row, Column column)
		{
			object value = row.GetValue(column);
			object shown = value != null && !(value is DBNull) && column.DataMap != null ? MapLookup(column.DataMap, value) : null;
			return shown != null ? shown.ToString() : Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Edited text → value: a DataMap text gives its key, empty text gives null (DBNull when
		/// bound), other text is converted to the column's DataType in the current culture.
		/// </summary>
		internal bool TryParse(Column column, string text, out object value)
		{
			value = text ?? string.Empty;
			if (column.DataMap != null)
			{
				foreach (DictionaryEntry entry in column.DataMap)
				{
					if (Convert.ToString(entry.Value) == text)
					{
						value = entry.Key;
						break;
					}
				}
			}

			if (value is string && ((string)value).Length == 0)
			{
				value = column.DataColumn != null ? (object)DBNull.Value : null;
				return true;
			}

			Type type = column.DataType;
			if (type == null || type == typeof(object) || type.IsInstanceOfType(value))
			{
				return true;
			}

			try
			{
				value = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
				return true;
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
			{
				return false;
			}
		}

		/// <summary>
		/// The map's object for a stored value; a number is looked up under the map's numeric key type
		/// (Double -5009 finds Int32 key -5009), a fraction never matches a whole-number key.
		/// </summary>
		internal static object MapLookup(IDictionary map, object value)
		{
			object key = value;
			foreach (DictionaryEntry entry in map)
			{
				Type keyType = entry.Key.GetType();
				if (keyType != value.GetType())
				{
					TypeCode keyCode = Type.GetTypeCode(keyType);
					if (!IsNumber(value) || !IsNumber(entry.Key))
					{
						return null;
					}

					double number = Convert.ToDouble(value);
					if (keyCode <= TypeCode.UInt64 && number != Math.Floor(number))
					{
						return null;
					}

					try
					{
						key = Convert.ChangeType(value, keyType, CultureInfo.InvariantCulture);
					}
					catch (OverflowException)
					{
						return null;
					}
				}

				break;
			}

			return map.Contains(key) ? map[key] : null;
		}

		private static bool IsNumber(object value)
		{
			TypeCode code = Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		/// <summary>Alignment; without one, numbers and dates go right and other text left.</summary>
		internal static DataGridViewContentAlignment ToAlignment(TextAlignEnum? align, object value)
		{
			switch (align)
			{
				case TextAlignEnum.CenterCenter:
					return DataGridViewContentAlignment.MiddleCenter;
				case TextAlignEnum.RightCenter:
					return DataGridViewContentAlignment.MiddleRight;
				case TextAlignEnum.LeftCenter:
					return DataGridViewContentAlignment.MiddleLeft;
			}

			return value != null && (IsNumber(value) || value is DateTime) ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
		}

		private class ValueComparer : IComparer<object>
		{
			public int Compare(object x, object y)
			{
				bool noX = x == null || x is DBNull;
				bool noY = y == null || y is DBNull;
				if (noX || noY)
				{
					return noX == noY ? 0 : noX ? -1 : 1;
				}

				if (x.GetType() == y.GetType() && x is IComparable)
				{
					return ((IComparable)x).CompareTo(y);
				}

				if (IsNumber(x) && IsNumber(y))
				{
					return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
				}

				return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
			}
		}

		#endregion

		#region Excel

		/// <summary>Names of the sheets of an .xls, .xlsx or .xlsm file.</summary>
		public string[] LoadExcelSheetNames(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				IWorkbook workbook = WorkbookFactory.Create(stream);
				try
				{
					return Enumerable.Range(0, workbook.NumberOfSheets).Select(workbook.GetSheetName).ToArray();
				}
				finally
				{
					workbook.Close();
				}
			}
		}

		/// <summary>Loads the first sheet.</summary>
		public void LoadExcel(string fileName)
		{
			LoadExcel(fileName, null);
		}

		/// <summary>
		/// Loads a sheet under the fixed rows and right of the fixed columns: sheet row n goes to grid
		/// row Rows.Fixed + n, sheet column k to grid column Cols.Fixed + k, every cell as text (numbers
		/// and dates formatted in the current culture). The data rows and columns follow the sheet's
		/// used range.
		/// </summary>
		public void LoadExcel(string fileName, string sheetName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				IWorkbook workbook = WorkbookFactory.Create(stream);
				BeginInit();
				try
				{
					ISheet sheet = sheetName == null ? workbook.GetSheetAt(0) : workbook.GetSheet(sheetName);
					if (sheet == null)
					{
						throw new ArgumentException("List '" + sheetName + "' v souboru neexistuje.", "sheetName");
					}

					int lineCount = sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1;
					int fieldCount = 0;
					for (int line = 0; line < lineCount; line++)
					{
						IRow sheetRow = sheet.GetRow(line);
						fieldCount = Math.Max(fieldCount, sheetRow != null ? sheetRow.LastCellNum : 0);
					}

					int top = Rows.Fixed;
					int left = Cols.Fixed;
					Rows.Count = top;
					Rows.Count = top + lineCount;
					Cols.Count = left + fieldCount;
					for (int line = 0; line < lineCount; line++)
					{
						IRow sheetRow = sheet.GetRow(line);
						if (sheetRow == null)
						{
							continue;
						}

						foreach (ICell cell in sheetRow)
						{
							string text = CellText(cell, cell.CellType);
							if (text != null)
							{
								Rows.List[top + line].SetValue(Cols.List[left + cell.ColumnIndex], text);
							}
						}
					}
				}
				finally
				{
					workbook.Close();
					EndInit();
				}
			}
		}

		private static string CellText(ICell cell, CellType type)
		{
			switch (type)
			{
				case CellType.Numeric:
					if (DateUtil.IsCellDateFormatted(cell))
					{
						return Convert.ToString(cell.DateCellValue, CultureInfo.CurrentCulture);
					}

					return cell.NumericCellValue.ToString(CultureInfo.CurrentCulture);
				case CellType.String:
					return cell.StringCellValue;
				case CellType.Boolean:
					return cell.BooleanCellValue.ToString(CultureInfo.CurrentCulture);
				case CellType.Formula:
					return CellText(cell, cell.CachedFormulaResultType);
				default:
					return null;
			}
		}

		#endregion
	}
}
