using System;
using System.Text;
using System.Data;

namespace IDEA.DBFSupport
{
	public abstract class CDBFColumn
	{
		/// <summary>
		/// Constant representing key in extended column definition holding this object.
		/// </summary>
		public const string ExtendedColumnDefinitionKey = "DBFColumn";
		/// <summary>
		/// Data type abbreviation.
		/// </summary>
		private char m_AbbrevOfType;
		/// <summary>
		/// Data type name.
		/// </summary>
		private string m_NameOfType = "";
		/// <summary>
		/// Name of column.
		/// </summary>
		private string m_ColumnName;
		/// <summary>
		/// Size of column.
		/// </summary>
		private int m_ColumnSize;
		/// <summary>
		/// Column offset.
		/// </summary>
		private int m_Displacement;

		/// <summary>
		/// Create instance ot CDBFColumn from parameters.
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="columnDataTypeName"></param>
		/// <param name="columnSize"></param>
		/// <param name="numericPrecision"></param>
		/// <param name="numericScale"></param>
		/// <returns></returns>
		public static CDBFColumn CreateDBFColumn(string columnName, string columnDataTypeName, int columnSize, int numericPrecision, int numericScale)
		{
			// Normalization can shorten the name, so two different source names may end up equal
			// here.
			string columnNameNormalized = GetNormalizedColumnName(columnName);
			string dataType = columnDataTypeName;
			int size, numrecPrecision, numrecScale;
			// If value is too big for numric field, use maximal
			if (numericPrecision > 20)
			{
				// Widths above 20 do not fit a numeric field, so they fall back to the widest
				// width with a fixed scale of 7.
				numrecPrecision = 20;
				numrecScale = 7;
			}
			else
			{
				numrecPrecision = numericPrecision;
				// Keeps the scale at least two below the width, leaving room for the sign and the
				// dot; for example precision 5 with scale 4 becomes scale 3.
				numrecScale = (numericScale > numrecPrecision - 2) ? numrecPrecision - 2 : numericScale;
			}
			// Calculate size
			size = (columnSize > 254) ? 254 : columnSize;
			// Text widths are clamped to 1..254; for example 0 becomes 1 and 300 becomes 254.
			size = (size < 1) ? 1 : size;

			// Unlisted type names fall through to null, so callers must handle a null result.
			switch (dataType)
			{
				case "System.Boolean":
					return new DBFColumnLogical(columnNameNormalized);
				case "System.Byte":
					return new DBFColumnNumeric(columnNameNormalized, 3, 0);
				case "System.Char":
					return new DBFColumnCharacter(columnNameNormalized, 1);
				case "System.DateTime":
					return new DBFColumnDate(columnNameNormalized);
				case "System.Decimal":
					return new DBFColumnNumeric(columnNameNormalized, numrecPrecision, numrecScale);
				case "System.Double":
					return new DBFColumnNumeric(columnNameNormalized, 20, 6);
				case "System.Int16":
					return new DBFColumnNumeric(columnNameNormalized, 6, 0);
				case "System.Int32":
					return new DBFColumnNumeric(columnNameNormalized, 11, 0);
				case "System.Int64":
					return new DBFColumnNumeric(columnNameNormalized, 20, 0);
				case "System.SByte":
					return new DBFColumnNumeric(columnNameNormalized, 4, 0);
				case "System.Single":
					return new DBFColumnNumeric(columnNameNormalized, 20, 3);
				case "System.String":
					return new DBFColumnCharacter(columnNameNormalized, size);
				case "System.TimeSpan:":
					return null;
				case "System.UInt16":
					return new DBFColumnNumeric(columnNameNormalized, 5, 0);
				case "System.UInt32":
					return new DBFColumnNumeric(columnNameNormalized, 10, 0);
				case "System.UInt64":
					return new DBFColumnNumeric(columnNameNormalized, 20, 0);
			}
			return null;
		}

		/// <summary>
		/// Create instance of CDBFColumn from System.Data.DataColumn.
		/// </summary>
		/// <param name="column">source data column</param>
		/// <returns>returns DBF column or null when source column cannot be converterted</returns>
		public static CDBFColumn CreateDBFColumn(System.Data.DataColumn column)
		{
			CDBFColumn dbfCol = null;

			// A column definition stored in the extended properties takes precedence over one
			// inferred from the data type.
			if (column.ExtendedProperties.Contains(ExtendedColumnDefinitionKey))
			{
				dbfCol = column.ExtendedProperties[ExtendedColumnDefinitionKey] as CDBFColumn;
			}

			if (dbfCol == null)
			{
				dbfCol = CreateDBFColumn(column.ColumnName, column.DataType.FullName, CDBFFile.GetColumnMaxLength(column), 20, 6);
			}

			return dbfCol;
		}

