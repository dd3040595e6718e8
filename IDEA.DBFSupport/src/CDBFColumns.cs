/*
 * Collects a table's columns in insertion order and turns them into DBF byte layouts: one 32-byte
 * descriptor per column and fixed-width data records. Add gives each column its byte offset from a
 * running counter, so offsets depend on add order and all columns must be added before records are
 * built. GetValues fills an all-space record with each column's encoded value at that offset.
 */
using System;
using System.Collections;
using System.Text;

namespace IDEA.DBFSupport
{
	/// <summary>
	/// CDBFColumn object collection.
	/// </summary>
	public class CDBFColumns
	{
		/// <summary>
		/// Collection of CDBFColumn objects.
		/// </summary>
		private System.Collections.ArrayList m_Columns = new System.Collections.ArrayList();

		/// <summary>
		/// Offset counter.
		/// </summary>
		private int m_Displacement = 1;

		/// <summary>
		/// Rejects a 256th column. On a name clash the last character is replaced by "1", so a
		/// second "NAME" is stored as "NAM1". If that name is also taken, the duplicate exception
		/// is thrown. The new name is written back into the passed column.
		/// </summary>
		public void Add(CDBFColumn column)
		{
			if (column == null) {throw new System.NullReferenceException();}
			if (this.m_Columns.Count >= 255) {throw new DBFColumnCountExceedException(column.ColumnName);}
			string name1 = column.ColumnName;
			if (this.IsExistColumnName(name1))
			{
				name1 = name1.Remove(name1.Length - 1, 1);
				name1 += "1";
				column.ColumnName = name1;
			}
			if (this.IsExistColumnName(column.ColumnName)) {throw new DBFColumnDuplicateNameException(column.ColumnName);}
			// Store
			m_Columns.Add(column);
			// Offsets begin at 1 because byte 0 of each record is the flag byte ahead of the
			// fields; with C(10) then N(5), the offsets are 1 and 11.
			column.Displacement = m_Displacement;
			m_Displacement += column.ColumnSize;
		}

		public System.Collections.ICollection Items
		{
			get
			{
				return m_Columns;
			}
		}

		public int Count
		{
			get
			{
				return this.m_Columns.Count;
			}
		}

		internal int SubrecordParseLength
		{
			get
			{
				return this.m_Columns.Count * 32;
			}
		}

		internal byte[] SubrecordParse
		{
			get
			{
				byte[] parse = new byte[this.SubrecordParseLength];
				int index = 0;
				foreach (CDBFColumn col in this.m_Columns)
				{
					col.ColumnParse.CopyTo(parse, index * 32);
					index++;
				}
				return parse;
			}
		}

		internal int LengthOfDataRecord
		{
			get
			{
				int l = 1;
				foreach (CDBFColumn col in this.m_Columns)
				{
					l += col.ColumnSize;
				}
				return l;
			}
		}

		internal byte[] GetBlank()
		{
			byte[] empty = new byte[this.LengthOfDataRecord];
			int max = empty.Length - 1;
			empty[0] = (byte)' ';
			for (int i = 1; i <= max; i++)
			{
				empty[i] = (byte)' ';
			}
			return empty;
		}

		internal byte[] GetValues(object[] values, System.Text.Encoding encoding)
		{
			byte[] empty = this.GetBlank();
			int index = 0;

			foreach (CDBFColumn col in m_Columns)
			{
				try
				{
					col.GetValueParse(values[index], encoding).CopyTo(empty, col.Displacement);
					index += 1;
				}
				catch (Exception e)
				{
					throw new DBFInvalidValueParsingException(col.ColumnName, values[index], e);
				}
			}
			return empty;
		}

		/// <summary>
		/// An existing "CUSTOMER_N" yields "CUSTOMER_0", then "CUSTOMER_1". At index 10 the base
		/// shrinks to 8 characters, giving "CUSTOMER10", so the result never exceeds 10 characters.
		/// </summary>
		public string GetValidColumName(string name)
		{
			string colName = CDBFColumn.GetNormalizedColumnName(name);
			if (this.IsExistColumnName(colName))
			{
				int nextIndex = -1;
				string nextIndexString;
				string colNameBase = colName;
				// Loop until colName doesn't match any existing column name.
				do
				{
					nextIndex++;
					nextIndexString = nextIndex.ToString();
					if (colNameBase.Length + nextIndexString.Length > 10)
						colNameBase = colName.Substring(0, 10 - nextIndexString.Length);
				}
				while (this.IsExistColumnName(colNameBase + nextIndexString));
				colName = colNameBase + nextIndexString;
			}
			return colName;
		}

		private bool IsExistColumnName(string columnName)
		{
			foreach (CDBFColumn col in this.m_Columns)
			{
				// The comparison is ordinal and case-sensitive.
				if (columnName == col.ColumnName)
				{
					return true;
				}
			}
			return false;
		}
	}
}
