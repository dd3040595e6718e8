// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
// This file: the cell range, the event arguments and handlers, and the enums the callers name.
using System;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A block of cells in grid coordinates (fixed rows and columns included), normalized so that
	/// r1 &lt;= r2 and c1 &lt;= c2.
	/// </summary>
	public struct CellRange
	{
		public int r1;
		public int c1;
		public int r2;
		public int c2;

		internal CellRange(int row1, int col1, int row2, int col2)
		{
			r1 = Math.Min(row1, row2);
			r2 = Math.Max(row1, row2);
			c1 = Math.Min(col1, col2);
			c2 = Math.Max(col1, col2);
		}

		public bool IsSingleCell
		{
			get { return r1 == r2 && c1 == c2; }
		}

		public bool ContainsRow(int row)
		{
			return row >= r1 && row <= r2;
		}
	}

	public class RowColEventArgs : EventArgs
	{
		public RowColEventArgs(int row, int col)
		{
			Row = row;
			Col = col;
		}

		public int Row { get; }
		public int Col { get; }
	}

	public class RangeEventArgs : EventArgs
	{
		public RangeEventArgs(CellRange newRange)
		{
			NewRange = newRange;
		}

		public CellRange NewRange { get; }
	}

	/// <summary>
	/// Raised before a header click sorts a column; Cancel keeps the row order.
	/// </summary>
	public class SortColEventArgs : EventArgs
	{
		public SortColEventArgs(int col, SortFlags order)
		{
			Col = col;
			Order = order;
		}

		public int Col { get; }
		public SortFlags Order { get; }
		public bool Cancel { get; set; }
	}

	public delegate void RowColEventHandler(object sender, RowColEventArgs e);

	public delegate void RangeEventHandler(object sender, RangeEventArgs e);

	public delegate void SortColEventHandler(object sender, SortColEventArgs e);

	public enum AllowDraggingEnum
	{
		None
	}

	public enum AllowSortingEnum
	{
		None,
		SingleColumn,
		MultiColumn
	}

	public enum AutoSearchEnum
	{
		None,
		FromTop
	}

	public enum BorderDirEnum
	{
		Vertical
	}

	/// <summary>
	/// Border of a cell style; None draws nothing.
	/// </summary>
	public enum BorderStyleEnum
	{
		None,
		Raised
	}

	public enum FocusRectEnum
	{
		Inset,
		Heavy
	}

	public enum KeyActionEnum
	{
		None,
		MoveDown,
		MoveAcross,
		MoveAcrossOut
	}

	/// <summary>
	/// Default selects free cell ranges; Row one whole row; RowRange several whole rows.
	/// </summary>
	public enum SelectionModeEnum
	{
		Default,
		Row,
		RowRange
	}

	public enum ShowButtonsEnum
	{
		Always,
		WhenEditing,
		Checkbox
	}

	[Flags]
	public enum SortFlags
	{
		None = 0,
		Ascending = 1,
		Descending = 2
	}

	public enum TextAlignEnum
	{
		LeftCenter,
		CenterCenter,
		RightCenter
	}
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
	/// <summary>
	/// Border around the whole grid control.
	/// </summary>
	public enum BorderStyleEnum
	{
		FixedSingle = 1,
		Light3D = 2
	}
}
