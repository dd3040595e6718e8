using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IDEA.Library;
using Microsoft.Win32;
using Xunit;

namespace ManualDataImporter.Tests
{
	/// <summary>
	/// The main window's jobs, run through Form1's own handlers on the metadata example. Form1 reads
	/// its settings from the user's registry: they point at the test's data directory (not a first
	/// start, so Load asks nothing) and are put back afterwards. The dialogs Form1 opens modally are
	/// answered from Application.Idle, which their message loop raises.
	/// </summary>
	public class MainWindowTests : ExampleData, IDisposable
	{
		static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);

		readonly Dictionary<string, object> m_Saved;
		readonly string m_Dir;
		readonly List<Form> m_Forms = new List<Form>();

		public MainWindowTests()
		{
			RegistryKey data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
			m_Saved = data.GetValueNames().ToDictionary(name => name, name => data.GetValue(name));
			m_Dir = NewDataDirectory();
			data.SetValue("DataDirectory", m_Dir);
			data.SetValue("Metadata", "example");
			data.SetValue("FirstStart", "False");
		}

		void IDisposable.Dispose()
		{
			foreach (Form form in m_Forms)
				form.Dispose();
			RegistryKey data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
			foreach (string name in data.GetValueNames().Where(name => !m_Saved.ContainsKey(name)))
				data.DeleteValue(name);
			foreach (var value in m_Saved)
				data.SetValue(value.Key, value.Value);
			Dispose();
		}

		static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

		static object Call(object target, string name, params object[] args) => target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

		// Registration 1 (hourly, with flags) gets the given values from T0 on, saved.
		void Store(params double[] values)
		{
			CApplication app = Open(m_Dir);
			Reg(app, 1).Values.DataTable.Clear();
			for (int i = 0; i < values.Length; i++)
				Reg(app, 1).Values.AddNew(new[] { T0.AddHours(i) }, app.ValueTypeColl.DefaultValue, values[i], i == 0 ? "NV,REC" : "");
			app.SaveAllData();
		}

		// The main window as the program starts it; the registration is then picked in the tree.
		Form1 Start(int registration = 1)
		{
			Form1 form = new Form1();
			m_Forms.Add(form);
			form.Show();
			Application.DoEvents();
			Show(form, registration);
			return form;
		}

		static void Show(Form1 form, int registration)
		{
			TreeView tree = Tree(form);
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(node => node.Nodes.Cast<TreeNode>()).Single(node => ((CRegistration)node.Tag).Id == registration);
		}

		static TreeView Tree(Form1 form) => (TreeView)Field(form, "lisMeasuringProgramColl");

		static C1FlexGrid Grid(Form1 form) => (C1FlexGrid)Field(form, "lisValues");

		static CApplication App(Form1 form) => (CApplication)Field(form, "_Application");

		static DataTable Table(Form1 form) => Reg(App(form), 1).Values.DataTable;

		static object Cell(Form1 form, int row, string column) => Grid(form).GetData(row, column);

