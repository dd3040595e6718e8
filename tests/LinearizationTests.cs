using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace ManualDataImporter.Tests
{
	public class LinearizationTests : ExampleData
	{
		readonly string m_Dir;

		public LinearizationTests()
		{
			m_Dir = NewDataDirectory();
		}

		CApplication Open() => Open(m_Dir);

		static DateTime D(int day, int hour = 0, int minute = 0) => new DateTime(2021, 6, day, hour, minute, 0);

		static void Add(CApplication app, int id, CValueType type, params (DateTime Stamp, double Data)[] values)
		{
			CValues target = Reg(app, id).Values;
			target.DataTable.Clear();
			foreach (var v in values)
				target.AddNew(new[] { v.Stamp }, type, v.Data, "");
		}

		// Stored: irregular primary values (registration 3) with one error row, secondary values
		// (registration 2), and old values of the target (registration 4).
		CApplication OpenWithStoredValues()
		{
			CApplication app = Open();
			Add(app, 3, app.ValueTypeColl.DefaultValue, (D(5, 12), 1), (D(6), 3), (D(12), 5), (D(18), 2));
			Reg(app, 3).Values.AddNew(new[] { D(9) }, app.ValueTypeColl.ErrorValueType, -5009, "");
			Add(app, 2, app.ValueTypeColl.DefaultValue, (D(6), 100), (D(8), 10), (D(20), 7));
			Add(app, 4, app.ValueTypeColl.DefaultValue, (new DateTime(2020, 1, 1), 99), (D(8, 10, 30), 99));
			app.SaveAllData();
			return Open();
		}

		static (DateTime, double, int, string)[] Series(IEnumerable<KeyValuePair<DateTime, LinearizeItem>> items) =>
			items.Select(i => (i.Key, Math.Round(i.Value.Value, 4), i.Value.ValueType.Id, i.Value.Flag)).ToArray();

		static (DateTime, double, int, string)[] Series(DataTable table) =>
			table.Rows.Cast<DataRow>().Select(r => ((DateTime)r["time_stamp"], Math.Round((double)r["data"], 4), (int)r["id_value_type"], r["flags"] as string)).ToArray();

		[Fact]
		public void WindowAveragesOnTheStartGrid()
		{
			CApplication app = OpenWithStoredValues();
			// Interval 3 days, window one day before and after, at least 2 filled days. Each value
			// fills its own window of days (the primary first, a secondary value only empty days,
			// rows of other value types none): 4-6 → 1, 7 → 3, 8-9 → 10 (secondary), 11-13 → 5,
			// 17-19 → 2. The days span 4..19 (first stamp − 1, last stamp + 1); the grid from 2.6.
			// starts at the first day on or after the 4th and keeps the start's time.
			var result = Linearizator.GetLinearizeData(Reg(app, 3), Reg(app, 2), app.ValueTypeColl.DefaultValue, app.ValueTypeColl.ErrorValueType,
				D(2, 10, 30), 3, 1, 1, 2, -9929, "REC");
			Assert.Equal(new[]
			{
				(D(5, 10, 30), 1.0, 0, "REC"),
				(D(8, 10, 30), 7.6667, 0, "REC"),
				(D(11, 10, 30), 5.0, 0, "REC"),
				(D(14, 10, 30), -9929.0, 9, "REC"),
				(D(17, 10, 30), 2.0, 0, "REC"),
			}, Series(result.OrderBy(i => i.Key)));
		}

		[Fact]
		public void LinearizeReplacesTheTargetValues()
		{
			CApplication app = OpenWithStoredValues();
			// Registration 1 has no values, so the bounds and values come from the secondary one.
			Linearizator.Linearize(Reg(app, 1), Reg(app, 3), Reg(app, 4), app.ValueTypeColl.DefaultValue, app.ValueTypeColl.ErrorValueType,
				D(2), 3, 1, 1, 2, -9929, null);

			// The old rows are gone from the database at once, the new ones wait in the cache.
			Assert.False(Reg(Open(), 4).Values.GetIsAnyRows());
			Assert.True(app.IsUnsavedData);
			app.SaveAllData();

			var expected = new[]
			{
				(D(5), 1.0, 0, (string)null),
				(D(8), -9929.0, 9, null),
				(D(11), 5.0, 0, null),
				(D(14), -9929.0, 9, null),
				(D(17), 2.0, 0, null),
			};
			Assert.Equal(expected, Series(Reg(Open(), 4).Values.DataTable));
			Assert.Equal(5, Reg(Open(), 3).Values.DataTable.Rows.Count);
		}
	}
}
