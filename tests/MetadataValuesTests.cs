/*
 * Tests for the data library, run against the example metadata from ExampleData. They cover
 * loading plain and zlib-packed metadata, refusing broken metadata, saving and importing values,
 * deleting rows, selecting rows for ISKO2, CSV export, keeping the configuration, and looking up
 * registrations, flags and intervals. Most tests build a fresh data directory and fill it through
 * OpenWithValues. They then check what was stored by opening a second CApplication on the same
 * directory, so the checks read from disk and not from the first instance's cache.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using IDEA.Library;
using Microsoft.Win32;
using Xunit;

// CValues keeps the database path in static fields, so tests that open a database must not run at
// the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ManualDataImporter.Tests
{
	public class MetadataValuesTests : ExampleData
	{
		/// <summary>
		/// Start of the stored test series; registration 1 samples hourly, so its rows fall on
		/// whole hours from here.
		/// </summary>
		static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);

		// Registration 1 gets four hourly values from T0 (saved), registration 10 one value.
		static CApplication OpenWithValues(string dir)
		{
			CApplication app = Open(dir);
			CRegistration reg = Reg(app, 1);
			// Emptying the table first makes the stored rows exactly the ones added below,
			// whatever the directory held before.
			reg.Values.DataTable.Clear();
			// The end bound is exclusive, so T0 to T0+4h at one hour gives T0, +1h, +2h and +3h:
			// four rows with value 1.5 and flag REC.
			reg.Values.AddNew(CInterval.GetTimeStampArray(T0, T0.AddHours(4), reg.SamplingInterval), app.ValueTypeColl.DefaultValue, 1.5, "REC");
			CRegistration other = Reg(app, 10);
			other.Values.DataTable.Clear();
			other.Values.AddNew(new[] { T0 }, app.ValueTypeColl.DefaultValue, 7, "");
			// Writing to disk here lets later Open(dir) calls see these rows and leaves
			// IsUnsavedData false.
			app.SaveAllData();
			return app;
		}

		/// <summary>
		/// Wraps the data as a zlib stream: a two-byte header, the raw deflate body, then an
		/// Adler-32 checksum of the uncompressed bytes.
		/// </summary>
		static byte[] Zlib(byte[] data)
		{
			MemoryStream result = new MemoryStream();
			result.WriteByte(0x78);
			result.WriteByte(0x9C);
			// leaveOpen is true so that disposing the deflater flushes its last block while the
			// MemoryStream stays writable for the trailer.
			using (DeflateStream deflate = new DeflateStream(result, CompressionMode.Compress, true))
				deflate.Write(data, 0, data.Length);
			// Adler-32 starts with a = 1 and b = 0, both taken mod 65521. For the bytes {1, 2}: a
			// = 2, b = 2, then a = 4, b = 6, giving 0x00060004.
			uint a = 1, b = 0;
			foreach (byte x in data)
			{
				a = (a + x) % 65521;
				b = (b + a) % 65521;
			}
			// The checksum is b in the high half and a in the low half, written most significant
			// byte first.
			foreach (int shift in new[] { 24, 16, 8, 0 })
				result.WriteByte((byte)((b << 16 | a) >> shift));
			return result.ToArray();
		}

		[Fact]
		public void ExampleLoadsPlainAndCompressed()
		{
			// The same metadata is given once as plain text and once zlib-packed, so the loader
			// must accept both forms.
			foreach (byte[] file in new[] { File.ReadAllBytes(Example), Zlib(File.ReadAllBytes(Example)) })
			{
				string dir = NewDataDirectory(file);
				CApplication app = Open(dir);

				Assert.True(app.IsMetadataLoaded);
				Assert.Equal("Příklad", app.MATName);
				Assert.Equal(new[] { "example" }, app.GetMetadataFiles());
				Assert.StartsWith("Ukázková metadata", app.GetDescriptionFromMetadataFiles("example"));
				Assert.Equal(new[] { "OVZ - Ovzduší", "SRZ - Srážky" }, app.MeasuringProgramColl.Cast<CMeasuringProgram>().Select(p => p.ToString()));
				Assert.Equal("1,2,3,4,10", app.GetRegistrationColl().GetInClause());
				CRegistration reg = Reg(app, 3);
				// The registration's back references must lead to the very collection object the
				// application holds, not a copy.
				Assert.Same(reg.RegistrationColl.MeasuringProgram.MeasuringProgramColl, app.MeasuringProgramColl);
				Assert.True(reg.TimeSeriesType.IsRandom);
				Assert.True(reg.IsFlag);
				Assert.Equal(new DateTime(2021, 6, 1), reg.ActiveFrom);
				Assert.Equal(new DateTime(1900, 1, 1), Reg(app, 2).ActiveFrom);
				Assert.True(File.Exists(Path.Combine(dir, "example.dat")));
			}
		}

		[Fact]
		public void BrokenMetadataIsRefused()
		{
			string example = File.ReadAllText(Example);
			// Each case changes one spot of the valid example and names the exception the load
			// must raise. Unknown interval text, an unknown series type id and a date before 1900
			// all count as a missing attribute.
			var cases = new (string Text, Type Error)[]
			{
				("<Metadata Name=", typeof(XmlException)),
				(example.Replace("Version=\"3\"", "Version=\"2\""), typeof(InvalidDataVersion)),
				(example.Replace("<DataFlagColl>", "<X>").Replace("</DataFlagColl>", "</X>"), typeof(XMLTagMissingException)),
				(example.Replace("SamplingInterval=\"1M\"", "SamplingInterval=\"měsíc\""), typeof(XMLAtributeMissingException)),
				(example.Replace("IdTimeSeriesType=\"2\"", "IdTimeSeriesType=\"7\""), typeof(XMLAtributeMissingException)),
				(example.Replace("ActiveFrom=\"2020-01-01\"", "ActiveFrom=\"1899-12-31\""), typeof(XMLAtributeMissingException)),
			};
			foreach (var c in cases)
			{
				CApplication app = new CApplication();
				app.DataDirectory = NewDataDirectory(Encoding.UTF8.GetBytes(c.Text));
				// Setting Metadata starts the load, so the exception comes from the assignment.
				Assert.Throws(c.Error, () => app.Metadata = "example");
				// A failed load must not leave the application marked as loaded.
				Assert.False(app.IsMetadataLoaded);
			}
		}

		[Fact]
		public void ValuesAreKeptAcrossRestart()
		{
			string dir = NewDataDirectory();
			CApplication first = OpenWithValues(dir);
			Assert.False(first.IsUnsavedData);

			// A second instance on the same directory, so every value below comes from the saved
			// data.
			CApplication app = Open(dir);
			CValues values = Reg(app, 1).Values;
			// First/LastTimeStamp load the cache themselves (the linearization asks them first).
			Assert.Equal(T0, values.FirstTimeStamp);
			// A separate fresh instance, so LastTimeStamp is asked before anything has touched its
			// DataTable.
			Assert.Equal(T0.AddHours(3), Reg(Open(dir), 1).Values.LastTimeStamp);
			Assert.True(values.GetIsAnyRows());
			Assert.False(Reg(app, 2).Values.GetIsAnyRows());
			Assert.Equal(new[] { T0, T0.AddHours(1), T0.AddHours(2), T0.AddHours(3) }, values.DataTable.Rows.Cast<DataRow>().Select(r => (DateTime)r["time_stamp"]));
			DataRow row = values.DataTable.Rows[0];
			Assert.Equal(1, row["id_registration"]);
			// The default value type is stored with id 0.
			Assert.Equal(0, row["id_value_type"]);
			Assert.Equal(1.5, row["data"]);
			Assert.Equal("REC", row["flags"]);
			// Saved rows keep changed set and exported cleared until an export marks them.
			Assert.Equal(true, row["changed"]);
			Assert.Equal(false, row["exported"]);
		}

		[Fact]
		public void EditedAndDeletedRowsAreSaved()
		{
			string dir = NewDataDirectory();
			CApplication app = OpenWithValues(dir);
			DataTable table = Reg(app, 1).Values.DataTable;
			// Rows.Find by a DateTime works because time_stamp is the table's key.
			table.Rows.Find(T0)["data"] = 2.5;
			table.Rows.Find(T0.AddHours(1)).Delete();
			// Re-adding a time that is already stored replaces the stored row.
			table.Rows.Find(T0.AddHours(2)).Delete();
			Reg(app, 1).Values.AddNew(new[] { T0.AddHours(2) }, app.ValueTypeColl.ErrorValueType, -5009, "NV");
			Assert.True(app.IsUnsavedData);
			app.SaveAllData();
			Assert.False(app.IsUnsavedData);

			DataTable saved = Reg(Open(dir), 1).Values.DataTable;
			// Four rows, minus the deleted T0+1h, with T0+2h replaced in place, leaves three.
			Assert.Equal(3, saved.Rows.Count);
			Assert.Equal(2.5, saved.Rows.Find(T0)["data"]);
			Assert.Null(saved.Rows.Find(T0.AddHours(1)));
			// The error value type is stored with id 9.
			Assert.Equal(9, saved.Rows.Find(T0.AddHours(2))["id_value_type"]);
			Assert.Equal("NV", saved.Rows.Find(T0.AddHours(2))["flags"]);
		}

		static DataTable ImportTable(params DateTime[] stamps)
		{
			// Has the columns Import reads; each row gets value type 0, value 20.0 and no flags.
			DataTable table = new DataTable { Columns = { { "time_stamp", typeof(DateTime) }, { "id_value_type", typeof(int) }, { "data", typeof(double) }, { "flags", typeof(string) } } };
			foreach (DateTime stamp in stamps)
				table.Rows.Add(stamp, 0, 20.0, "");
			return table;
		}

		[Fact]
		public void ImportReportsExistingRowsAndRewrites()
		{
			CApplication app = OpenWithValues(NewDataDirectory());
			CValues values = Reg(app, 1).Values;
			int raised = 0;
			values.OnImportedRowExist += (s, e) => { raised++; e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.Cancel; };
			StringBuilder log = new StringBuilder();

			// The first existing row raises the event; Cancel stops before the next new row.
			values.Import(ImportTable(T0.AddHours(-1), T0, T0.AddHours(10)), false, log, null, 0, false, null);
			Assert.Equal(1, raised);
			Assert.Equal(5, values.DataTable.Rows.Count);
			Assert.Equal(1.5, values.DataTable.Rows.Find(T0)["data"]);
			Assert.Contains("Importováno: 1", log.ToString());

			// With rewrite the existing row is replaced and marked changed; a substitution rule
			// raises values below its lower limit.
			values.Import(ImportTable(T0, T0.AddHours(10)), true, log, new ValueSubstituteRule("SO2", "UVF", 25, 25, 100, 100), 0, false, null);
			Assert.Equal(1, raised);
			Assert.Equal(25.0, values.DataTable.Rows.Find(T0)["data"]);
			Assert.Equal(25.0, values.DataTable.Rows.Find(T0.AddHours(10))["data"]);
			Assert.True(values.IsUnsavedData);
		}

		[Fact]
		public void DeleteDataByRegistrationAndByExportedDates()
		{
			string dir = NewDataDirectory();
			CApplication app = OpenWithValues(dir);

			// Marks every row from T0+2h on as exported: registration 1's T0+2h and T0+3h.
			// Registration 10's only row, at T0, falls before the bound.
			CExportISKO2Setting exportSetting = new CExportISKO2Setting { ExportISKO2DataRestriction = CExportISKO2Setting.ExportISKO2DataRestrictionType.AllData, DatBeginValid = true, DatBegin = T0.AddHours(2) };
			CValues.SetFlags(exportSetting, true, false);
			CDeleteDataSetting notExported = new CDeleteDataSetting { Exported = false, DatEndValid = true, DatEnd = T0, RegistrationColl = new CRegistrationColl { Reg(app, 1) } };
			// Only registration 1's unexported row at or before T0 is deleted, which is the T0
			// row.
			Assert.Equal(1, app.DeleteData(notExported));
			CDeleteDataSetting exported = new CDeleteDataSetting { Exported = true };
			// Deletes the two rows marked exported above.
			Assert.Equal(2, app.DeleteData(exported));
			// DeleteData acts on the stored data, so the cached tables must be dropped before they
			// are read again.
			app.ClearCacheInAllRegistration();
			Assert.Equal(new[] { T0.AddHours(1) }, Reg(app, 1).Values.DataTable.Rows.Cast<DataRow>().Select(r => (DateTime)r["time_stamp"]));

			// Built with only a registration collection, the setting deletes every row of
			// registration 10, which is its single row.
			Assert.Equal(1, app.DeleteData(new CDeleteDataSetting(new CRegistrationColl { Reg(app, 10) })));
			Assert.True(Reg(app, 1).Values.GetIsAnyRows());
			Assert.False(Reg(app, 10).Values.GetIsAnyRows());
		}

		[Fact]
		public void ISKO2SelectionAndExportFlags()
		{
			CApplication app = OpenWithValues(NewDataDirectory());
			// Both bounds are inclusive: T0+1h and T0+2h of registration 1 are selected, and
			// registration 10's row at T0 lies outside the range.
			CExportISKO2Setting changedFromT1 = new CExportISKO2Setting { DatBeginValid = true, DatBegin = T0.AddHours(1), DatEndValid = true, DatEnd = T0.AddHours(2), RegistrationColl = new CRegistrationColl { Reg(app, 1), Reg(app, 10) } };
			DataTable data = CValues.GetData(changedFromT1);
			Assert.Equal(new[] { T0.AddHours(1), T0.AddHours(2) }, data.Rows.Cast<DataRow>().Select(r => (DateTime)r["time_stamp"]));
			Assert.Equal(new[] { "id_registration", "time_stamp", "id_value_type", "data", "flags" }, data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

			// Once marked exported, the same selection returns nothing.
			CValues.SetFlags(changedFromT1, true, false);
			Assert.Equal(0, CValues.GetData(changedFromT1).Rows.Count);
			CExportISKO2Setting allChanged = new CExportISKO2Setting();
			// A default setting returns the rows not yet exported: registration 1 at T0 and T0+3h,
			// and registration 10 at T0.
			Assert.Equal(new[] { 1, 1, 10 }, CValues.GetData(allChanged).Rows.Cast<DataRow>().Select(r => (int)r["id_registration"]));
			app.ClearCacheInAllRegistration();
			Assert.Equal(new[] { false, true, true, false }, Reg(app, 1).Values.DataTable.Rows.Cast<DataRow>().Select(r => (bool)r["exported"]));
		}

		[Fact]
		public void UniversalExportAddsExtraData()
		{
			string dir = NewDataDirectory();
			CApplication app = OpenWithValues(dir);
			// Registration 10 is listed first and its row appears first in the file, before
			// registration 1's rows.
			CExportAllSetting setting = new CExportAllSetting { FileName = Path.Combine(dir, "export.csv"), ExportFileType = ExportFileTypeEnum.AsCSV, Encoding = Encoding.UTF8, RegistrationColl = new CRegistrationColl { Reg(app, 10), Reg(app, 1) }, DatEndValid = true, DatEnd = T0 };
			setting.ExtraDataColl.Add(new CExtraDataColumn("station", "Stanice"));
			setting.ExtraDataColl.Add(new CExtraDataColumn("program", "Program"));
			app.ExportToAll(setting);

			string[] lines = File.ReadAllLines(setting.FileName);
			// Header and rows end with a separator. The extra columns follow the stored ones in
			// the order they were added.
			Assert.Equal("id_registration;id_value_type;time_stamp;data;exported;changed;flags;station;program;", lines[0]);
			Assert.Equal(6, lines.Length);
			// Registration 10's row: empty flags, station S7 and an empty program.
			Assert.EndsWith("\"\";\"S7\";\"\";", lines[1]);
			Assert.EndsWith("\"REC\";\"A1\";\"Ovzduší\";", lines[2]);

			// An export error reaches the caller, and the progress window is closed.
			setting.FileName = Path.Combine(dir, "missing", "export.csv");
			// Writing into a directory that does not exist throws to the caller instead of being
			// swallowed.
			Assert.Throws<DirectoryNotFoundException>(() => app.ExportToAll(setting));
		}

		[Fact]
		public void ConfigurationIsKeptInRegistryAndConfigFile()
		{
			// The test writes the user's settings of the program; they are put back at the end.
			RegistryKey data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
			// Snapshot of the current registry values, so the finally block can write them back.
			var saved = data.GetValueNames().ToDictionary(name => name, name => data.GetValue(name));
			try
			{
				string dir = NewDataDirectory();
				CApplication app = Open(dir);
				// The padded path shows that the stored value is trimmed when read back.
				app.ExportDirectory = " /tmp/export ";
				app.SaveConfiguration();
				Assert.True(File.Exists(Path.Combine(dir, "example.config")));

				CApplication restarted = new CApplication();
				// A new instance reads the data directory and the metadata name back from the
				// registry.
				restarted.LoadConfiguration();
				Assert.Equal(dir, restarted.DataDirectory);
				Assert.Equal("example", restarted.Metadata);
				Assert.Equal("/tmp/export", restarted.ExportDirectory);
				Assert.False(restarted.IsFirstStart);
				// The import rules written into example.config are read back.
				restarted.LoadMetadata();
				Assert.True(restarted.IsMetadataLoaded);
			}
			finally
			{
				// Removing and recreating the key drops anything the test added before the old
				// values are restored, even when an assertion failed.
				MyRegistry.UserAppDataRegistry.DeleteSubKeyTree("Data", false);
				data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
				foreach (var value in saved)
					data.SetValue(value.Key, value.Value);
			}
		}

		[Fact]
		public void RegistrationLookups()
		{
			CApplication app = Open(NewDataDirectory());
			CMeasuringProgramColl programs = app.MeasuringProgramColl;

			Assert.Equal(1, programs.GetRegistration("OVZ", 1, "UVF", "SO2", false).Id);
			Assert.Equal(2, programs.GetRegistration("OVZ", 2, "UVF", "SO2", false).Id);
			// Component abbreviations are matched case-sensitively.
			Assert.Null(programs.GetRegistration("OVZ", 1, "UVF", "so2", false));
			Assert.Null(programs.GetRegistration("SRZ", 1, "UVF", "SO2", false));
			Assert.Equal(3, programs.GetRegistration("OVZ", 1, "GC", "BZN", false).Id);
			// The last argument selects the flag registration: 3 without it, 4 with it. No flag
			// registration exists for SO2.
			Assert.Equal(4, programs.GetRegistration("OVZ", 1, "GC", "BZN", true).Id);
			Assert.Null(programs.GetRegistration("OVZ", 1, "UVF", "SO2", true));
			Assert.Equal(1, programs.GetRegistration("OVZ", 1, "UVF", "SO2", new CInterval("1 h"), false).Id);
			// An interval of the same length written in another unit does not match the
			// registration's interval.
			Assert.Null(programs.GetRegistration("OVZ", 1, "UVF", "SO2", new CInterval("60min"), false));

			Assert.Equal(new[] { "BZN", "H2O", "SO2" }, programs.GetComponentAbbrevColl().Keys.Cast<string>().OrderBy(k => k));
			Assert.Equal("GRAV", app.GetMeasMethodAbbrevColl()["GRAV"]);
			Assert.Equal(new[] { "OVZ", "SRZ" }, app.GetMeasPrgAbbrevColl().Keys.Cast<string>().OrderBy(k => k));
			Assert.True(app.SamplingIntervalColl.ContainsValue("1M"));
			Assert.False(app.SamplingIntervalColl.ContainsValue("1min"));
		}

		[Fact]
		public void FlagConversions()
		{
			CDataFlagColl flags = Open(NewDataDirectory()).DataFlagColl;

			Assert.Same(flags.Cast<CDataFlag>().First(), flags["REC"]);
			// Flag lookup by abbreviation is case-sensitive.
			Assert.Null(flags["rec"]);
			Assert.Equal("NV", flags.GetForIdentifierInt(1).Abbrev);
			Assert.Null(flags.GetForIdentifierInt(99));
			// Parts are split on the separators, empty parts are dropped, and an unknown
			// abbreviation is kept as it is.
			Assert.Equal("780,1,X", flags.GetFlagsAsInts("REC;N,,X"));
			// Space and semicolon also separate parts; unknown numbers and texts pass through
			// unchanged.
			Assert.Equal("REC,NV,99,a", flags.GetFlagsAsAbbrevs(",780 1;99,a"));
			// The empty part produced by the leading comma does not make Contains fail.
			Assert.True(flags.Contains(",KAL".Split(CDataFlagColl.Separators)));
			Assert.False(flags.Contains("REC,99".Split(CDataFlagColl.Separators)));
			Assert.True(flags.ContainsAnyErrorFlag(new[] { "REC", "KAL" }));
			// Neither empty nor unknown abbreviations count as error flags.
			Assert.False(flags.ContainsAnyErrorFlag(new[] { "REC", "POZ", "", "X" }));
		}

		[Fact]
		public void IntervalsAndTimeStampArrays()
		{
			DateTime jan31 = new DateTime(2024, 1, 31);
			// Months are added from the start date and clamped to the month's end: Jan 31 plus two
			// months is Mar 31.
			Assert.Equal(new DateTime(2024, 3, 31), new CInterval("1M").AddToDate(jan31, 2));
			Assert.Equal(jan31.AddMinutes(30), new CInterval("30min").AddToDate(jan31));
			Assert.Equal(jan31.AddYears(1), new CInterval("1y").AddToDate(jan31));
			// Empty text, a zero or negative count, a word unit and a missing count are all
			// rejected.
			foreach (string text in new[] { "", "0h", "1 hodina", "h", "-1d" })
				Assert.Throws<FormatException>(() => new CInterval(text));

			// frmAddTimestamps: a count of 3 ends at begin + 2 intervals, the bound one interval later.
			CInterval hour = new CInterval("1h");
			// For three stamps the last one is begin + 2 h, and the exclusive end bound is one
			// interval after it, T0+3h.
			DateTime end = hour.AddToDate(T0, 3 - 1);
			Assert.Equal(new[] { T0, T0.AddHours(1), T0.AddHours(2) }, CInterval.GetTimeStampArray(T0, hour.AddToDate(end), hour));
			// Equal bounds give no stamps, since the end is exclusive.
			Assert.Empty(CInterval.GetTimeStampArray(T0, T0, hour));
			// Each month step is taken from Jan 31, so the 2024 leap-year stamp clamps to Feb 29
			// and the next stamp goes back to Mar 31 instead of staying on the 29th.
			Assert.Equal(new[] { jan31, new DateTime(2024, 2, 29), new DateTime(2024, 3, 31) }, CInterval.GetTimeStampArray(jan31, new DateTime(2024, 4, 1), new CInterval("1M")));
		}
	}
}
