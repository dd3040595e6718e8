// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
// This file: the DataGridView inside the grid (virtual mode: values, text, styles and edits go
// through the grid's rows and columns), its text cell and the combo box editor for ComboList/DataMap.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	internal class GridView : DataGridView
	{
		private const int ButtonWidth = 17;

		internal GridView(C1FlexGrid owner)
		{
			Owner = owner;
			VirtualMode = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToOrderColumns = false;
			AllowUserToResizeRows = false;
			RowHeadersVisible = false;
			EnableHeadersVisualStyles = false;
			ShowCellToolTips = false;
			EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			foreach (Control control in Controls)
			{
				if (control is VScrollBar)
				{
					control.VisibleChanged += delegate { Owner.FitLastCol(); };
				}
			}
		}

		internal C1FlexGrid Owner { get; }

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValueNeeded(e);
			Row row = Owner.ViewRow(e.RowIndex);
			Column column = Owner.ViewColumn(e.ColumnIndex);
			if (row != null && column != null)
			{
				object value = row.GetValue(column);
				e.Value = column.IsCheckBox ? (object)(value is bool && (bool)value) : value;
			}
		}

		protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValuePushed(e);
			Owner.PushEdit(e.RowIndex, e.ColumnIndex, e.Value);
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			Row row = Owner.ViewRow(e.RowIndex);
			Column column = Owner.ViewColumn(e.ColumnIndex);
			if (row == null || column == null)
			{
				return;
			}

			CellStyle style = Owner.CellStyleOf(row, column);
			bool isFixed = row.m_Index < Owner.Rows.Fixed || column.Index < Owner.Cols.Fixed;
			if (!column.IsCheckBox)
			{
				e.Value = Owner.DisplayText(row, column);
				e.FormattingApplied = true;
			}

			e.CellStyle.BackColor = style.BackColor;
			e.CellStyle.ForeColor = style.ForeColor;
			e.CellStyle.Font = style.Font;
			e.CellStyle.Alignment = column.IsCheckBox ? DataGridViewContentAlignment.MiddleCenter
				: C1FlexGrid.ToAlignment(isFixed ? style.Align ?? column.Align : column.Align ?? style.Align, row.GetValue(column));

			// The cursor cell is drawn with the Focus style (colours it leaves unset come from the
			// cell's own style), the other selected cells with Highlight.
			bool cursor = CurrentCellAddress.X == e.ColumnIndex && CurrentCellAddress.Y == e.RowIndex;
			CellStyle selected = cursor ? Owner.Styles.Focus : Owner.Styles.Highlight;
			e.CellStyle.SelectionBackColor = !cursor || selected.HasBackColor ? selected.BackColor : style.BackColor;
			e.CellStyle.SelectionForeColor = !cursor || selected.HasForeColor ? selected.ForeColor : style.ForeColor;
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			Row row = Owner.ViewRow(e.RowIndex);
			Column column = Owner.ViewColumn(e.ColumnIndex);
			if (e.Handled || row == null || column == null)
			{
				return;
			}

			bool cursor = CurrentCellAddress.X == e.ColumnIndex && CurrentCellAddress.Y == e.RowIndex;
			CellBorder border = cursor ? Owner.Styles.Focus.Border
				: (e.State & DataGridViewElementStates.Selected) != 0 ? Owner.Styles.Highlight.Border
				: Owner.CellStyleOf(row, column).Border;
			bool button = column.HasCellButton && Owner.CanEdit(row, column);
			if (!cursor && !button && border.Style == BorderStyleEnum.None && border.Width <= 0)
			{
				return;
			}

			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			Rectangle bounds = e.CellBounds;
			if (button)
			{
				Rectangle buttonBounds = new Rectangle(bounds.Right - ButtonWidth - 1, bounds.Top + 1, ButtonWidth, bounds.Height - 3);
				ControlPaint.DrawButton(e.Graphics, buttonBounds, ButtonState.Normal);
				TextRenderer.DrawText(e.Graphics, "...", Font, buttonBounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
			}

			if (border.Style == BorderStyleEnum.Raised)
			{
				ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1), Border3DStyle.Raised);
			}

			if (border.Width > 0)
			{
				using (Pen pen = new Pen(border.Color, border.Width))
				{
					int half = border.Width / 2;
					e.Graphics.DrawLine(pen, bounds.Left + half, bounds.Top, bounds.Left + half, bounds.Bottom - 2);
					e.Graphics.DrawLine(pen, bounds.Right - 2 - half, bounds.Top, bounds.Right - 2 - half, bounds.Bottom - 2);
				}
			}

			if (cursor && Owner.FocusRect == FocusRectEnum.Heavy)
			{
				using (Pen pen = new Pen(SystemColors.WindowText, 2))
				{
					e.Graphics.DrawRectangle(pen, bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
				}
			}
			else if (cursor)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3));
			}

			e.Handled = true;
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				Owner.PlaceFrozenCols();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Owner.FitLastCol();
		}

		/// <summary>A right click leaves the cursor and the selection as they are, for the context menu.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				base.OnMouseDown(e);
				// One range only: a Ctrl+click (which Mono adds to the selection) selects as a plain click.
				if ((ModifierKeys & Keys.Control) != 0 && HitTest(e.X, e.Y).Type == DataGridViewHitTestType.Cell)
				{
					Owner.Select(Owner.Row, Owner.Col, Owner.Row, Owner.Col, false);
				}
			}
		}

		/// <summary>The grid's ContextMenu opens on a right click (Mono would also open it on Alt).</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right && Owner.ContextMenu != null)
			{
				Owner.ContextMenu.Show(this, e.Location);
			}
		}

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			Row row = Owner.ViewRow(e.RowIndex);
			Column column = Owner.ViewColumn(e.ColumnIndex);
			if (e.Button == MouseButtons.Left && row != null && column != null && column.HasCellButton && Owner.CanEdit(row, column)
				&& e.X >= Columns[e.ColumnIndex].Width - ButtonWidth - 2)
			{
				Owner.RaiseCellButtonClick(e.RowIndex, e.ColumnIndex);
			}
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			if (e.Button == MouseButtons.Left)
			{
				Owner.HeaderClicked(e.ColumnIndex);
			}
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			Owner.ViewColumnWidthChanged(e.Column.Index, e.Column.Width);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			Owner.OnViewSelectionChanged();
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			Row row = Owner.ViewRow(e.RowIndex);
			Column column = Owner.ViewColumn(e.ColumnIndex);
			// Mono also starts editing when the cursor cell is clicked with the right button.
			e.Cancel |= row == null || column == null || !Owner.CanEdit(row, column) || MouseButtons == MouseButtons.Right;
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			Owner.RaiseAfterEdit();
		}

		protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
		{

			base.OnCurrentCellDirtyStateChanged(e);
			if (IsCurrentCellDirty && CurrentCell is DataGridViewCheckBoxCell)
			{
				// A click on a check box is stored at once, as a finished edit.
				CommitEdit(DataGridViewDataErrorContexts.Commit);
				Owner.RaiseAfterEdit();
			}
		}

		/// <summary>Mono toggles a check box in edit mode without marking it dirty: stored here.</summary>
		protected override void OnCellContentClick(DataGridViewCellEventArgs e)
		{
			base.OnCellContentClick(e);
			if (CurrentCell is DataGridViewCheckBoxCell && IsCurrentCellInEditMode)
			{
				EndEdit();
			}
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
		}

		/// <summary>The grid's KeyDown handlers run first; then Enter does KeyActionEnter.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			ComboEditor combo = EditingControl as ComboEditor;
			if (IsCurrentCellInEditMode && combo != null)
			{
				// Under Mono the grid keeps the focus while a combo box edits and hands it the keys;
				// the keys the combo box uses must not move the cursor as well.
				if (e.Alt && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
				{
					combo.DroppedDown = true;
				}

				if (combo.EditingControlWantsInputKey(e.KeyData, true))
				{
					e.Handled = true;
					return;
				}

				base.OnKeyDown(e);
				return;
			}

			Owner.RaiseKeyDown(e);
			if (e.Handled)
			{
				return;
			}

			if (e.KeyCode == Keys.Enter)
			{
				Owner.KeyAction(Owner.KeyActionEnter);
				e.Handled = true;
				return;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Enter in an open editor stores the text, raises AfterEdit and does KeyActionEnter; Escape
		/// drops the text.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			return EditorKey(ref m) || base.ProcessKeyPreview(ref m);
		}

		/// <summary>Under Mono the grid gets the keys of a combo editor and hands them on to it.</summary>
		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			return EditorKey(ref m) || base.ProcessKeyEventArgs(ref m);
		}

		private bool EditorKey(ref Message m)
		{
			const int WM_KEYDOWN = 0x100;
			Keys key = (Keys)(int)m.WParam.ToInt64() & Keys.KeyCode;
			ComboBox combo = EditingControl as ComboBox;
			if (m.Msg != WM_KEYDOWN || !IsCurrentCellInEditMode || (key != Keys.Enter && key != Keys.Escape)
				|| (combo != null && combo.DroppedDown))
			{
				return false;
			}

			if (CloseEditor(key == Keys.Enter) && key == Keys.Enter)
			{
				Owner.KeyAction(Owner.KeyActionEnter);
			}

			return true;
		}

		/// <summary>Ends an open editor, storing its text or dropping it; false if the text does not convert.</summary>
		internal bool CloseEditor(bool commit)
		{
			if (!IsCurrentCellInEditMode)
			{
				return true;
			}

			// A grid that hands a combo editor its keys keeps the focus and the editor its caret, also
			// when the text is refused (Mono then focuses the editor, which loses the keys once it closes).
			bool focused = ContainsFocus;
			bool gridFocused = Focused;
			ComboBox combo = EditingControl as ComboBox;
			int start = combo != null ? combo.SelectionStart : 0, length = combo != null ? combo.SelectionLength : 0;
			Owner.Discarding = !commit;
			try
			{
				if (!commit)
				{
					CancelEdit();
				}

				return EndEdit();
			}
			finally
			{
				Owner.Discarding = false;
				if (gridFocused || focused && !IsCurrentCellInEditMode)
				{
					Focus();
				}

				if (gridFocused && IsCurrentCellInEditMode && combo != null)
				{
					combo.Select(start, length);
				}
			}
		}
	}

	/// <summary>Text cell; a column with a ComboList or DataMap edits in a ComboEditor.</summary>
	internal class GridCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get
			{
				GridView view = DataGridView as GridView;
				Column column = view != null ? view.Owner.ViewColumn(ColumnIndex) : null;
				return column != null && column.HasList ? typeof(ComboEditor) : base.EditType;
			}
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			C1FlexGrid grid = ((GridView)DataGridView).Owner;
			Column column = grid.ViewColumn(ColumnIndex);
			string text = grid.EditText(grid.ViewRow(rowIndex), column);
			ComboEditor combo = DataGridView.EditingControl as ComboEditor;
			if (combo == null)
			{
				base.InitializeEditingControl(rowIndex, text, dataGridViewCellStyle);
				return;
			}

			combo.Fill(column, text);
			combo.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
		}

		/// <summary>
		/// Edited text → value (C1FlexGrid.TryParse); text that does not convert keeps the editor open.
		/// </summary>
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			C1FlexGrid grid = ((GridView)DataGridView).Owner;
			object value;
			if (!grid.TryParse(grid.ViewColumn(ColumnIndex), Convert.ToString(formattedValue), out value) && !grid.Discarding)
			{
				throw new FormatException("Hodnota '" + formattedValue + "' nemá správný formát.");
			}

			return value;
		}
	}

	/// <summary>
	/// Combo box editor: the ComboList items and the DataMap's shown texts; free text is allowed when
	/// the ComboList starts with "|".
	/// </summary>
	internal class ComboEditor : ComboBox, IDataGridViewEditingControl
	{
		public DataGridView EditingControlDataGridView { get; set; }

		public object EditingControlFormattedValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}

		public int EditingControlRowIndex { get; set; }

		public bool EditingControlValueChanged { get; set; }

		public Cursor EditingPanelCursor
		{
			get { return Cursors.Default; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		internal void Fill(Column column, string text)
		{
			string list = column.ComboList ?? string.Empty;
			bool editable = list.StartsWith("|");
			Items.Clear();
			if (editable)
			{
				list = list.Substring(1);
			}

			if (list.Length > 0)
			{
				Items.AddRange(list.Split('|'));
			}

			if (column.DataMap != null)
			{
				foreach (DictionaryEntry entry in column.DataMap)
				{
					Items.Add(Convert.ToString(entry.Value));
				}
			}

			DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			if (editable)
			{
				Text = text;
			}
			else
			{
				SelectedIndex = Items.IndexOf(text);
			}

			EditingControlValueChanged = false;
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.F4:
					return true;
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
					return DropDownStyle == ComboBoxStyle.DropDown;
			}

			return !dataGridViewWantsInputKey;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return Text;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			if (selectAll && DropDownStyle == ComboBoxStyle.DropDown)
			{
				SelectAll();
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			EditingControlValueChanged = true;
			if (EditingControlDataGridView != null)
			{
				EditingControlDataGridView.NotifyCurrentCellDirty(true);
			}
		}
	}
}
