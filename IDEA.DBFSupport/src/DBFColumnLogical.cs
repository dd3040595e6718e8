/*
 * Writes a boolean column of a dBase file as a one-byte logical field: T for true, F for false, a
 * space for DBNull.
 */
using System;

namespace IDEA.DBFSupport
{
	public sealed class DBFColumnLogical : CDBFColumn
	{
		/// <summary>
		/// The width is always one byte, so the constructor takes no size.
		/// </summary>
		public DBFColumnLogical(string columnName) : base('L', "Logical", columnName, 1)
		{
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", this.ColumnName, this.AbbrevOfType);
		}

		/// <summary>
		/// Numbers go through Convert.ToBoolean, so 0 gives F and any other number gives T.
		/// </summary>
		internal override byte[] GetValueParse(object dataValue, System.Text.Encoding encoding)
		{
			// Empty value as space
			if (dataValue == System.DBNull.Value) return new byte[]{(byte)' '};
			// For false, return "F"
			if (!Convert.ToBoolean(dataValue)) return new byte[]{(byte)'F'};
			// For true, return "T"
			else return new byte[]{(byte)'T'};
		}
	}
}
