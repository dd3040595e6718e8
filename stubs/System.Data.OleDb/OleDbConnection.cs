// Stand-in for System.Data.OleDb.OleDbConnection with the Jet provider, which is not served here
// (Mono does not implement OleDb and Linux has no Jet). Compiled into the program under the
// framework's name, so it is used instead of Mono's (CS0436). It hands the work on to SQLite
// (Mono.Data.Sqlite): the file named by "Data Source" is opened as an SQLite database.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {

	public sealed class OleDbConnection : IDisposable {
		readonly SqliteConnection m_Connection;

		public OleDbConnection(string connectionString) {
			DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
			jet.ConnectionString = connectionString;
			object dataSource;
			jet.TryGetValue("Data Source", out dataSource);

			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			// The program joins paths with "\"; SQLite (native code) does not see MONO_IOMAP.
			sqlite.DataSource = Convert.ToString(dataSource).Replace('\\', '/');
			// Like Jet, opening never creates a database file.
			sqlite.FailIfMissing = true;
			m_Connection = new SqliteConnection(sqlite.ConnectionString);
		}

		internal SqliteConnection SqliteConnection { get { return m_Connection; } }

		public void Open() {
			m_Connection.Open();
		}

		public void Close() {
			m_Connection.Close();
		}

		public void Dispose() {
			m_Connection.Dispose();
		}

		/// <summary>
		/// Tables (restrictions catalog, schema, TABLE_NAME, TABLE_TYPE) or Columns (catalog, schema,
		/// TABLE_NAME, COLUMN_NAME); a null restriction matches everything, catalog and schema are
		/// ignored (Jet has none).
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions) {
			string sql;
			string[] names;
			if (schema == OleDbSchemaGuid.Tables) {
				names = new string[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" };
				sql = "SELECT NULL, NULL, name, CASE type WHEN 'table' THEN 'TABLE' ELSE 'VIEW' END AS kind FROM sqlite_master"
					+ " WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!'"
					+ " AND (@r2 IS NULL OR name = @r2 COLLATE NOCASE) AND (@r3 IS NULL OR kind = @r3)";
			}
			else if (schema == OleDbSchemaGuid.Columns) {
				names = new string[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME" };
				sql = "SELECT NULL, NULL, m.name, c.name FROM sqlite_master m, pragma_table_info(m.name) c WHERE m.type = 'table'"
					+ " AND (@r2 IS NULL OR m.name = @r2 COLLATE NOCASE) AND (@r3 IS NULL OR c.name = @r3 COLLATE NOCASE)";
			}
			else {
				throw new ArgumentException("Nepodporované schéma " + schema + ".", "schema");
			}

			DataTable result = new DataTable();
			foreach (string name in names) {
				result.Columns.Add(name, typeof(string));
			}
			using (SqliteCommand command = m_Connection.CreateCommand()) {
				command.CommandText = sql;
				for (int i = 2; i < 4; i++) {
					object value = restrictions != null && i < restrictions.Length ? restrictions[i] : null;
					command.Parameters.AddWithValue("@r" + i, value ?? DBNull.Value);
				}
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						object[] values = new object[names.Length];
						reader.GetValues(values);
						result.Rows.Add(values);
					}
				}
			}
			return result;
		}
	}
}
