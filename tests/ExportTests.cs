/*
 * Checks that the export and delete dialogs produce the settings Form1 would pass to CApplication,
 * and that the files and deletions that follow match fixed expectations. The constructor stores
 * six rows: five in registration 1 and one in registration 10. Each test drives a dialog through
 * Run, which feeds queued actions into the dialog's modal message loop from a WinForms timer. The
 * test then reads the resulting setting back from the dialog and calls the matching CApplication
 * method. The ISKO2 output is checked line by line and against its signature; the CSV, DBF and XLS
 * outputs are checked by parsing them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ManualDataImporter.Tests
{
	// The export and delete dialogs are run as Form1 runs them (modal, then the setting goes to
	// CApplication); the test acts on their controls from the dialog's own message loop.
	public class ExportTests : ExampleData
	{
		/// <summary>
		/// Every stored stamp is a whole number of hours after T0, so each expected time below is
		/// written as T0.AddHours(n).
		/// </summary>
		static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);
		readonly string m_Dir;
		readonly CApplication m_App;

		// Registration 1: two valid values, a valid -5009, the error code -5009 and an unknown
		// error value -7; registration 10: one value. All saved.
		public ExportTests()
		{
			m_Dir = NewDataDirectory();
			m_App = Open(m_Dir);
			CValueTypeColl types = m_App.ValueTypeColl;
			CValues values = Reg(1).Values;
			values.DataTable.Clear();
			// Two stamps in one AddNew become two rows with the same value, so registration 1 ends
			// up with five rows.
			values.AddNew(new[] { T0, T0.AddHours(1) }, types.DefaultValue, 1.5, "REC");
			values.AddNew(new[] { T0.AddHours(2) }, types.DefaultValue, -5009, "");
			values.AddNew(new[] { T0.AddHours(3) }, types.ErrorValueType, -5009, "NV");
			values.AddNew(new[] { T0.AddHours(4) }, types.ErrorValueType, -7, "NV");
			Reg(10).Values.DataTable.Clear();
			Reg(10).Values.AddNew(new[] { T0 }, types.DefaultValue, 7, "");
			m_App.SaveAllData();
		}

		CRegistration Reg(int id) => Reg(m_App, id);

		/// <summary>
		/// The last visible form in Application.OpenForms is taken to be the window in front, so
		/// actions follow into any nested modal window.
		/// </summary>
		static Form Top => Application.OpenForms.Cast<Form>().Last(f => f.Visible);

		/// <summary>
		/// Find searches the form's child controls too. Single throws when the name is missing or
		/// appears twice, which fails the action and, through Run, the test.
		/// </summary>
		static T Get<T>(string name) where T : Control => (T)Top.Controls.Find(name, true).Single();

		// Shows the dialog modally and runs the actions one by one from its message loop; an action
		// may open another modal window (frmRegistrationSelect, a message box), which the next
		// actions then act on. What is left open after the actions, or after a failing one, is
		// closed, so a fault fails the test instead of hanging it.
		static DialogResult Run(Form dialog, params Action[] actions)
		{
			Queue<Action> queue = new Queue<Action>(actions);
			Exception error = null;
			int idle = 0;
			void CloseAll()
			{
				// Reversed so that the innermost modal window is closed first, letting each
				// ShowDialog return in turn.
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToList())
					form.Close();
			}
			// A WinForms timer ticks on the UI thread, so it keeps firing inside ShowDialog and
			// inside any nested modal loop.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					if (queue.Count == 0)
					{
						// After the queue empties, 40 ticks of 50 ms, about two seconds, pass
						// before everything is closed. A dialog that does not close itself then
						// returns instead of hanging.
						if (++idle == 40)
							CloseAll();
						return;
					}
					Action action = queue.Dequeue();
					// Posted rather than run directly, so the Tick handler returns first. An
					// action that opens a modal window then blocks only its own posted call, while
					// the timer keeps ticking.
					Top.BeginInvoke((MethodInvoker)(() =>
					{
						try { action(); }
						catch (Exception ex) { error = ex; queue.Clear(); CloseAll(); }
					}));
				};
				timer.Start();
				DialogResult result = dialog.ShowDialog();
				if (error != null)
					throw error;
				// Actions still queued mean the dialog closed early, which fails the test.
				Assert.Empty(queue);
				return result;
			}
		}

		static Action Press(string button) => () => Get<Button>(button).PerformClick();

		static Action Set<T>(string name, Action<T> set) where T : Control => () => set(Get<T>(name));

		// "Vybrat…" opens frmRegistrationSelect; the nodes with the given texts are ticked there, then
		// it is closed.
		static Action[] ChooseRegistrations(params string[] nodeTexts) => new Action[]
		{
			Set<RadioButton>("radChosenRegistration", r => r.Checked = true),
			Press("butRegistrationSelect"),
			Set<TreeView>("lisItemColl", tree =>
			{
				// Walks two levels only: each top-level node, then its children. The list is built
				// before any node is ticked.
				foreach (TreeNode node in tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>().Prepend(n)).Where(n => nodeTexts.Contains(n.Text)).ToList())
					node.Checked = true;
			}),
			Press("butClose"),
		};

		[Fact]
		public void ISKO2ExportFromDialog()
		{
			frmExportToISKO2 dialog = new frmExportToISKO2(m_App);
			Form message = null;
			// OK is refused without a file name: a message box, the dialog stays open.
			DialogResult result = Run(dialog, new Action[]
			{
				Set<RadioButton>("radAllData", r => r.Checked = true),
				Press("butOk"),
				() => { message = Top; message.Close(); },
			}.Concat(ChooseRegistrations("OVZ - Ovzduší")).Concat(new Action[]
			{
				Set<TextBox>("texFileName", t => t.Text = Path.Combine(m_Dir, "data")),
				Press("butOk"),
			}).ToArray());

			// The first OK must have shown a separate window (the message box), not closed the
			// dialog itself.
			Assert.NotSame(dialog, message);
			Assert.Equal(DialogResult.OK, result);
			CExportISKO2Setting setting = dialog.ExportISKO2Setting;
			// Ticking the programme node selects all four of its registrations.
			Assert.Equal("1,2,3,4", setting.RegistrationColl.GetInClause());
			// The typed name has no extension; ".isko2" is added.
			Assert.Equal(Path.Combine(m_Dir, "data.isko2"), setting.FileName);
			m_App.ExportToISKO2(setting);

			string[] lines = File.ReadAllLines(setting.FileName);
			// Error-type rows carry code 9, and the error code -5009 is written as 5009. The valid
			// -5009 and the unknown error value -7 keep their sign. The last line is the
			// signature.
			Assert.Equal(new[]
			{
				";ISKO2 NATIVE DATA FORMAT",
				";PREFIX: PRIKLAD",
				"1;2024-03-01 10:00:00;0;1.500000;\"REC\"",
				"1;2024-03-01 11:00:00;0;1.500000;\"REC\"",
				"1;2024-03-01 12:00:00;0;-5009.000000;\"\"",
				"1;2024-03-01 13:00:00;9;5009.000000;\"NV\"",
				"1;2024-03-01 14:00:00;9;-7.000000;\"NV\"",
			}, lines.Take(lines.Length - 1));
			// The signature is SHA1 over the UTF-16 bytes of each data line without line endings,
			// followed by the salt, encoded in Base64 and prefixed with SignaturePrefix.
			using (SHA1 sha1 = SHA1.Create())
			{
				foreach (string line in lines.Take(lines.Length - 1))
				{
					byte[] bytes = Encoding.Unicode.GetBytes(line);
					sha1.TransformBlock(bytes, 0, bytes.Length, bytes, 0);
				}
				byte[] salt = Encoding.Unicode.GetBytes(CApplication.SHA1Salt);
				sha1.TransformFinalBlock(salt, 0, salt.Length);
				Assert.Equal(CApplication.SignaturePrefix + Convert.ToBase64String(sha1.Hash), lines.Last());
			}

			// The export flag is set on what was exported: only registration 10 is still changed.
			Assert.Equal(new[] { 10 }, CValues.GetData(new CExportISKO2Setting()).Rows.Cast<DataRow>().Select(r => (int)r["id_registration"]));

			// A file error reaches the caller, and the progress window is closed.
			setting.FileName = Path.Combine(m_Dir, "missing", "data.isko2");
			// The "missing" subdirectory does not exist, so opening the file fails.
			Assert.Throws<DirectoryNotFoundException>(() => m_App.ExportToISKO2(setting));
		}

		[Fact]
		public void UniversalExportFromDialogToCsvDbfXls()
		{
			// The expected column order, shared by the CSV header, the DBF field names and the XLS
			// first row.
			string[] columns = { "id_registration", "id_value_type", "time_stamp", "data", "exported", "changed", "flags", "program", "station" };
			foreach (string type in new[] { "CSV", "DBF", "XLS" })
			{
				frmExportToAll dialog = new frmExportToAll(m_App, m_Dir);
				Assert.Equal(DialogResult.OK, Run(dialog, ChooseRegistrations("SO2 UV 1h", "Srážky 1M").Concat(new Action[]
				{
					Set<RadioButton>("rad" + type, r => r.Checked = true),
					Set<CheckBox>("cheDatBegin", c => c.Checked = true),
					Set<DateTimePicker>("dtpDatBegin", d => d.Value = T0.Date),
					Set<CheckBox>("cheDatEnd", c => c.Checked = true),
					Set<DateTimePicker>("dtpDatEnd", d => d.Value = T0.Date),
					Set<TextBox>("texFileName", t => t.Text = "vse.txt"),
					Press("butOk"),
				}).ToArray()));
				CExportAllSetting setting = dialog.ExportAllSetting;
				Assert.Equal(m_Dir, dialog.ExportDirectory);
				// The typed "vse.txt" keeps its base name, but its extension is replaced by the
				// chosen type.
				string file = Path.Combine(m_Dir, "vse." + type.ToLower());
				Assert.Equal(file, setting.FileName);
				m_App.ExportToAll(setting);

				Encoding cp1250 = Encoding.GetEncoding(1250);
				if (type == "CSV")
				{
					string[] lines = File.ReadAllLines(file, cp1250);
					Assert.Equal(string.Join(";", columns) + ";", lines[0]);
					// One header line plus six data rows. lines[4] is the fourth data row, the
					// error -5009 at T0+3h; lines[6] is registration 10's row, with empty flags
					// and program.
					Assert.Equal(7, lines.Length);
					Assert.StartsWith("\"1\";\"9\";", lines[4]);
					Assert.EndsWith(";\"NV\";\"Ovzduší\";\"A1\";", lines[4]);
					Assert.EndsWith(";\"\";\"\";\"S7\";", lines[6]);
				}
				else if (type == "DBF")
				{
					// dBase III: header and record lengths at 8 and 10, 32-byte field descriptors
					// (name, type, length at 16), records after a deletion-mark byte.
					byte[] dbf = File.ReadAllBytes(file);
					int headerLength = BitConverter.ToUInt16(dbf, 8), recordLength = BitConverter.ToUInt16(dbf, 10);
					// The header is 32 bytes, then n 32-byte descriptors, then one terminator
					// byte. Integer division gives (32+32n+1)/32 = n+1, so subtracting 1 leaves n
					// fields starting at offset 32.
					var fields = Enumerable.Range(1, headerLength / 32 - 1).Select(i => (Name: Encoding.ASCII.GetString(dbf, i * 32, 11).TrimEnd('\0'), Length: (int)dbf[i * 32 + 16])).ToList();
					// dBase field names hold at most 10 characters, so "id_registration" is
					// expected as "ID_REGISTR".
					Assert.Equal(columns.Select(c => c.Length > 10 ? c.Substring(0, 10) : c).Select(c => c.ToUpper()), fields.Select(f => f.Name));
					Assert.Equal(6, BitConverter.ToInt32(dbf, 4));
					string Field(int record, string name)
					{
						// Records are zero-based; each begins with a deletion-mark byte, followed
						// by the preceding fields' lengths. Record 3 is the error row at T0+3h.
						int offset = headerLength + record * recordLength + 1 + fields.TakeWhile(f => f.Name != name).Sum(f => f.Length);
						return cp1250.GetString(dbf, offset, fields.Single(f => f.Name == name).Length).Trim();
					}
					// The date field keeps only the day, in yyyyMMdd form.
					Assert.Equal("20240301", Field(3, "TIME_STAMP"));
					Assert.Equal("5009.000000", Field(3, "DATA"));
					Assert.Equal("Ovzduší", Field(3, "PROGRAM"));
					Assert.Equal("S7", Field(5, "STATION"));
					// The byte after the sixth record is the 0x1A end-of-file marker.
					Assert.Equal(0x1A, dbf[headerLength + 6 * recordLength]);
				}
				else
				{
					using (FileStream stream = File.OpenRead(file))
					{
						ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
						Assert.Equal(columns, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
						// LastRowNum is zero-based: header row 0 plus data rows 1 to 6.
						Assert.Equal(6, sheet.LastRowNum);
						Assert.Equal(5009, sheet.GetRow(4).GetCell(3).NumericCellValue);
						Assert.Equal(T0.AddHours(3), sheet.GetRow(4).GetCell(2).DateCellValue);
						Assert.Equal("Ovzduší", sheet.GetRow(4).GetCell(7).StringCellValue);
						Assert.Equal("S7", sheet.GetRow(6).GetCell(8).StringCellValue);
					}
				}
			}
		}

		[Fact]
		public void DeleteFromDialogByRegistrationAndByExportedDates()
		{
			frmDeleteData dialog = new frmDeleteData(m_App);
			Assert.Equal(DialogResult.OK, Run(dialog, new Action[] { Set<RadioButton>("radByRegistration", r => r.Checked = true) }
				.Concat(ChooseRegistrations("Srážky 1M")).Append(Press("butOk")).ToArray()));
			Assert.True(dialog.DeleteDataSetting.OnlyByRegistration);
			// Only registration 10's single row is deleted.
			Assert.Equal(1, m_App.DeleteData(dialog.DeleteDataSetting));

			// Marks the rows up to T0+3h through SetFlags, so the date-range delete below removes
			// T0+1h, T0+2h and T0+3h. T0 falls before the range, and T0+4h stays.
			CValues.SetFlags(new CExportISKO2Setting { DatEndValid = true, DatEnd = T0.AddHours(3) }, true, false);
			dialog = new frmDeleteData(m_App);
			Assert.Equal(DialogResult.OK, Run(dialog,
				Set<CheckBox>("cheDatBegin", c => c.Checked = true),
				Set<DateTimePicker>("dtpDatBegin", d => d.Value = T0.AddHours(1)),
				Set<CheckBox>("cheDatEnd", c => c.Checked = true),
				Set<DateTimePicker>("dtpDatEnd", d => d.Value = T0.AddHours(4)),
				Press("butOk")));
			Assert.Equal(3, m_App.DeleteData(dialog.DeleteDataSetting));

			// Cleared so that the following reads reflect the database after the deletes.
			m_App.ClearCacheInAllRegistration();
			Assert.Equal(new[] { T0, T0.AddHours(4) }, Reg(1).Values.DataTable.Rows.Cast<DataRow>().Select(r => (DateTime)r["time_stamp"]));
			Assert.False(Reg(10).Values.GetIsAnyRows());
		}
	}
}
