// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
// This file: the columns. The first Cols.Fixed columns are fixed (row headers), the next Cols.Frozen
// stay in place while scrolling sideways. A column's caption is its cell in row 0 when there is a
// fixed row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace C1.Win.C1FlexGrid
{
	public class ColumnCollection : IEnumerable
	{
		private readonly C1FlexGrid m_Grid;
		internal readonly List<Column> List = new List<Column>();
		private int m_Fixed;
		private int m_Frozen;

		internal ColumnCollection(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		public int Count
		{
			get { return List.Count; }
			set
			{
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
					List.Add(new Column(m_Grid) { m_Index = List.Count });
				}

				m_Fixed = Math.Min(m_Fixed, value);
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Number of fixed columns at the left.</summary>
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

		/// <summary>Number of scrollable columns, after the fixed ones, kept in view while scrolling sideways.</summary>
		public int Frozen
		{
			get { return m_Frozen; }
			set
			{
				m_Frozen = Math.Max(0, value);
				m_Grid.StructureChanged();
			}
		}

		public Column this[int index]
		{
			get { return List[index]; }
		}

		/// <summary>
		/// The column of that name, case ignored (Cols["Data"] finds "data"); null if there is none.
		/// </summary>
		public Column this[string name]
		{
			get { return List.Find(column => string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		public Column Add()
		{
			return Insert(List.Count);
		}

		public Column Insert(int index)
		{
			Column column = new Column(m_Grid);
			List.Insert(index, column);
			Renumber(index);
			m_Grid.StructureChanged();
			return column;
		}

		/// <summary>Every column, fixed ones first.</summary>
		public IEnumerator GetEnumerator()
		{
			return List.ToArray().GetEnumerator();
		}

		internal Column Find(string name)
		{
			Column column = this[name];
			if (column == null)
			{
				throw new ArgumentException("Sloupec '" + name + "' neexistuje.", "name");
			}

			return column;
		}

		internal void Move(Column column, int index)
		{
			List.Remove(column);
			List.Insert(Math.Max(0, Math.Min(index, List.Count)), column);
			Renumber(0);
			m_Grid.StructureChanged();
		}

		internal void Renumber(int from)
		{
			for (int index = from; index < List.Count; index++)
			{
				List[index].m_Index = index;
			}
		}
	}

	public class Column
	{
		private readonly C1FlexGrid m_Grid;
		private string m_Name = string.Empty;
		private Type m_DataType;
		private string m_Caption = string.Empty;
		private int m_Width = -1;
		private bool m_Visible = true;
		private bool m_AllowEditing = true;
		private bool m_AllowResizing = true;
		private string m_Format;
		private TextAlignEnum? m_TextAlign;
		private IDictionary m_DataMap;
		private string m_ComboList;
		private CellStyle m_Style;
		internal int m_Index;

		internal Column(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>The bound data column, or null in an unbound grid.</summary>
		internal DataColumn DataColumn { get; set; }

		/// <summary>Index in the grid, -1 once removed.</summary>
		public int Index
		{
			get { return m_Index; }
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value ?? string.Empty; }
		}

		/// <summary>Type the edited text is converted to; a bound column has its DataColumn's type.</summary>
		public Type DataType
		{
			get { return m_DataType ?? (DataColumn != null ? DataColumn.DataType : null); }
			set
			{
				m_DataType = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Text of the column's cell in row 0 when there is a fixed row.</summary>
		public string Caption
		{
			get
			{
				if (m_Index >= 0 && m_Grid.Rows.Fixed > 0)
				{
					return Convert.ToString(m_Grid.Rows[0].GetValue(this));
				}

				return m_Caption;
			}
			set
			{
				if (m_Index >= 0 && m_Grid.Rows.Fixed > 0)
				{
					m_Grid.SetData(m_Grid.Rows[0], this, value);
				}
				else
				{
					m_Caption = value ?? string.Empty;
				}
			}
		}

		/// <summary>Width in pixels; -1 = the default width.</summary>
		public int Width
		{
			get { return m_Width; }
			set
			{
				m_Width = value;
				m_Grid.StructureChanged();
			}
		}

		public int WidthDisplay
		{
			get { return m_Width < 0 ? C1FlexGrid.DefaultColumnWidth : m_Width; }
			set { Width = value; }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				m_Visible = value;
				m_Grid.StructureChanged();
			}
		}

		public bool AllowEditing
		{
			get { return m_AllowEditing; }
			set
			{
				m_AllowEditing = value;
				m_Grid.StructureChanged();
			}
		}

		public bool AllowResizing
		{
			get { return m_AllowResizing; }
			set
			{
				m_AllowResizing = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>.NET format string for the values shown (for example "#,0.000" or "dd.MM.yyyy").</summary>
		public string Format
		{
			get { return m_Format; }
			set
			{
				m_Format = value;
				m_Grid.Repaint();
			}
		}

		public TextAlignEnum TextAlign
		{
			get { return m_TextAlign ?? TextAlignEnum.LeftCenter; }
			set
			{
				m_TextAlign = value;
				m_Grid.Repaint();
			}
		}

		internal TextAlignEnum? Align
		{
			get { return m_TextAlign; }
		}

		/// <summary>
		/// Stored value → shown object (its ToString() is displayed); editing offers the shown objects.
		/// </summary>
		public IDictionary DataMap
		{
			get { return m_DataMap; }
			set
			{
				m_DataMap = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>
		/// "a|b": a drop-down list; a leading "|" makes it editable (free text allowed) and the rest are
		/// the items; "..." shows a cell button raising CellButtonClick.
		/// </summary>
		public string ComboList
		{
			get { return m_ComboList; }
			set
			{
				m_ComboList = value;
				m_Grid.StructureChanged();
			}
		}

		/// <summary>Style of the whole column (null = none).</summary>
		public CellStyle Style
		{
			get { return m_Style; }
			set
			{
				m_Style = value;
				m_Grid.Repaint();
			}
		}

		public void Move(int index)
		{
			m_Grid.Cols.Move(this, index);
		}

		internal bool IsCheckBox
		{
			get { return DataType == typeof(bool); }
		}

		internal bool HasCellButton
		{
			get { return m_ComboList == "..."; }
		}

		internal bool HasList
		{
			get { return (!string.IsNullOrEmpty(m_ComboList) && !HasCellButton) || m_DataMap != null; }
		}
	}
}