		/// <summary>
		/// Return normalized column name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string GetNormalizedColumnName(string name)
		{
			string normalized = string.Empty;
			bool charValid = false;
			// Each byte is cast straight to a char, so only single-byte ASCII letters, digits and
			// underscores survive the filter.
			foreach (byte b in System.Text.Encoding.Default.GetBytes(name.ToUpper()))
			{
				char c = Convert.ToChar(b);
				// Is the char valid ?
				if ((c < 'A' || c > 'Z') && !(((c >= '0' && c <= '9') && charValid) || (c == '_' && charValid)))
				{
					continue;
				}
				normalized += c.ToString();
				charValid = true;
			}
			// Truncates to 10 characters; for example "customer_name" becomes "CUSTOMER_N". A name
			// with nothing left, such as "123", becomes "COLUMN".
			if (normalized.Length > 10) normalized = normalized.Substring(0, 10);
			if (normalized.Length == 0) normalized = "COLUMN";
			return normalized;
		}

		public abstract override string ToString();

		public string ColumnName
		{
			get
			{
				return this.m_ColumnName;
			}
			set
			{
				this.m_ColumnName = value;
			}
		}

		public char AbbrevOfType
		{
			get
			{
				return this.m_AbbrevOfType;
			}
		}

		public string NameOfType
		{
			get
			{
				return this.m_NameOfType;
			}
		}

		public int ColumnSize
		{
			get
			{
				return this.m_ColumnSize;
			}
		}

		internal virtual byte[] ColumnParse
		{
			get
			{
				byte[] parse = new byte[32];
				// At most 10 name bytes fill the start of the 32-byte entry; the unused bytes of
				// the 11-byte name field stay zero, which terminates the name.
				byte[] name = System.Text.Encoding.Default.GetBytes(this.ColumnName);
				Array.Copy(name, parse, Math.Min(name.Length, 10));
				parse[11] = System.Convert.ToByte(this.AbbrevOfType);
				// The offset is stored little-endian across two bytes; for example 300 is written
				// as 44 and 1.
				parse[12] = System.Convert.ToByte(this.m_Displacement % 256); // to 2 bytes
				parse[13] = System.Convert.ToByte(this.m_Displacement / 256);
				parse[14] = 0;
				parse[15] = 0;
				// Convert.ToByte throws for sizes above 255.
				parse[16] = System.Convert.ToByte(this.ColumnSize);
				parse[17] = 0;
				return parse;
			}
		}

		internal int Displacement
		{
			get
			{
				return this.m_Displacement;
			}
			set
			{
				this.m_Displacement = value;
			}
		}

		/// <summary>
		/// Storage settings.
		/// </summary>
		/// <param name="abbrevOftype"></param>
		/// <param name="nameOfType"></param>
		/// <param name="columnName"></param>
		/// <param name="columnSize"></param>
		protected CDBFColumn(char abbrevOftype, string nameOfType, string columnName, int columnSize)
		{
			// 1-15 chars, only letters, 0-9 and _
			int len = columnName.Length;
			// Accepts up to 15 characters, although normalized names are at most 10.
			if (len < 1 || len > 15) {throw new DBFInvalidColumnNameLengthException(columnName);}
			// first char test
			char c1 = columnName[0];
			if ((c1 < 'A' || c1 > 'Z') && (c1 < 'a' || c1 > 'z') && (c1 < '0' || c1 > '9')) {throw new DBFInvalidColumnNameFirstCharException(columnName, c1);}
			// other chars test
			foreach (char c in columnName)
			{
				if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z') && (c < '0' || c > '9') && c != '_') {throw new DBFInvalidColumnNameCharException(columnName, c);}
			}
			// Store data
			this.m_ColumnName = columnName;
			this.m_ColumnSize = columnSize;
			this.m_AbbrevOfType = abbrevOftype;
			this.m_NameOfType = nameOfType;
		}

		/// <summary>
		/// Parse value.
		/// </summary>
		/// <param name="dataValue"></param>
		/// <param name="encoding"></param>
		/// <returns></returns>
		internal abstract byte[] GetValueParse(object dataValue, System.Text.Encoding encoding);
	}
}
