/*
 * A numeric column 1 to 20 characters wide with a fixed count of decimal places. Values are
 * written as right-aligned text, and the descriptor also stores the decimal count in byte 17.
 */
using System;

namespace IDEA.DBFSupport
{
	public sealed class DBFColumnNumeric : CDBFColumn
	{
		/// <summary>
		/// Allowed size.
		/// </summary>
		private const int columnSizeMin = 1;
		private const int columnSizeMax = 20;

		/// <summary>
		/// Count of decimal places.
		/// </summary>
		private int m_DecimalPlaces;

		public DBFColumnNumeric(string columnName, int columnSize, int decimalPlaces) : base('N', "Numeric", columnName, columnSize)
		{
			if (columnSize < columnSizeMin || columnSize > columnSizeMax) { throw new DBFInvalidColumnSizeException(columnName, columnSize, columnSizeMin, columnSizeMax); }
			// Decimals are checked only when positive; at most the width minus 2 is allowed, so
			// width 5 takes up to 3 decimals.
			if (decimalPlaces > 0)
			{
				// There must be a dot (one byte) which leaves only 18 bytes for its content plus the sign 1 byte - only 17 bytes....
				if (decimalPlaces > columnSize - 2 || decimalPlaces < 0) { throw new DBFInvalidColumnDecimalSizeException(columnName, decimalPlaces); }
			}
			this.m_DecimalPlaces = decimalPlaces;
		}

		public override string ToString()
		{
			return string.Format("{0} {1}({2},{3})", ColumnName, AbbrevOfType, ColumnSize, m_DecimalPlaces);
		}

		internal override byte[] ColumnParse
		{
			get
			{
				byte[] parse = base.ColumnParse;
				parse[17] = System.Convert.ToByte(m_DecimalPlaces);
				return parse;
			}
		}

		public int DecimalPlaces
		{
			get
			{
				return m_DecimalPlaces;
			}
		}

		internal override byte[] GetValueParse(object dataValue, System.Text.Encoding encoding)
		{
			byte[] bData;
			if (dataValue == System.DBNull.Value)
			{
				// For DBNull, a space, the point and one space per decimal are right-aligned;
				// N(6,2) gives "   .  ".
				string precise = " .                  ".Substring(0, m_DecimalPlaces + 2);
				bData = System.Text.Encoding.Default.GetBytes(precise.PadLeft(ColumnSize, ' '));
			}
			else
			{
				System.Globalization.NumberFormatInfo format = new System.Globalization.NumberFormatInfo();
				decimal value = Convert.ToDecimal(dataValue);
				// The pattern fixes the digits after the point to the decimal count. A new
				// NumberFormatInfo uses '.' as the point, so N(8,2) holding 12.3 gives "   12.30".
				string precise = "0.000000000000000000".Substring(0, m_DecimalPlaces + 2);
				string s = value.ToString(precise, format);
				bData = System.Text.Encoding.Default.GetBytes(s.PadLeft(ColumnSize, ' '));
				// Text that is too wide throws, for example 1234.5 in N(5,2) giving "1234.50";
				// GetValues wraps the exception.
				if (bData.Length > ColumnSize) { throw new InvalidCastException(); }
			}
			return bData;
		}
	}
}
