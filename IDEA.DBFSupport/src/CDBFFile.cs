using System;
using System.Data;
using System.IO;

namespace IDEA.DBFSupport
{
	/// <summary>
	/// dBase III file writer: header, field descriptors and records made by CDBFColumns.
	/// </summary>
	public class CDBFFile
	{
		/// <summary>
		/// Columns of the file, in the order of the values passed to AppendValues.
		/// </summary>
		private CDBFColumns m_Columns = new CDBFColumns();
		private string m_FileName = "";
		private System.Text.Encoding m_Encoding = System.Text.Encoding.Default;
		private FileStream m_Stream;
		private uint m_RecordCount;

		/// <summary>
		/// Create the file definition from a schema table (ColumnName, DataType, ColumnSize, NumericPrecision, NumericScale).
		/// </summary>
		public CDBFFile(DataTable schemaTable)
		{
			foreach (DataRow row in schemaTable.Rows)
			{
				string name = Convert.ToString(row["ColumnName"]);
				string typeName = Convert.ToString(row["DataType"]);
				CDBFColumn col = CDBFColumn.CreateDBFColumn(name, typeName, Convert.ToInt32(row["ColumnSize"]), Convert.ToInt32(row["NumericPrecision"]), Convert.ToInt32(row["NumericScale"]));
				if (col == null) { throw new DBFFileNotSupportedDataTypeException(name, typeName); }
				m_Columns.Add(col);
			}
		}

		/// <summary>
		/// Width of a character field for the column: its MaxLength, or 254 when it has none.
		/// </summary>
		public static int GetColumnMaxLength(DataColumn column)
		{
			return (column.MaxLength > 0) ? column.MaxLength : 254;
		}

		public string FileName
		{
			get
			{
				return m_FileName;
			}
			set
			{
				if (m_Stream != null) { throw new DBFFileOperationForbiddenException(); }
				m_FileName = value;
			}
		}

		/// <summary>
		/// Encoding of character fields; it applies to the records appended after it is set.
		/// </summary>
		public System.Text.Encoding Encoding
		{
			get
			{
				return m_Encoding;
			}
			set
			{
				m_Encoding = value ?? System.Text.Encoding.Default;
			}
		}

		/// <summary>
		/// Create the file and write its header.
		/// </summary>
		/// <param name="withoutBuffering">true writes each record straight to the file</param>
		public void Create(bool withoutBuffering)
		{
			if (m_Stream != null) { throw new DBFFileOperationForbiddenException(); }
			m_Stream = new FileStream(m_FileName, FileMode.Create, FileAccess.Write, FileShare.None, withoutBuffering ? 1 : 4096);
			m_RecordCount = 0;
			byte[] header = new byte[32];
			header[0] = 0x03;
			BitConverter.GetBytes((ushort)(32 + m_Columns.SubrecordParseLength + 1)).CopyTo(header, 8);
			BitConverter.GetBytes((ushort)m_Columns.LengthOfDataRecord).CopyTo(header, 10);
			m_Stream.Write(header, 0, header.Length);
			WriteHeaderState();
			m_Stream.Seek(32, SeekOrigin.Begin);
			byte[] fields = m_Columns.SubrecordParse;
			m_Stream.Write(fields, 0, fields.Length);
			m_Stream.WriteByte(0x0D);
		}

		/// <summary>
		/// Append one record, the values in the order of the columns.
		/// </summary>
		public void AppendValues(object[] values)
		{
			if (m_Stream == null) { throw new DBFFileOperationForbiddenException(); }
			byte[] record = m_Columns.GetValues(values, m_Encoding);
			m_Stream.Write(record, 0, record.Length);
			m_RecordCount++;
		}

		/// <summary>
		/// Write the record count and the end mark and close the file.
		/// </summary>
		public void Close()
		{
			if (m_Stream == null) { return; }
			m_Stream.Seek(0, SeekOrigin.End);
			m_Stream.WriteByte(0x1A);
			WriteHeaderState();
			m_Stream.Close();
			m_Stream = null;
		}

		/// <summary>
		/// Date of last update (bytes 1-3) and record count (bytes 4-7).
		/// </summary>
		private void WriteHeaderState()
		{
			DateTime today = DateTime.Today;
			m_Stream.Seek(1, SeekOrigin.Begin);
			m_Stream.Write(new byte[] { (byte)(today.Year - 1900), (byte)today.Month, (byte)today.Day }, 0, 3);
			m_Stream.Write(BitConverter.GetBytes(m_RecordCount), 0, 4);
		}
	}
}
