/*
 * A date column of fixed width 8 that stores values as yyyyMMdd digits, or eight spaces for
 * DBNull.
 */
using System;

namespace IDEA.DBFSupport
{
	public sealed class DBFColumnDate : CDBFColumn
	{
		public DBFColumnDate(string columnName) : base('D', "Date", columnName, 8)
		{
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", ColumnName, AbbrevOfType);
		}

		internal override byte[] GetValueParse(object dataValue, System.Text.Encoding encoding)
		{
			byte[] bData;
			if (dataValue == System.DBNull.Value)
			{
				// setting of null value
				bData = new byte[] { (byte)' ', (byte)' ', (byte)' ', (byte)' ', (byte)' ', (byte)' ', (byte)' ', (byte)' ' };
			}
			else
			{
				// Convert.ToDateTime accepts a DateTime or a parsable string; other values throw,
				// which GetValues wraps.
				System.DateTime date = Convert.ToDateTime(dataValue);
				bData = System.Text.Encoding.Default.GetBytes(date.ToString("yyyyMMdd"));
			}
			return bData;
		}
	}
}
