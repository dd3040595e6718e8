// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
// This file: the rows. Row 0 and the next Rows.Fixed - 1 rows are fixed (headers); a bound row keeps
// its values in its DataRow, any other row in its own cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace C1.Win.C1FlexGrid
{
	public class RowCollection : IEnumerable
	{
		private readonly C1FlexGrid m_Grid;
		internal readonly List<Row> List = new List<Row>();
		private int m_Fixed;
		private int m_DefaultSize = 20;

		internal RowCollection(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		public int Count
		{
			get
			{
				m_Grid.EnsureRows();
				return List.Count;
			}
			set
			{
				m_Grid.EnsureRows();
				value = Math.Max(0, value);
				for (int index = value; index < List.Count; index++)
				{
					List[index].m_Index = -1;
				}

				if (value < List.Count)
				{
					List.RemoveRange(value, List.Count - value);
				}

				while (List.Count < value)
				{
					List.Add(new Row(m_Grid) { m_Index = List.Count });
				}

				m_Fixed = Math.Min(m_Fixed, value);
				m_Grid.StructureChanged();
			}
		}

		/// <summary>
		/// Number of fixed (header) rows at the top; the first data row is Rows[Fixed].
		/// </summary>
		public int Fixed
		{
			get { return m_Fixed; }
			set
			{
				m_Fixed = Math.Max(0, value);
				if (Count < m_Fixed)
				{
					Count = m_Fixed;
				}

				m_Grid.StructureChanged();
			}
		}

		/// <summary>Row height in pixels.</summary>
		public int DefaultSize
		{
			get { return m_DefaultSize; }
			set
			{
				m_DefaultSize = value;
				m_Grid.StructureChanged();
			}
		}

		public int MinSize { get; set; }

		public Row this[int index]
		{
			get
			{
				m_Grid.EnsureRows();
				return List[index];
			}
		}

		public Row Add()
		{
			return Insert(Count);
		}

		public Row Insert(int index)
		{
			m_Grid.EnsureRows();
			Row row = new Row(m_Grid);
			List.Insert(index, row);
			Renumber(index);
			m_Grid.StructureChanged();
			return row;
		}

		/// <summary>
		/// Removes the row; a bound row's DataRow is deleted (RowState Deleted, or gone if it was Added).
		/// </summary>
		public void Remove(int index)
		{
			m_Grid.EnsureRows();
			Row row = List[index];
			List.RemoveAt(index);
			row.m_Index = -1;
			Renumber(index);
			if (row.DataRow != null)
			{
				m_Grid.DeleteDataRow(row.DataRow);
			}

			m_Grid.StructureChanged();
		}

		/// <summary>Every row, fixed ones first.</summary>
		public IEnumerator GetEnumerator()
		{
			m_Grid.EnsureRows();
			return List.ToArray().GetEnumerator();
		}

		internal void Renumber(int from)
		{
			for (int index = from; index < List.Count; index++)
			{
				List[index].m_Index = index;
			}
		}
	}

	public class Row
	{
		private readonly C1FlexGrid m_Grid;
		private Dictionary<Column, object> m_Values;
		private CellStyle m_Style;
		internal int m_Index;
		internal Dictionary<Column, CellStyle> CellStyles;

		internal Row(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>The bound data row, or null for a header row or an unbound grid.</summary>
		internal DataRow DataRow { get; set; }

		/// <summary>Index in the grid, -1 once removed.</summary>
		public int Index
		{
			get
			{
				m_Grid.EnsureRows();
				return m_Index;
			}
		}

		public int SafeIndex
		{
			get { return Index; }
		}

		public object UserData { get; set; }

		/// <summary>Style of the whole row (null = none); a cell style wins over it, it wins over the column's.</summary>
		public CellStyle Style
		{
			get { return m_Style; }
			set
			{
				m_Style = value;
				m_Grid.Repaint();
			}
		}

		public int HeightDisplay
		{
			get { return m_Grid.GetRowHeight(this); }
		}

		public object this[int col]
		{
			get { return m_Grid.GetData(this, m_Grid.Cols[col]); }
			set { m_Grid.SetData(this, m_Grid.Cols[col], value); }
		}

		public object this[string col]
		{
			get { return m_Grid.GetData(this, m_Grid.Cols.Find(col)); }
			set { m_Grid.SetData(this, m_Grid.Cols.Find(col), value); }
		}

		internal object GetValue(Column column)
		{
			if (DataRow != null && column.DataColumn != null)
			{
				if (DataRow.RowState == DataRowState.Deleted || DataRow.RowState == DataRowState.Detached)
				{
					return DBNull.Value;
				}

				return DataRow[column.DataColumn];
			}

			object value;
			return m_Values != null && m_Values.TryGetValue(column, out value) ? value : null;
		}

		internal void SetValue(Column column, object value)
		{
			if (DataRow != null && column.DataColumn != null)
			{
				DataRow[column.DataColumn] = value ?? DBNull.Value;
				return;
			}

			if (m_Values == null)
			{
				m_Values = new Dictionary<Column, object>();
			}

			m_Values[column] = value;
		}

		internal CellStyle GetCellStyle(Column column)
		{
			CellStyle style;
			return CellStyles != null && CellStyles.TryGetValue(column, out style) ? style : null;
		}
	}
}
