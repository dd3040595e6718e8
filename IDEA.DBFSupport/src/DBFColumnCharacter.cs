/*
 * A fixed-width text column of 1 to 254 characters; values are padded with spaces or cut to the
 * column size.
 */
using System;

namespace IDEA.DBFSupport
{
	public sealed class DBFColumnCharacter : CDBFColumn
	{
		/// <summary>
		/// Allowed size.
		/// </summary>
		private const int columnSizeMin = 1;
		private const int columnSizeMax = 254;

		public DBFColumnCharacter(string columnName, int columnSize): base ('C', "Character", columnName, columnSize)
		{
			if (columnSize < columnSizeMin || columnSize > columnSizeMax) {throw new DBFInvalidColumnSizeException(columnName, columnSize, columnSizeMin, columnSizeMax);}
		}

		public override string ToString()
		{
			return string.Format("{0} {1}({2})", ColumnName, AbbrevOfType, ColumnSize);
		}

		internal	override byte[] GetValueParse(object dataValue, System.Text.Encoding encoding)
		{

			if (dataValue == System.DBNull.Value) dataValue = "";
			// DBNull becomes all spaces. With size 5, "ab" gives "ab   " and "abcdefg" gives
			// "abcde".
			string s = System.Convert.ToString(dataValue).PadRight(ColumnSize, ' ').Substring(0, ColumnSize);
			return encoding.GetBytes(s);
		}
	}
}
