/*
 * Writes small tables to dBASE III files through CDBFFile and checks the resulting bytes, and
 * tests the column rules of CDBFColumn and CDBFColumns directly. Write builds the schema table
 * with SchemaOf, creates the file at a temporary path, appends each row, reads the bytes back and
 * deletes the file, so each byte check works on an array. The other tests need no file: they
 * expect exceptions for an unsupported type, a value too wide, a third clashing name and bad
 * sizes, and fixed results for name normalization and size clamping.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using IDEA.DBFSupport;
using Xunit;

namespace ManualDataImporter.Tests
{
	public class DBFFileTests
	{
		// The schema table as CApplication.ExportToDBF builds it: untyped columns, one row per data column.
		static DataTable SchemaOf(DataTable table)
		{
			// The columns have no type, so each cell is kept as text: the DataType cell becomes,
			// for example, "System.Int32", the form CreateDBFColumn takes. Only strings get a real
			// size here (254); other columns pass MaxLength, which ADO.NET leaves at -1.
			DataTable info = new DataTable();
			info.Columns.AddRange(new[] { new DataColumn("ColumnName"), new DataColumn("DataType"), new DataColumn("ColumnSize"), new DataColumn("NumericPrecision"), new DataColumn("NumericScale") });
			foreach (DataColumn c in table.Columns)
				info.Rows.Add(new object[] { c.ColumnName, c.DataType, (c.DataType.Name == "String" ? 254 : c.MaxLength), c.MaxLength, 4 });
			return info;
		}

		static byte[] Write(DataTable table, Encoding encoding)
		{
			string file = Path.GetTempFileName();
			CDBFFile dbf = new CDBFFile(SchemaOf(table));
			dbf.FileName = file;
			dbf.Create(true);
			// Set before any row is appended; the non-ASCII text field is later decoded with the
			// same code page 1250.
			dbf.Encoding = encoding;
			foreach (DataRow row in table.Rows)
				dbf.AppendValues(row.ItemArray);
			dbf.Close();
			byte[] bytes = File.ReadAllBytes(file);
			File.Delete(file);
			return bytes;
		}

		/// <summary>
		/// Decodes as ASCII, so it is used only on fields that hold ASCII text.
		/// </summary>
		static string Text(byte[] b, int offset, int count) => Encoding.ASCII.GetString(b, offset, count);

		[Fact]
		public void ExportedTableIsWrittenAsDBaseIII()
		{
			DataTable t = new DataTable();
			t.Columns.Add("id_registration", typeof(int));
			t.Columns.Add("time_stamp", typeof(DateTime));
			t.Columns.Add("data", typeof(double));
			t.Columns.Add("exported", typeof(bool));
			t.Columns.Add("flags", typeof(string));
			t.Rows.Add(12, new DateTime(2020, 5, 10, 15, 30, 0), 1.5, true, "REC");
			t.Rows.Add(-3, new DateTime(1999, 12, 31), -0.25, false, "Žluť");
			t.Rows.Add(7, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

			byte[] b = Write(t, Encoding.GetEncoding(1250));

			Assert.Equal(0x03, b[0]);
			// The dBASE III header stores the last update as year minus 1900, month and day, so a
			// file written in 2024 holds 124 in byte 1.
			Assert.Equal(DateTime.Today.Year - 1900, b[1]);
			Assert.Equal(DateTime.Today.Month, b[2]);
			Assert.Equal(DateTime.Today.Day, b[3]);
			Assert.Equal(3, BitConverter.ToInt32(b, 4));
			int headerLength = BitConverter.ToUInt16(b, 8);
			int recordLength = BitConverter.ToUInt16(b, 10);
			// One 32-byte header, one 32-byte descriptor per column and the 0x0D terminator give
			// 32 + 160 + 1 = 193. A record is a one-byte deletion flag plus the field widths, 1 +
			// 11 + 8 + 20 + 1 + 254 = 295, and one 0x1A byte ends the file: 193 + 3 * 295 + 1 =
			// 1079 bytes.
			Assert.Equal(32 + 5 * 32 + 1, headerLength);
			Assert.Equal(1 + 11 + 8 + 20 + 1 + 254, recordLength);
			Assert.Equal(0x0D, b[headerLength - 1]);
			Assert.Equal(headerLength + 3 * recordLength + 1, b.Length);
			Assert.Equal(0x1A, b[b.Length - 1]);

			string[] names = { "ID_REGISTR", "TIME_STAMP", "DATA", "EXPORTED", "FLAGS" };
			string types = "NDNLC";
			int[] sizes = { 11, 8, 20, 1, 254 };
			int[] decimals = { 0, 0, 6, 0, 0 };
			for (int i = 0; i < 5; i++)
			{
				// Descriptor i starts at 32 + 32 * i. It holds a zero-padded 11-byte name and then
				// the type letter, with the width at offset 16 and the decimal count at offset 17.
				int d = 32 + 32 * i;
				Assert.Equal(names[i], Text(b, d, 11).TrimEnd('\0'));
				Assert.Equal(types[i], (char)b[d + 11]);
				Assert.Equal(sizes[i], b[d + 16]);
				Assert.Equal(decimals[i], b[d + 17]);
			}

			// Each record starts with the deletion flag. The fields follow at offsets 1, 12, 20,
			// 40 and 41.
			int r = headerLength;
			Assert.Equal(' ', (char)b[r]);
			Assert.Equal("         12", Text(b, r + 1, 11));
			Assert.Equal("20200510", Text(b, r + 12, 8));
			Assert.Equal("1.500000".PadLeft(20), Text(b, r + 20, 20));
			Assert.Equal("T", Text(b, r + 40, 1));
			Assert.Equal("REC".PadRight(254), Text(b, r + 41, 254));

			r += recordLength;
			Assert.Equal("-3".PadLeft(11), Text(b, r + 1, 11));
			Assert.Equal("-0.250000".PadLeft(20), Text(b, r + 20, 20));
			Assert.Equal("F", Text(b, r + 40, 1));
			Assert.Equal("Žluť".PadRight(254), Encoding.GetEncoding(1250).GetString(b, r + 41, 254));

			r += recordLength;
			Assert.Equal("7".PadLeft(11), Text(b, r + 1, 11));
			Assert.Equal(new string(' ', 8), Text(b, r + 12, 8));
			// Null cells are expected as blanks, except in the double field, which keeps its
			// decimal point seven places from the right.
			Assert.Equal(" .      ".PadLeft(20), Text(b, r + 20, 20));
			Assert.Equal(" ", Text(b, r + 40, 1));
			Assert.Equal(new string(' ', 254), Text(b, r + 41, 254));
		}

		[Fact]
		public void UnsupportedColumnTypeIsRefused()
		{
			DataTable t = new DataTable();
			t.Columns.Add("span", typeof(TimeSpan));
			Assert.Throws<DBFFileNotSupportedDataTypeException>(() => new CDBFFile(SchemaOf(t)));
		}

		[Fact]
		public void ValueTooWideForNumericFieldFailsTheRecord()
		{
			DataTable t = new DataTable();
			t.Columns.Add("count", typeof(double));
			// The double field is 20 wide with 6 decimals. 1e15 prints as 1000000000000000.000000,
			// which is 23 characters and cannot fit. The error message names the normalized
			// column.
			t.Rows.Add(1e15);
			Exception e = Assert.Throws<DBFInvalidValueParsingException>(() => Write(t, Encoding.ASCII));
			Assert.Contains("COUNT", e.Message);
		}

		[Fact]
		public void ColumnNamesAreNormalized()
		{
			Assert.Equal("CUSTOMER_N", CDBFColumn.GetNormalizedColumnName("customer_name"));
			// Expected: upper case, cut to 10 characters, and everything before the first letter
			// dropped.
			Assert.Equal("A1_B", CDBFColumn.GetNormalizedColumnName("_1a1_b"));
			// A name with no letter left still makes a column.
			Assert.Equal("COLUMN", CDBFColumn.GetNormalizedColumnName("123"));
			Assert.Equal("COLUMN", CDBFColumn.CreateDBFColumn("ŘÍ", "System.Int32", 0, 0, 0).ColumnName);
		}

		[Fact]
		public void DuplicateNameGetsOneOnceThenIsRefused()
		{
			CDBFColumns cols = new CDBFColumns();
			cols.Add(CDBFColumn.CreateDBFColumn("value_type_a", "System.Int32", 0, 0, 0));
			CDBFColumn second = CDBFColumn.CreateDBFColumn("value_type_b", "System.Int32", 0, 0, 0);
			cols.Add(second);
			// Both names normalize to VALUE_TYPE, so the second is expected to become VALUE_TYP1.
			// A third name is refused because both of those forms are already taken.
			Assert.Equal("VALUE_TYP1", second.ColumnName);
			Assert.Throws<DBFColumnDuplicateNameException>(() => cols.Add(CDBFColumn.CreateDBFColumn("value_type_c", "System.Int32", 0, 0, 0)));
			Assert.Throws<NullReferenceException>(() => cols.Add(null));
		}

		[Fact]
		public void SizesAreClampedOrRefused()
		{
			Assert.Equal(1, CDBFColumn.CreateDBFColumn("TEXT", "System.String", 0, 0, 0).ColumnSize);
			Assert.Equal(254, CDBFColumn.CreateDBFColumn("TEXT", "System.String", 300, 0, 0).ColumnSize);
			DBFColumnNumeric dec = (DBFColumnNumeric)CDBFColumn.CreateDBFColumn("AMOUNT", "System.Decimal", 0, 5, 4);
			// Decimals are expected to cap at width minus 2, so 5 - 2 = 3. This matches the
			// refusal of width 5 with 4 decimals below.
			Assert.Equal(3, dec.DecimalPlaces);
			DBFColumnNumeric wide = (DBFColumnNumeric)CDBFColumn.CreateDBFColumn("AMOUNT", "System.Decimal", 0, 30, 2);
			// Precision 30 is expected to clamp to width 20 (21 is refused below), with 7
			// decimals.
			Assert.Equal(20, wide.ColumnSize);
			Assert.Equal(7, wide.DecimalPlaces);
			Assert.Throws<DBFInvalidColumnSizeException>(() => new DBFColumnCharacter("TEXT", 255));
			Assert.Throws<DBFInvalidColumnSizeException>(() => new DBFColumnNumeric("NUM", 21, 0));
			Assert.Throws<DBFInvalidColumnDecimalSizeException>(() => new DBFColumnNumeric("NUM", 5, 4));
		}
	}
}