		// Runs answer on the first shown window of the given type name (a modal dialog or box).
		static EventHandler WhenShown(string typeName, Action<Form> answer)
		{
			EventHandler idle = null;
			idle = delegate
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == typeName && form.Visible);
				if (shown != null)
				{
					Application.Idle -= idle;
					answer(shown);
				}
			};
			Application.Idle += idle;
			return idle;
		}

		static void Click(Form form, string button) => ((Button)Field(form, button)).PerformClick();

		static void Answer(DialogResult result) => WhenShown("MessageBoxForm", box => box.DialogResult = result);

		// Selects the rows' cells of a column (the cursor on the first) as the user does.
		static void Select(Form1 form, int row1, int row2, string column)
		{
			C1FlexGrid grid = Grid(form);
			grid.Select(row1, grid.Cols[column].Index, row2, grid.Cols[column].Index, true);
		}

		// Types the text into the cursor cell and presses Enter.
		static void Type(Form1 form, string text)
		{
			DataGridView view = (DataGridView)Field(Grid(form), "m_View");
			view.BeginEdit(true);
			view.EditingControl.Text = text;
			Grid(form).FinishEditing(true);
		}

		[Fact]
		public void StartFillsTheTreeAndShowsTheSelectedRegistration()
		{
			Store(1.5, -5009, 2);
			Form1 form = Start();

			TreeView tree = Tree(form);
			Assert.Equal(new[] { "OVZ - Ovzduší", "SRZ - Srážky" }, tree.Nodes.Cast<TreeNode>().Select(node => node.Text));
			Assert.Equal(4, tree.Nodes[0].Nodes.Count);
			Assert.True(((MenuItem)Field(form, "mnuSaveAll")).Enabled);
			C1FlexGrid grid = Grid(form);
			Assert.True(grid.Visible);
			Assert.Equal(new[] { "Datum", "Typ hodnoty", "Hodnota", "Exp", "Zm", "Flagy (číslo)", "Flagy" },
				grid.Cols.Cast<Column>().Where(column => column.Visible).Select(column => column.Caption));
			Assert.Equal(4, grid.Rows.Count);
			Assert.Equal(T0, Cell(form, 1, "time_stamp"));
			Assert.Equal("Platná hodnota", grid.GetDataDisplay(1, grid.Cols["id_value_type"].Index));
			Assert.Equal("Chybí hodnota", grid.GetDataDisplay(2, grid.Cols["data"].Index));
			Assert.Equal("1,780", Cell(form, 1, "flags_int"));
			// Filling the display column flags_int is no change of the data.
			Assert.False(App(form).IsUnsavedData);

			// A programme hides the grid; Enter expands it.
			tree.SelectedNode = tree.Nodes[1];
			Assert.False(grid.Visible);
			Call(form, "lisMeasuringProgramColl_KeyDown", tree, new KeyEventArgs(Keys.Return));
			Assert.True(tree.Nodes[1].IsExpanded);
		}

		[Fact]
		public void EditedValuesFollowTheErrorCodeRules()
		{
			Store(1, 2, 3, 4);
			Form1 form = Start();
			int error = App(form).ValueTypeColl.ErrorValueType.Id;
			int valid = App(form).ValueTypeColl.DefaultValue.Id;

			Select(form, 1, 1, "data");
			Type(form, "");
			Assert.Equal(-5009.0, Cell(form, 1, "data"));
			Assert.Equal(error, Cell(form, 1, "id_value_type"));
			Select(form, 2, 2, "data");
			Type(form, "-9929");
			Assert.Equal(error, Cell(form, 2, "id_value_type"));
			Select(form, 3, 3, "data");
			Type(form, "7,5".Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
			Assert.Equal(7.5, Cell(form, 3, "data"));
			Assert.Equal(valid, Cell(form, 3, "id_value_type"));

			// A range gets the typed value in every row and stays selected for the next edit.
			Select(form, 3, 4, "data");
			Type(form, "5");
			Assert.Equal(new object[] { 5.0, 5.0 }, new[] { Cell(form, 3, "data"), Cell(form, 4, "data") });
			Assert.Equal(4, Grid(form).Selection.r2);
			Type(form, "");
			Assert.Equal(new object[] { -5009.0, error }, new[] { Cell(form, 4, "data"), Cell(form, 4, "id_value_type") });
			Assert.True(App(form).IsUnsavedData);
		}

		[Fact]
		public void EmptiedRangeOverTypeAndValueGetsTheErrorCode()
		{
			Store(1, 2);
			Form1 form = Start();
			C1FlexGrid grid = Grid(form);
			int error = App(form).ValueTypeColl.ErrorValueType.Id;

			// The cursor on the value of row 1, the range's other corner in the value type of row 2.
			grid.Select(1, grid.Cols["data"].Index, 2, grid.Cols["id_value_type"].Index, true);
			Type(form, "");
			Assert.Equal(new object[] { -5009.0, error, -5009.0, error },
				new[] { Cell(form, 1, "data"), Cell(form, 1, "id_value_type"), Cell(form, 2, "data"), Cell(form, 2, "id_value_type") });
		}

		[Fact]
		public void FlagsButtonWritesTheTickedFlags()
		{
			Store(1, 2, 3);
			Form1 form = Start();
			C1FlexGrid grid = Grid(form);
			int flags = grid.Cols["flags"].Index;

			// Row 1 has NV,REC: NV is unticked, POZ ticked (the list is in number order); rows 2-3 get
			// KAL, an error flag.
			foreach (var (row1, row2, ticked) in new[] { (1, 1, new[] { "REC", "POZ" }), (2, 3, new[] { "KAL" }) })
			{
				WhenShown("frmFlagsEdit", dialog =>
				{
					foreach (Row row in ((C1FlexGrid)Field(dialog, "lisItemColl")).Rows.Cast<Row>().Where(row => row.UserData != null))
						row["check"] = ticked.Contains(((CDataFlag)row.UserData).Abbrev);
					Click(dialog, "butOk");
				});
				Select(form, row1, row2, "flags");
				Call(form, "lisValues_CellButtonClick", grid, new RowColEventArgs(row1, flags));
			}

			Assert.Equal(new object[] { "POZ,REC", "3,780", true, 0 }, new[] { "flags", "flags_int", "changed", "id_value_type" }.Select(column => Cell(form, 1, column)));
			Assert.Equal(new object[] { "KAL", "2", true, 9 }, new[] { "flags", "flags_int", "changed", "id_value_type" }.Select(column => Cell(form, 3, column)));
			Assert.Equal("KAL", Cell(form, 2, "flags"));
		}

		[Fact]
		public void NumpadPlusAddsTheTimestampsOfTheDialog()
		{
			Store(1);
			Form1 form = Start();
			// The last inputs of the dialog are kept: the value 2.5 and three values after the last stamp.
			CAddTimeStampMemento memento = new CAddTimeStampMemento();
			memento.SetState(BeginTimeSettingsEnum.ByLastTimestampEnum, EndTimeSettingsEnum.ByValueCountEnum, 2.5, App(form).ValueTypeColl.DefaultValue, T0, T0, 3);
			typeof(Form1).GetField("_AddTimeStampMemento", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, memento);

			WhenShown("frmAddTimestamps", dialog => Click(dialog, "butOk"));
			Call(form, "lisMeasuringProgramColl_KeyDown", Tree(form), new KeyEventArgs(Keys.Add));
			Application.DoEvents();

			Assert.Equal(5, Grid(form).Rows.Count);
			Assert.Equal(new object[] { T0.AddHours(3), 2.5 }, new[] { Cell(form, 4, "time_stamp"), Cell(form, 4, "data") });
			Assert.Equal(3, Table(form).Rows.Cast<DataRow>().Count(row => row.RowState == DataRowState.Added));
			Assert.NotSame(memento, Field(form, "_AddTimeStampMemento"));
		}

		// The stamps frmAddTimestamps gives after closing, for a memento's modes.
		static DateTime[] Stamps(CApplication app, int registration, DateTime? last, BeginTimeSettingsEnum begin, EndTimeSettingsEnum end, DateTime datBegin, DateTime datEnd, int count)
		{
			CAddTimeStampMemento memento = new CAddTimeStampMemento();
			memento.SetState(begin, end, 0, app.ValueTypeColl.DefaultValue, datBegin, datEnd, count);
			using (frmAddTimestamps dialog = new frmAddTimestamps(app, Reg(app, registration), last))
			{
				dialog.SetMemento(memento);
				dialog.Show();
				// Only the chosen mode's input can be changed.
				foreach (var (radio, input) in new[] { ("radBeginBySetting", "datBegin"), ("radEndBySetting", "datEnd"), ("radEndByValueCount", "texValueCount") })
					Assert.Equal(((RadioButton)Field(dialog, radio)).Checked, ((Control)Field(dialog, input)).Enabled);
				dialog.Close();
				return dialog.GetTimeStampArray();
			}
		}

		[Fact]
		public void TimestampsForEachBeginAndEndMode()
		{
			CApplication app = Open(m_Dir);
			DateTime day = new DateTime(2024, 3, 2);
			var (first, lastDay, today) = (CApplication.FirstDayOfLastMonth, CApplication.LastDayOfLastMonth, DateTime.Today);

			Assert.Equal(new[] { T0.AddHours(1), T0.AddHours(2), T0.AddHours(3) },
				Stamps(app, 1, T0, BeginTimeSettingsEnum.ByLastTimestampEnum, EndTimeSettingsEnum.ByValueCountEnum, day, day, 3));
			// Without a last stamp the begin falls back to the set date; the set end is included.
			Assert.Equal(new[] { day.AddHours(-2), day.AddHours(-1), day, day.AddHours(1) },
				Stamps(app, 1, null, BeginTimeSettingsEnum.ByLastTimestampEnum, EndTimeSettingsEnum.BySettingEnum, day.AddHours(-2), day.AddHours(1), 1));
			DateTime[] month = Stamps(app, 1, null, BeginTimeSettingsEnum.ByLastMonthEnum, EndTimeSettingsEnum.ByLastMonthEnum, day, day, 1);
			Assert.Equal((int)(lastDay - first).TotalHours + 1, month.Length);
			Assert.Equal(new[] { first, lastDay }, new[] { month.First(), month.Last() });
			DateTime[] toToday = Stamps(app, 1, T0, BeginTimeSettingsEnum.BySettingEnum, EndTimeSettingsEnum.ByTodayEnum, today.AddDays(-1), day, 1);
			Assert.Equal(new object[] { 25, today.AddDays(-1), today }, new object[] { toToday.Length, toToday.First(), toToday.Last() });
			// A random series takes one value at the set begin, whatever the memento asks.
			Assert.Equal(new[] { day }, Stamps(app, 3, T0, BeginTimeSettingsEnum.ByLastMonthEnum, EndTimeSettingsEnum.ByTodayEnum, day, day, 5));
		}

		[Fact]
		public void FindSearchesTheProgrammes()
		{
			Form1 form = Start();
			TreeView tree = Tree(form);

			Call(form, "Find", "SRÁ", false);
			Assert.Same(tree.Nodes[1], tree.SelectedNode);
			Call(form, "Find", "z", false);
			Assert.Same(tree.Nodes[0], tree.SelectedNode);
			Call(form, "Find", "z", true);
			Assert.Same(tree.Nodes[1], tree.SelectedNode);
			// No further hit: the search may start again from the top.
			Answer(DialogResult.Yes);
			Call(form, "Find", "z", true);
			Assert.Same(tree.Nodes[0], tree.SelectedNode);
		}

		[Fact]
		public void ColumnImportGoesIntoTheSelectedRegistration()
		{
			Store(1, 2);
			Form1 form = Start(1);
			// The table frmImportCSV hands to Form1's OnDataImport handler: two stored times and a new one.
			DataTable imported = new DataTable();
			imported.Columns.Add("time_stamp", typeof(DateTime));
			imported.Columns.Add("id_value_type", typeof(int));
			imported.Columns.Add("data", typeof(double));
			imported.Columns.Add("flags", typeof(string));
			imported.Rows.Add(T0, 0, 5.0, "");
			imported.Rows.Add(T0.AddHours(1), 0, 5.0, "");
			imported.Rows.Add(T0.AddHours(5), 0, 6.0, "");
			System.Text.StringBuilder log = new System.Text.StringBuilder();

			// The first existing row asks; No keeps the stored values and asks no more.
			Answer(DialogResult.No);
			Call(form, "FormImportCSV_OnDataImport", null, imported, false, log);

			Assert.Equal(new[] { 1.0, 2.0, 6.0 }, Table(form).Rows.Cast<DataRow>().OrderBy(row => (DateTime)row["time_stamp"]).Select(row => (double)row["data"]));
			Assert.Equal(2, log.ToString().Split(new[] { "již existuje" }, StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void RemovedAndEditedRowsAreSavedAndShownAfterRestart()
		{
			Store(1, 2, 3, 4);
			Form1 form = Start();
			C1FlexGrid grid = Grid(form);

			// The bound rows: SetData changes a stored row, Rows.Remove deletes it, AddNew adds one.
			grid.SetData(1, "data", 9.0);
			Select(form, 2, 3, "data");
			// The context menu opens on a right click, which leaves the selection as it is.
			System.Drawing.Rectangle cell = grid.GetCellRect(3, grid.Cols["data"].Index);
			Call(Field(grid, "m_View"), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
			Answer(DialogResult.Yes);
			Call(form, "mnuRemodeSelectedLine_Click", null, EventArgs.Empty);
			Reg(App(form), 1).Values.AddNew(new[] { T0.AddDays(1) }, App(form).ValueTypeColl.DefaultValue, 8, "");
			Application.DoEvents();
			Assert.Equal(new object[] { 9.0, 4.0, 8.0 }, Enumerable.Range(1, 3).Select(row => Cell(form, row, "data")));
			Assert.Equal(new[] { DataRowState.Modified, DataRowState.Deleted, DataRowState.Deleted, DataRowState.Unchanged, DataRowState.Added },
				Table(form).Rows.Cast<DataRow>().Select(row => row.RowState).ToArray());
			// Shown again before saving: no error box, the same rows.
			bool error = false;
			EventHandler box = WhenShown("MessageBoxForm", shown => { error = true; shown.DialogResult = DialogResult.OK; });
			Show(form, 2);
			Show(form, 1);
			Application.Idle -= box;
			Assert.False(error);
			Assert.Equal(4, grid.Rows.Count);

			// Closing with unsaved data asks; Cancel keeps the window open.
			Answer(DialogResult.Cancel);
			form.Close();
			Assert.True(form.Visible);
			Call(form, "mnuSaveAll_Click", null, EventArgs.Empty);
			Assert.False(App(form).IsUnsavedData);
			form.Close();
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(m_Dir, "example.config")));

			Form1 restarted = Start();
			Assert.Equal(new object[] { 9.0, 4.0, 8.0 }, Enumerable.Range(1, 3).Select(row => Cell(restarted, row, "data")));
			Assert.Equal(4, Grid(restarted).Rows.Count);
		}
	}
}
