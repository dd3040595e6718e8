/*
 * Defines the exceptions raised while validating columns and building records. Each derives
 * directly from Exception and carries only a message formatted from the column name and the
 * offending value. The column constructors throw the name and size ones, CDBFColumns.Add throws
 * the duplicate and count ones, and CDBFColumns.GetValues wraps any value conversion failure in
 * DBFInvalidValueParsingException.
 */
using System;

namespace IDEA.DBFSupport
{
	/// <summary>
	/// Thrown by the CDBFColumn constructor when the name has fewer than 1 or more than 15
	/// characters.
	/// </summary>
	public class DBFInvalidColumnNameLengthException : Exception
	{
		public DBFInvalidColumnNameLengthException(string columnName): base(string.Format("Invalid column name length (Name: '{0}', Length: {1}, Valid length: <1;10> ). ", columnName, columnName.Length))
		{
		}
	}

	public class DBFInvalidColumnNameCharException : Exception
	{
		public DBFInvalidColumnNameCharException(string columnName, char invalidChar): base(string.Format("Invalid column name character (Name: '{0}', Invalid char: {1}, Valid: 'A'-'Z', '0'-'9' and '_' ). ", columnName, invalidChar))
		{
		}
	}

	/// <summary>
	/// Thrown by the CDBFColumn constructor when the first character is not an ASCII letter or
	/// digit.
	/// </summary>
	public class DBFInvalidColumnNameFirstCharException : Exception
	{
		public DBFInvalidColumnNameFirstCharException(string columnName, char invalidChar): base(string.Format("Invalid column name first character (Name: '{0}', Invalid char: {1}, Valid: 'A'-'Z' ). ", columnName, invalidChar))
		{
		}
	}

	public class DBFInvalidColumnSizeException : Exception
	{
		public DBFInvalidColumnSizeException(string columnName, int columnSize, int validSizeMin, int validSizeMax): base(string.Format("Invalid column size (Name: '{0}', Size: {1}, Valid size: <{2};{3}>).", columnName, columnSize, validSizeMin, validSizeMax))
		{
		}
	}

	/// <summary>
	/// Thrown by DBFColumnNumeric when the decimal places exceed the width minus 2, such as 4
	/// decimals in a width of 5.
	/// </summary>
	public class DBFInvalidColumnDecimalSizeException : Exception
	{
		public DBFInvalidColumnDecimalSizeException(string columnName, int decimalSize): base(string.Format("Invalid column decimal size (Name: '{0}', Decimal size: {1}, Valid size: must be at least 2 less than the field width and least or equal than 0).", columnName, decimalSize))
		{
		}
	}

	public class DBFInvalidColumnValueException : Exception
	{
		public DBFInvalidColumnValueException(string columnName): base(string.Format("Invalid column value (Name: '{0}').", columnName))
		{
		}
	}

	public class DBFColumnDuplicateNameException : Exception
	{
		public DBFColumnDuplicateNameException(string columnName): base(string.Format("Duplicate column name (Name: '{0}').", columnName))
		{
		}
	}

	public class DBFColumnCountExceedException : Exception
	{
		public DBFColumnCountExceedException(string columnName): base(string.Format("Column count exceed (Name: {0}, Max. count: 255).", columnName))
		{
		}
	}

	public class DBFInvalidValueParsingException : Exception
	{
		/// <summary>
		/// Only the inner exception's Message is copied into the text; the inner exception itself
		/// is not passed to the base constructor.
		/// </summary>
		public DBFInvalidValueParsingException(string columnName, object columnValue, Exception ex): base(string.Format("Invalid value parsing (Name: {0}, Value: '{1}').\r\n\r\n{2}", columnName, columnValue, ex.Message))
		{
		}
	}
}
