// Stand-in for System.Data.OleDb.OleDbDataAdapter (Jet provider not served here; see
// OleDbConnection.cs): Fill reads the rows of the select command from SQLite (Mono.Data.Sqlite).
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {

	public sealed class OleDbDataAdapter : IDisposable {
		public OleDbCommand SelectCommand { get; set; }

		/// <summary>
		/// Adds the missing columns, typed from the declared column types (Mono.Data.Sqlite maps INT to
		/// Int32, DATETIME to DateTime, DOUBLE to Double, BIT to Boolean, TEXT to String), and the rows,
		/// unchanged. Returns the number of rows read.
		/// </summary>
		public int Fill(DataTable dataTable) {
			using (SqliteCommand command = SelectCommand.CreateSqliteCommand()) {
				using (SqliteDataReader reader = command.ExecuteReader()) {
					DataColumn[] columns = new DataColumn[reader.FieldCount];
					for (int i = 0; i < columns.Length; i++) {
						string name = reader.GetName(i);
						columns[i] = dataTable.Columns[name] ?? dataTable.Columns.Add(name, reader.GetFieldType(i));
					}
					int count = 0;
					dataTable.BeginLoadData();
					while (reader.Read()) {
						object[] values = new object[dataTable.Columns.Count];
						for (int i = 0; i < columns.Length; i++) {
							values[columns[i].Ordinal] = reader.GetValue(i);
						}
						dataTable.LoadDataRow(values, true);
						count++;
					}
					dataTable.EndLoadData();
					return count;
				}
			}
		}

		public void Dispose() {
		}
	}
}
