/*
 * Exceptions for forbidden file operations and for column data types that the DBF file code cannot
 * map.
 */
using System;

namespace IDEA.DBFSupport
{
	public class DBFFileOperationForbiddenException : Exception
	{
		public DBFFileOperationForbiddenException(): base("Operation forbidden.")
		{
		}
	}

	public class DBFFileNotSupportedDataTypeException : Exception
	{
		public DBFFileNotSupportedDataTypeException(string columnName, string dataTypeName): base(string.Format("DBFFile not supported this datatype (Name: '{0}', Type: {1}).", columnName, dataTypeName))
		{
		}
	}
}
