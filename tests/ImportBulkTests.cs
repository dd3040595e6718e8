/*
 * Drives the bulk and precipitation import windows through their controls. Private fields are read
 * by reflection and modal windows are answered from a timer. The tests then check grid cell styles
 * and the analysis and import logs, and compare the values saved to and reopened from the data
 * directory. Each import test writes its input file into a fresh data directory, opens
 * CApplication on it, runs the window, calls SaveAllData and reads Values from a second
 * CApplication opened on the same directory. The last test only round-trips the column identifiers
 * of ImportRulesSrazky through XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ManualDataImporter.Tests
{
	/// <summary>
	/// Hromadný import and Hromadný import srážek, opened as Form1 opens them and run on a file in
	/// their layout: rescan, analysis log, import into the registrations of the metadata example.
	/// </summary>
	public class ImportBulkTests : ExampleData
	{
		static readonly DateTime March1 = new DateTime(2024, 3, 1);

		/// <summary>
		/// Reads a private instance field, such as a designer control, by name. An unknown name
		/// makes GetField return null, so the call fails with a null reference.
		/// </summary>
		static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

		static void Click(Form form, string button) => Field<Button>(form, button).PerformClick();

		static string Style(C1FlexGrid grid, int row, int col) => grid.Rows[row].GetCellStyle(grid.Cols[col])?.Name;

		/// <summary>
		/// Walks all nested controls depth first, each parent before its children.
		/// </summary>
		static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

		// Runs the action and answers each window it opens modally: its texts are kept, its check
		// boxes ticked and its last list item chosen, then the button named (a message box) or its
		// accept button is clicked.
		static List<string> Answering(Action action, string button = "No")
		{
			List<string> seen = new List<string>();
			// A Windows Forms timer ticks on the UI thread and keeps ticking inside the modal loop
			// of ShowDialog, so it reaches a dialog while action is still blocked in it. Each tick
			// answers at most one dialog, the last visible modal one. If no button has the given
			// text, the accept button is clicked.
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					if (dialog == null)
						return;
					seen.Add(dialog.Text + ": " + string.Join("\n", All(dialog).Select(c => c.Text)));
					foreach (CheckBox check in All(dialog).OfType<CheckBox>())
						check.Checked = true;
					foreach (ListBox list in All(dialog).OfType<ListBox>())
						list.SelectedIndex = list.Items.Count - 1;
					(All(dialog).OfType<Button>().FirstOrDefault(b => b.Text == button) ?? (Button)dialog.AcceptButton).PerformClick();
				};
				timer.Start();
				action();
			}
			return seen;
		}

		/// <summary>
		/// One entry per value row of each registration, ordered by time, in invariant form: id,
		/// day.month hour, value type, data and flags, e.g. "1 01.03 10 0 12.5 REC".
		/// </summary>
		static string Values(CApplication app) => string.Join("; ", app.GetRegistrationColl().Cast<CRegistration>().SelectMany(reg => reg.Values.DataTable.Rows.Cast<DataRow>()
			.OrderBy(r => (DateTime)r["time_stamp"]).Select(r => FormattableString.Invariant($"{reg.Id} {r["time_stamp"]:dd.MM HH} {r["id_value_type"]} {r["data"]} {r["flags"]}"))));

		static void InCzech(Action action)
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
			try
			{
				action();
			}
			finally
			{
				// Restored in finally, so a failing assertion does not leave cs-CZ set for later
				// tests on this thread.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void BulkImportOfCsv()
		{
			string dir = NewDataDirectory();
			// The date column is renamed in the configuration, written in mixed case.
			File.WriteAllText(Path.Combine(dir, "example.config"), "<ManualDataExporter><ImportRulesHromadny><ColumnIdentifierColl><dateIdentifier columnName=\"Datum\"/></ColumnIdentifierColl></ImportRulesHromadny></ManualDataExporter>");
			string file = Path.Combine(dir, "hromadny.csv");
			File.WriteAllLines(file, new[]
			{
				"Datum;MP;PM;TYP;SO2;SO2_FLAG;BZN;BZN_FLAG;FLAG_ALL",
				"01.03.2024 10:00;OVZ;1;UVF;12,5;780;;;",
				"01.03.2024 11:00;OVZ;1;UVF;abc;;;;",
				"01.03.2024 12:00;OVZ;1;UVF;13;1;;;",
				"32.03.2024 13:00;OVZ;1;UVF;14;;;;",
				"01.03.2024 14:00;XYZ;1;UVF;15;;;;",
				"01.03.2024 15:00;OVZ;2;UVF;16;780;;;",
				"01.03.2024 16:00;OVZ;3;UVF;17;;;;",
				"02.03.2024;OVZ;1;GC;;;3,2;2;3",
			});
			CApplication app = Open(dir);
			app.ImportRulesHromadny.LastImportedFile = file;
			using (frmImportHromadny form = new frmImportHromadny(app.ImportRulesHromadny, app))
			{
				// Opening shows the warning (its "do not show again" ticked here) and loads the last file.
				Assert.StartsWith("Upozornění", Assert.Single(Answering(form.Show)));
				Assert.False(app.IsImportWarningEnable);

				// Grid row = file line + 1, column = file column + 1.
				C1FlexGrid grid = Field<C1FlexGrid>(form, "lisXLS");
				// Each style is traced to a file cell: row 2 column 5 is SO2 "12,5", row 3 column
				// 5 is "abc", row 5 column 1 is the impossible 32.03, and row 6 column 2 is the
				// unknown program XYZ. Row 7 column 6 is flag 780 on PM 2, and rows 8 and 9 column
				// 5 are the SO2 cells of PM 3 and of the GC line.
				Assert.Equal(new[] { "DATE", "CORRECT_VALUE", "CORRECT_VALUE", "INVALID_VALUE", "Normal", "Normal", "NOT_FLAG_REGISTRATION", "MISSING_REGISTRATION", "MISSING_REGISTRATION" },
					new[] { Style(grid, 2, 1), Style(grid, 2, 5), Style(grid, 2, 6), Style(grid, 3, 5), Style(grid, 5, 1), Style(grid, 6, 2), Style(grid, 7, 6), Style(grid, 8, 5), Style(grid, 9, 5) });
				string analysis = Assert.Single(Answering(() => Click(form, "butShowLog")));
				Assert.Contains("Počet buněk s chybou při převodu obsahu buňky na datum: 1", analysis);
				Assert.Contains("Počet buněk s neexistujícím měřicím programem: 1", analysis);
				Assert.Contains("Počet buněk s chybou převodu na číselnou hodnotou: 1", analysis);
				Assert.Contains("Počet registrací bez povolení nastavovat flagy: 1", analysis);
				Assert.Contains("Počet chybějících registrací: 7", analysis);

				// Four values: PM 1 at 10:00 and 12:00, PM 2 at 15:00 and the BZN value of the GC
				// line. The final check shows them in registrations 1, 1, 2 and 3.
				Assert.Contains("Importováno: 4", Assert.Single(Answering(() => Click(form, "butImport"))));
				// Only the virtual registration 4 takes the benzene value now.
				Field<CheckBox>(form, "cheOnlyVirtual").Checked = true;
				Assert.Contains("Importováno: 1", Assert.Single(Answering(() => Click(form, "butImport"))));
			}
			app.SaveAllData();
			// Expected: flag 780 arrives as REC and flag 1 as NV, and PM 2 keeps its value without
			// the flag. BZN_FLAG 2 with FLAG_ALL 3 gives KAL,POZ for both registration 3 and
			// registration 4.
			Assert.Equal("1 01.03 10 0 12.5 REC; 1 01.03 12 9 13 NV; 2 01.03 15 0 16 ; 3 02.03 00 9 3.2 KAL,POZ; 4 02.03 00 9 3.2 KAL,POZ", Values(Open(dir)));
		}

		[Fact]
		public void PrecipitationImportOfExcel() => InCzech(() =>
		{
			string dir = NewDataDirectory();
			string file = Path.Combine(dir, "srazky.xls");
			IWorkbook book = new HSSFWorkbook();
			// A sheet placed before the data sheet makes the window ask which sheet to read.
			book.CreateSheet("poznámky").CreateRow(0).CreateCell(0).SetCellValue("EXP");
			ISheet sheet = book.CreateSheet("data");
			ICellStyle dateStyle = book.CreateCellStyle();
			// Date cells get a date format, so the workbook marks them as dates rather than plain
			// numbers.
			dateStyle.DataFormat = book.CreateDataFormat().GetFormat("dd.mm.yyyy hh:mm");
			object[][] lines =
			{
				new object[] { "EXP", "MP", "PM", "SI", "FLAG_ALL", "H2O", "H2O_FLAG", "SO2", "SO2_FLAG" },
				new object[] { null, null, null, null, null, "GRAV", "GRAV", "UVF", "UVF" },
				new object[] { March1, "SRZ", "1", "1M", null, 45.5, null, null, null, "poznámka" },
				new object[] { March1.AddMonths(1), "SRZ", "1", "1M" },
				new object[] { March1.AddMonths(2), "SRZ", "1", "1d", null, 30.0 },
				new object[] { March1.AddMonths(2), "SRZ", "1", "2h", null, 31.0 },
				new object[] { "31.02.2024", "SRZ", "1", "1M", null, 20.0 },
				new object[] { March1.AddMonths(3), "ABC", "1", "1M", null, 21.0 },
				new object[] { March1.AddHours(10), "OVZ", "1", "1h", 780.0, null, null, 5.0, 1.0 },
				new object[] { March1.AddMonths(4), "SRZ", "1", "1M", null, 12.0, 780.0 },
			};
			for (int line = 0; line < lines.Length; line++)
			{
				IRow row = sheet.CreateRow(line);
				for (int col = 0; col < lines[line].Length; col++)
				{
					object value = lines[line][col];
					if (value is DateTime)
					{
						row.CreateCell(col).SetCellValue((DateTime)value);
						row.GetCell(col).CellStyle = dateStyle;
					}
					else if (value is double)
						row.CreateCell(col).SetCellValue((double)value);
					else if (value != null)
						row.CreateCell(col).SetCellValue((string)value);
				}
			}
			using (FileStream stream = File.Create(file))
				book.Write(stream);

			CApplication app = Open(dir);
			app.IsImportWarningEnable = false;
			// As set in "Nastavení převodů…": a missing value is ignored.
			ValueTranslateRuleColl rules = app.ImportRulesSrazky.ValueTranslateRuleColl;
			rules.MissingReplaceValue = rules.ErrorReplaceValue = app.DataErrorCodeColl[-5009];
			rules.MissingValueBehavior = ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue;
			app.ImportRulesSrazky.LastImportedFile = file;
			using (frmImportSrazky form = new frmImportSrazky(app.ImportRulesSrazky, app))
			{
				// The sheet is chosen in frmSelectXLSSheet.
				Assert.StartsWith("Výběr listu", Assert.Single(Answering(form.Show)));
				C1FlexGrid grid = Field<C1FlexGrid>(form, "lisXLS");
				// The unheaded note column is cut off.
				Assert.Equal(10, grid.Cols.Count);
				// Grid row is line + 1 and grid column is cell + 1. Row 2 column 6 is the GRAV
				// method row, row 3 is 45.5, row 4 is April's empty H2O, and row 5 is the 1d
				// value. Row 6 column 4 is interval 2h, row 7 column 1 is the text date 31.02, row
				// 8 column 2 is program ABC, row 9 column 9 is SO2 flag 1.0 and row 10 column 7 is
				// flag 780.
				Assert.Equal(new[] { "METHOD", "CORRECT_VALUE", "IGNORED_VALUE", "MISSING_REGISTRATION", "Normal", "Normal", "Normal", "CORRECT_VALUE", "NOT_FLAG_REGISTRATION" },
					new[] { Style(grid, 2, 6), Style(grid, 3, 6), Style(grid, 4, 6), Style(grid, 5, 6), Style(grid, 6, 4), Style(grid, 7, 1), Style(grid, 8, 2), Style(grid, 9, 9), Style(grid, 10, 7) });
				string analysis = Assert.Single(Answering(() => Click(form, "butShowLog")));
				Assert.Contains("Počet buněk s neexistující metodou měření: 0", analysis);
				Assert.Contains("Počet buněk s neexistujícím měřicím programem: 1", analysis);
				Assert.Contains("Počet buněk s neexistující hodnotu, které byly ignorovány: 1", analysis);

				// Ctrl+C copies the shown text of the current cell.
				grid.Select(3, 6, 3, 6, true);
				// ProcessCmdKey is protected, so Ctrl+C is passed through it by reflection. Under
				// cs-CZ the number is shown with a decimal comma.
				typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new Message(), Keys.Control | Keys.C });
				Assert.Equal("45,5", Clipboard.GetText());

				// Rows 3-9 only: the value of row 10 is skipped.
				grid.Select(3, 1, 9, 1, true);
				Field<CheckBox>(form, "cheOnlySelected").Checked = true;
				string log = Assert.Single(Answering(() => Click(form, "butImport")));
				// The two imported values match the final check: 45.5 on 1 March in registration
				// 10 and SO2 5 at 10:00 in registration 1.
				Assert.Contains("Importováno: 2\r\n Přeskočeno: 1", log);

				// Again, all rows: the first existing record asks, "No" logs the next one silently.
				Field<CheckBox>(form, "cheOnlySelected").Checked = false;
				List<string> dialogs = Answering(() => Click(form, "butImport"));
				Assert.Equal(2, dialogs.Count);
				Assert.StartsWith("Import:", dialogs[0]);
				// The only new value is July's 12, saved without its flag 780, as the final check
				// shows.
				Assert.Contains("Importováno: 1\r\n Přeskočeno: 0\r\n Počet chyb: 2", dialogs[1]);
			}
			app.SaveAllData();
			Assert.Equal("1 01.03 10 9 5 NV,REC; 10 01.03 00 0 45.5 ; 10 01.07 00 0 12 ", Values(Open(dir)));
		});

		[Fact]
		public void ColumnIdentifiersRoundTripUpperCase()
		{
			XmlDocument config = new XmlDocument();
			// Identifiers are matched by element name: samplingIntervalIdentifier takes
			// "Interval", and the unknown element is expected to be dropped.
			config.LoadXml("<ManualDataExporter><ImportRulesSrazky><ColumnIdentifierColl><samplingIntervalIdentifier columnName=\"Interval\"/><unknown columnName=\"x\"/></ColumnIdentifierColl></ImportRulesSrazky></ManualDataExporter>");
			CApplication app = Open(NewDataDirectory());
			ImportRulesSrazky rules = new ImportRulesSrazky();
			rules.Load(config.DocumentElement, app.DataErrorCodeColl, app.DataFlagColl);
			rules.ColumnIdentifierColl["flagIdentifier"].ColumnName = "_f";

			XmlDocument saved = new XmlDocument();
			saved.LoadXml("<ManualDataExporter/>");
			rules.Save(saved.DocumentElement);
			ImportRulesSrazky loaded = new ImportRulesSrazky();
			loaded.Load(saved.DocumentElement, app.DataErrorCodeColl, app.DataFlagColl);
			// After save and load, each name is expected in upper case (_f as _F, Interval as
			// INTERVAL), and the six identifiers keep this order.
			Assert.Equal(new[] { "EXP", "_F", "FLAG_ALL", "MP", "PM", "INTERVAL" }, loaded.ColumnIdentifierColl.Select(c => c.ColumnName));
		}
	}
}
