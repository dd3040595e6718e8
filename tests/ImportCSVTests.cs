/*
 * Runs the column import window frmImportCSV on CSV and Excel files, opened as the main form opens
 * it, and checks what reaches a registration of the metadata example. The nested Dialogs class
 * answers the modal windows of a test in the order they appear. OpenImport wires the window's
 * OnDataImport to CRegistration.Values.Import, together with the substitution rules and the
 * row-exists question. Tests assign column roles with numpad keys and mark rows through the grid's
 * context menu before clicking import. They then compare the registration's rows, the log text and
 * the titles of the windows that appeared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace ManualDataImporter.Tests
{
	/// <summary>
	/// The column import window, created and fed as Form1 does it, run on files in its layouts into
	/// registrations of the metadata example.
	/// </summary>
	public class ImportCSVTests : ExampleData
	{
		static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);

		/// <summary>
		/// Answers the modal windows the code opens, in the order they appear (each answer runs once the
		/// window waits for the user), and keeps their titles.
		/// </summary>
		sealed class Dialogs : IDisposable
		{
			readonly Queue<Action<Form>> m_Answers;
			/// <summary>
			/// Forms already answered. Idle fires repeatedly while a window stays open, and this
			/// set keeps that window from taking a second answer.
			/// </summary>
			readonly HashSet<Form> m_Seen = new HashSet<Form>();
			public readonly List<string> Titles = new List<string>();

			public Dialogs(params Action<Form>[] answers)
			{
				m_Answers = new Queue<Action<Form>>(answers);
				// Application.Idle is raised whenever a message loop runs out of messages,
				// including the nested loop of ShowDialog, so the handler sees each modal window
				// once it waits for input.
				Application.Idle += OnIdle;
			}

			void OnIdle(object sender, EventArgs e)
			{
				// Taking the last matching form picks a nested window over the one that opened it.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !m_Seen.Contains(f));
				if (form == null)
					return;
				m_Seen.Add(form);
				Titles.Add(form.Text);
				// A window with no answer left, or whose answer fails, is cancelled.
				Action<Form> answer = m_Answers.Count > 0 ? m_Answers.Dequeue() : Result(DialogResult.Cancel);
				// BeginInvoke defers the answer until the window's own loop processes it, so
				// OnIdle returns first and the answer runs on a fully shown window.
				form.BeginInvoke((Action)(() =>
				{
					try { answer(form); }
					catch (Exception) { form.DialogResult = DialogResult.Cancel; }
				}));
			}

			public void Dispose()
			{
				// Idle is a static event, so without this removal the handler would keep answering
				// windows in later tests.
				Application.Idle -= OnIdle;
			}
		}

		/// <summary>
		/// Searches all nested controls. Single throws when the name matches no control or more
		/// than one.
		/// </summary>
		static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

		static Action<Form> Result(DialogResult result) => f => f.DialogResult = result;

		static Action<Form> Click(string button) => f => Find<Button>(f, button).PerformClick();

		/// <summary>Keeps the text of the import log and closes it.</summary>
		static Action<Form> Log(StringBuilder text) => f => { text.Append(Find<TextBox>(f, "texLog").Text); f.Close(); };

		/// <summary>The window as Form1.GoImportColumns opens it, importing as Form1.FormImportCSV_OnDataImport into the given registration.</summary>
		static frmImportCSV OpenImport(CApplication app, CRegistration registration, string file)
		{
			// Each test feeds its file through LastImportedFile, which the window loads when
			// shown.
			app.ImportRulesCSV.LastImportedFile = file;
			frmImportCSV form = new frmImportCSV(app, app.ImportRulesCSV, app.DataErrorCodeColl, app.ValueTypeColl);
			form.OnDataImport += (sender, dataTable, isRewrite, stringBuilder) =>
			{
				ValueSubstituteRuleColl substitutes = app.ImportRulesCSV.ValueSubstituteRuleColl;
				// The row-exists handler is attached only for this Import call and removed
				// afterwards, so repeated imports do not stack handlers. Substitutes are passed
				// only when enabled, otherwise null.
				registration.Values.OnImportedRowExist += Values_OnImportedRowExist;
				registration.Values.Import(dataTable, isRewrite, stringBuilder, substitutes.Enabled ? substitutes.GetFor(registration) : null,
					app.ValueTypeColl.DefaultValue.Id, substitutes.SetFlagEnabled, substitutes.Flag);
				registration.Values.OnImportedRowExist -= Values_OnImportedRowExist;
			};
			form.Show();
			return form;
		}

		// Form1.Values_OnImportedRowExist
		static void Values_OnImportedRowExist(object sender, ImportedRowExistEventArgs e)
		{
			// Yes maps to CallWarning, No to Ignore and Cancel to Cancel. Any other result leaves
			// e.Action unchanged.
			switch (MessageBox.Show("Při importu došlo k následující chybě:\n\n" + e.Message + "\n\nChcete nadále zobrazovat tyto zprávy, případně ukončit import ?", "Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
			{
				case DialogResult.Yes:
					e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.CallWarning;
					break;
				case DialogResult.No:
					e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.Ignore;
					break;
				case DialogResult.Cancel:
					e.Action = ImportedRowExistEventArgs.ImportedRowExistActionEnum.Cancel;
					break;
			}
		}

		/// <summary>Numpad key on the current column of the grid, as the user assigns a column its role.</summary>
		static void Role(C1FlexGrid grid, int col, Keys key)
		{
			// Col is set first because the key acts on the current column.
			grid.Col = col;
			grid.RaiseKeyDown(new KeyEventArgs(key));
		}

		/// <summary>Marks the rows from the given one to the end through the row menu.</summary>
		static void MarkToEnd(C1FlexGrid grid, int row)
		{
			grid.Row = row;
			// Item 1 of the grid's context menu. The index ties the test to the menu's order.
			grid.ContextMenu.MenuItems[1].PerformClick();
		}

		/// <summary>
		/// Uses the current culture and trims the trailing space left by empty flags, e.g. "01 10 0
		/// 9" for 1 March 10:00, type 0, value 9.
		/// </summary>
		static string Values(CRegistration registration) => string.Join("; ", registration.Values.DataTable.Rows.Cast<DataRow>().OrderBy(r => (DateTime)r["time_stamp"])
			.Select(r => string.Format("{0:dd HH} {1} {2} {3}", r["time_stamp"], r["id_value_type"], r["data"], r["flags"]).TrimEnd()));

		[Fact]
		public void CsvColumnsAreImportedIntoTheRegistration()
		{
			string dir = NewDataDirectory();
			CApplication app = Open(dir);
			CRegistration registration = Reg(app, 1);
			// A single existing row at 10:00 with value 9. The file's 10:00 line then meets the
			// row-exists question, and this row stays unchanged.
			registration.Values.DataTable.Clear();
			registration.Values.AddNew(new[] { T0 }, app.ValueTypeColl.DefaultValue, 9, "");
			ImportRulesCSV rules = app.ImportRulesCSV;
			rules.ValueTranslateRuleColl.ErrorReplaceValue = app.DataErrorCodeColl[-9929];
			rules.ValueTranslateRuleColl.MissingReplaceValue = app.DataErrorCodeColl[-5009];
			// Expected effect, per the final check: -3 stays as the value, with type 9 instead of
			// 0.
			rules.ValueTranslateRuleColl.Add(new ValueTranslateRuleItem { ValueComparationMethod = ValueTranslateRuleItem.ValueComparationMethodEnum.ValueIsLessThan, ComparationValue = 0 });
			ValueSubstituteRule substitute = rules.ValueSubstituteRuleColl.SafeAdd("SO2", "UVF");
			// SO2 measured by UVF is limited to 1..100 with the REC flag: 0,5 is expected as 1
			// with flag R, and 250 as 100.
			substitute.LowerLimit = substitute.LowerLimitSubstitution = 1;
			substitute.UpperLimit = substitute.UpperLimitSubstitution = 100;
			rules.ValueSubstituteRuleColl.Enabled = rules.ValueSubstituteRuleColl.SetFlagEnabled = true;
			rules.ValueSubstituteRuleColl.Flag = app.DataFlagColl["REC"];
			string file = Path.Combine(dir, "hodnoty.csv");
			// UTF8Encoding(true) writes a byte order mark before the header.
			File.WriteAllText(file, "Datum;Hodnota;Poznámka\n01.03.2024 10:00;1,5\n01.03.2024 11:00;\n01.03.2024 12:00;x\n32.03.2024 13:00;7\n"
				+ "01.03.2024 14:00;-3\n1.3.2024 15:00;0,5\n01.03.2024 16:00;250\n01.03.2024 17:00;3\n01.03.2024 18:00;4\n01.03.2024 19:00;5\n", new UTF8Encoding(true));
			StringBuilder log = new StringBuilder();

			// Opening shows the warning (ticked off here) and reloads the last file, whose date column
			// is found; the bad date is asked about, then the row that already exists, then the log shows.
			using (Dialogs dialogs = new Dialogs(f => { Find<CheckBox>(f, "cheDisableShowIt").Checked = true; Find<Button>(f, "butOk").PerformClick(); },
				Result(DialogResult.Yes), Result(DialogResult.Yes), Log(log)))
			using (frmImportCSV form = OpenImport(app, registration, file))
			{
				C1FlexGrid grid = Find<C1FlexGrid>(form, "lisCSV");
				// The Datum header marks column 1 as the date, and the other columns are only
				// numbered. The header line stays in grid row 1, as "Poznámka" there shows.
				Assert.Equal("Datum;1;2;3", string.Join(";", grid.Cols.Cast<Column>().Select(c => c.Caption)));
				Assert.Equal("Poznámka", grid[1, 2]);
				Role(grid, 1, Keys.NumPad1);
				Assert.Equal("Datum;Hodnota;2;3", string.Join(";", grid.Cols.Cast<Column>().Select(c => c.Caption)));
				// Marks from grid row 2, leaving the header line out of the import.
				MarkToEnd(grid, 2);
				Find<Button>(form, "butImport").PerformClick();
				Assert.Equal(new[] { "Upozornění", "Import", "Import", "Protokol importu" }, dialogs.Titles);
			}

			Assert.False(app.IsImportWarningEnable);
			// Traced: 10:00 keeps 9 because the row exists, empty 11:00 takes -5009, "x" at 12:00
			// takes -9929, and 32.03 is left out after its question. The 15:00 line parses despite
			// its one-digit day and month, and 17:00 to 19:00 pass unchanged.
			Assert.Equal("01 10 0 9; 01 11 9 -5009; 01 12 9 -9929; 01 14 9 -3; 01 15 0 1 R; 01 16 0 100; 01 17 0 3; 01 18 0 4; 01 19 0 5", Values(registration));
			Assert.Contains("Importovaný soubor: " + file, log.ToString());
			Assert.Contains("Záznam pro čas '2024-03-01' již existuje a nemůže být přepsán.", log.ToString());
			// Eight rows, 11:00 to 19:00 without the bad date. The one error is the existing 10:00
			// row.
			Assert.Contains("Importováno: 8\r\n Počet chyb: 1", log.ToString());
		}

		[Fact]
		public void SeparateColumnsFromCsvAndExcel()
		{
			string dir = NewDataDirectory();
			CApplication app = Open(dir);
			app.IsImportWarningEnable = false;
			DateTranslateRule date = app.ImportRulesCSV.DateTranslateRule;
			date.DateFormat = DateTranslateRule.DateFormatEnum.Separate;
			date.IsYearCompletion = date.IsMonthCompletion = date.IsDayCompletion = true;
			date.YearReplace = 2024;
			date.MonthReplace = 3;
			date.DayReplace = 2;
			app.ImportRulesCSV.ValueTranslateRuleColl.MissingReplaceValue = app.DataErrorCodeColl[-5009];

			// Hours of one day: short lines are rows too, a line without its hour cell is hour 0, and
			// the completed day keeps the hour in place.
			string file = Path.Combine(dir, "hodiny.csv");
			// Comma is not the separator, so "1,0" is a single cell: value 1 with no hour, which
			// gives hour 0. ";1" has hour 1 and no value, which gives -5009.
			File.WriteAllText(file, "1,0\n3;2\n;1\n4;10\n");
			using (new Dialogs(Log(new StringBuilder())))
			using (frmImportCSV form = OpenImport(app, Reg(app, 1), file))
			{
				C1FlexGrid grid = Find<C1FlexGrid>(form, "lisCSV");
				// Column 1 is the hour and column 0 the value. The day comes from the completion:
				// 2 March 2024.
				Role(grid, 1, Keys.NumPad6);
				Role(grid, 0, Keys.NumPad1);
				MarkToEnd(grid, 1);
				Find<Button>(form, "butImport").PerformClick();
			}
			// Sorted by hour: 00 from "1,0", 01 from ";1", 02 from "3;2" and 10 from "4;10".
			Assert.Equal("02 00 0 1; 02 01 9 -5009; 02 02 0 3; 02 10 0 4", Values(Reg(app, 1)));

			// An Excel workbook with several sheets: the chosen sheet's numeric cells, in rows marked as
			// neighbours with the same day and from the third row on; the 31 April is asked about and
			// left out.
			file = Path.Combine(dir, "hodnoty.xlsx");
			var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
			book.CreateSheet("Popis").CreateRow(0).CreateCell(0).SetCellValue("Hodinová data");
			var sheet = book.CreateSheet("Data");
			// Each row is year, month, day, hour and value. The third row's 31 April does not
			// exist.
			double[][] rows = { new double[] { 2024, 4, 30, 22, 8 }, new double[] { 2024, 4, 30, 23, 7.5 }, new double[] { 2024, 4, 31, 0, 6 }, new double[] { 2024, 5, 1, 0, 5 } };
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < 5; c++)
					(sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
			using (FileStream stream = File.Create(file))
				book.Write(stream);
			// Answers, in order: the sheet list, No to the question on 31 April, then the log.
			using (Dialogs dialogs = new Dialogs(f => { Find<ListBox>(f, "lisSheets").SelectedItem = "Data"; Find<Button>(f, "butOk").PerformClick(); },
				Result(DialogResult.No), Log(new StringBuilder())))
			using (frmImportCSV form = OpenImport(app, Reg(app, 2), file))
			{
				C1FlexGrid grid = Find<C1FlexGrid>(form, "lisCSV");
				// Columns 0 to 4 get NumPad3, 4, 5, 6 and 1, which set the captions asserted next.
				foreach (var role in new[] { Keys.NumPad3, Keys.NumPad4, Keys.NumPad5, Keys.NumPad6, Keys.NumPad1 }.Select((key, col) => (key, col)))
					Role(grid, role.col, role.key);
				Assert.Equal("Rok;Měsíc;Den;Hodina;Hodnota", string.Join(";", grid.Cols.Cast<Column>().Select(c => c.Caption)));
				grid.Select(1, 2, 1, 2, false);
				// Item 2 of the context menu, applied with the cell at row 1 column 2 selected.
				grid.ContextMenu.MenuItems[2].PerformClick();
				MarkToEnd(grid, 3);
				Find<Button>(form, "butImport").PerformClick();
				Assert.Equal(new[] { "Výběr listu", "Import", "Protokol importu" }, dialogs.Titles);
			}
			// Only the valid dates reach registration 2: 30 April at 22:00 and 23:00, and 1 May at
			// 0:00.
			Assert.Equal("30 22 0 8; 30 23 0 7.5; 01 00 0 5", Values(Reg(app, 2)));
		}

		[Fact]
		public void TranslationSettingsWriteTheRules()
		{
			CApplication app = Open(NewDataDirectory());
			app.IsImportWarningEnable = false;
			string components = null, methods = null;
			bool flagListEnabled = false;
			// Runs inside the settings window. Its click on butAddValueRule blocks in the next
			// modal window, which Dialogs answers with valueRule.
			Action<Form> settings = f =>
			{
				Find<RadioButton>(f, "redDateSeparate").Checked = true;
				Find<CheckBox>(f, "cheDateReplaceYear").Checked = true;
				// Two digits, expected back as 1987.
				Find<TextBox>(f, "texDateReplaceYear").Text = "87";
				Find<CheckBox>(f, "cheDateReplaceDay").Checked = true;
				Find<ComboBox>(f, "comDateReplaceDay").SelectedItem = "5";
				Find<CheckBox>(f, "cheDateReplaceHour").Checked = true;
				Find<ComboBox>(f, "comDateReplaceHour").SelectedItem = "6";
				TabControl tabs = Find<TabControl>(f, "tabControl1");
				tabs.SelectedIndex = 1;
				Find<RadioButton>(f, "radThrowError").Checked = true;
				Find<RadioButton>(f, "radMissingValueIgnored").Checked = true;
				// Index 1 of the replacement list is expected as -9929 in MissingReplaceValue,
				// while ErrorReplaceValue is expected as -5009.
				Find<ComboBox>(f, "comMissingReplaceValue").SelectedIndex = 1;
				Find<Button>(f, "butAddValueRule").PerformClick();
				tabs.SelectedIndex = 3;
				Find<CheckBox>(f, "cheEnabledSubstitution").Checked = true;
				Find<CheckBox>(f, "cheFlagEnabled").Checked = true;
				ComboBox flags = Find<ComboBox>(f, "lisFlagList");
				// Read right after cheFlagEnabled is ticked, so the later assertion shows that the
				// tick enables the flag list.
				flagListEnabled = flags.Enabled;
				flags.SelectedItem = app.DataFlagColl["NV"];
				Find<Button>(f, "butAddSubstitutionsByRegistrations").PerformClick();
				C1FlexGrid substitutions = Find<C1FlexGrid>(f, "lisSubstitutionColl");
				components = substitutions.Cols["component"].ComboList;
				methods = substitutions.Cols["method"].ComboList;
				// Raises validation for all child controls before closing, so the edited values
				// are validated first.
				f.ValidateChildren(ValidationConstraints.None);
				Find<Button>(f, "butClose").PerformClick();
			};
			Action<Form> valueRule = f =>
			{
				// Index 4 of the comparison methods is expected to read as ">" in the rule text.
				Find<ComboBox>(f, "comValueComparationMethod").SelectedIndex = 4;
				Find<TextBox>(f, "texComparationValue").Text = "100";
				Find<RadioButton>(f, "radReplaceValue").Checked = true;
				Find<ComboBox>(f, "comReplacingValue").SelectedIndex = 1;
				Find<Button>(f, "butOk").PerformClick();
			};
			using (Dialogs dialogs = new Dialogs(settings, valueRule))
			using (frmImportCSV form = OpenImport(app, Reg(app, 1), ""))
			{
				// Ctrl+Enter with no file loaded opens no column menu.
				Find<C1FlexGrid>(form, "lisCSV").RaiseKeyDown(new KeyEventArgs(Keys.Control | Keys.Return));
				Find<Button>(form, "butTranslate").PerformClick();
				Assert.Equal(new[] { "Nastavení převodů", "Identifikace chybového kódu" }, dialogs.Titles);
			}

			DateTranslateRule date = app.ImportRulesCSV.DateTranslateRule;
			Assert.Equal(DateTranslateRule.DateFormatEnum.Separate, date.DateFormat);
			Assert.Equal((true, false, true, true, 1987, 5, 6), (date.IsYearCompletion, date.IsMonthCompletion, date.IsDayCompletion, date.IsHourCompletion, date.YearReplace, date.DayReplace, date.HourReplace));
			ValueTranslateRuleColl values = app.ImportRulesCSV.ValueTranslateRuleColl;
			Assert.Equal(ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError, values.ErrorConvertBehavior);
			Assert.Equal(ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue, values.MissingValueBehavior);
			Assert.Equal((-5009, -9929), (values.ErrorReplaceValue.Id, values.MissingReplaceValue.Id));
			Assert.Equal("HODNOTA > 100 --> Málo platných hodnot", values.Single().ToString());
			ValueSubstituteRuleColl substitutes = app.ImportRulesCSV.ValueSubstituteRuleColl;
			Assert.True(substitutes.Enabled && substitutes.SetFlagEnabled && flagListEnabled);
			Assert.Equal("NV", substitutes.Flag.Abbrev);
			// Three substitutions, added by butAddSubstitutionsByRegistrations from the metadata
			// example.
			Assert.Equal(3, substitutes.Count);
			// The column import passes no column names; the component and method lists are offered still.
			Assert.Equal(new[] { "", "", "BZN", "H2O", "SO2" }, components.Split('|').OrderBy(c => c));
			Assert.Contains("|UVF", methods);
		}

		[Fact]
		public void ImportChecksTheRolesAndStopsOnCancel()
		{
			string dir = NewDataDirectory();
			CApplication app = Open(dir);
			string file = Path.Combine(dir, "hodnoty.csv");
			File.WriteAllText(file, "2024;3;1;5\n2024;13;1;6\n2024;3;2;7\n");
			int imports = 0;
			var buttons = new List<int>();
			// Records how many buttons a window holds directly, which tells a one-button refusal
			// apart from the Yes/No/Cancel question.
			Action<Form> answer(DialogResult result) => f => { buttons.Add(f.Controls.OfType<Button>().Count()); f.DialogResult = result; };
			// The warning shows until its box is ticked: OK alone keeps it, closing leaves it as it is.
			using (Dialogs dialogs = new Dialogs(Click("butOk"), f => f.Close(), answer(DialogResult.OK), answer(DialogResult.OK), answer(DialogResult.Cancel)))
			{
				frmWarningBeforeImport.ShowIfNeed(app);
				frmWarningBeforeImport.ShowIfNeed(app);
				Assert.True(app.IsImportWarningEnable);
				app.IsImportWarningEnable = false;
				using (frmImportCSV form = OpenImport(app, Reg(app, 1), file))
				{
					form.OnDataImport += (sender, table, isRewrite, log) => imports++;
					C1FlexGrid grid = Find<C1FlexGrid>(form, "lisCSV");
					// Marks from row 1, because the file has no header line.
					MarkToEnd(grid, 1);
					// The first click comes before any column has a role and is refused, with one
					// button.
					Button import = Find<Button>(form, "butImport");
					import.PerformClick();
					// With the separate date format and only the value column set, the second
					// click is refused again.
					app.ImportRulesCSV.DateTranslateRule.DateFormat = DateTranslateRule.DateFormatEnum.Separate;
					Role(grid, 3, Keys.NumPad1);
					import.PerformClick();
					// Year, month and day go on columns 0 to 2. The second line's month 13 then
					// raises the three-button question, which is answered Cancel.
					foreach (var role in new[] { Keys.NumPad3, Keys.NumPad4, Keys.NumPad5 }.Select((key, col) => (key, col)))
						Role(grid, role.col, role.key);
					import.PerformClick();
				}
				Assert.Equal(new[] { "Upozornění", "Upozornění", "Import", "Import", "Import" }, dialogs.Titles);
			}
			// Two refusals (OK), then the question on the bad month (Yes, No, Cancel): Cancel ends
			// the import before anything is handed on.
			Assert.Equal(new[] { 1, 1, 3 }, buttons);
			Assert.Equal(0, imports);
			Assert.False(Reg(app, 1).Values.GetIsAnyRows());
		}
	}
}
