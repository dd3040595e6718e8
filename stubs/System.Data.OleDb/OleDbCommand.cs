// Stand-in for System.Data.OleDb.OleDbCommand (Jet provider not served here; see
// OleDbConnection.cs). The statement is handed on to SQLite (Mono.Data.Sqlite) with Jet's binding:
// each "?" or "@name" outside quotes takes the parameter at its position in the collection.
using System;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {

	public sealed class OleDbCommand : IDisposable {
		/// <summary>
		/// DateTime values are stored as this fixed-width text: it sorts and compares as the times
		/// do, and Mono.Data.Sqlite reads it back as DateTime from DATETIME columns.
		/// </summary>
		const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fffffff";

		public OleDbCommand() : this(null, null) {
		}

		public OleDbCommand(string commandText) : this(commandText, null) {
		}

		public OleDbCommand(string commandText, OleDbConnection connection) {
			CommandText = commandText;
			Connection = connection;
			Parameters = new OleDbParameterCollection();
		}

		public string CommandText { get; set; }

		public OleDbConnection Connection { get; set; }

		public OleDbParameterCollection Parameters { get; private set; }

		/// <summary>Returns the number of rows affected.</summary>
		public int ExecuteNonQuery() {
			using (SqliteCommand command = CreateSqliteCommand()) {
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>Jet has no 64-bit integers: an Int64 result (e.g. COUNT) comes back as Int32.</summary>
		public object ExecuteScalar() {
			using (SqliteCommand command = CreateSqliteCommand()) {
				object result = command.ExecuteScalar();
				return result is long ? Convert.ToInt32(result) : result;
			}
		}

		public void Dispose() {
		}

		internal SqliteCommand CreateSqliteCommand() {
			if (Connection == null) {
				throw new InvalidOperationException("Příkaz nemá nastavené spojení (Connection).");
			}
			int count;
			SqliteCommand command = Connection.SqliteConnection.CreateCommand();
			command.CommandText = NumberPlaceholders(CommandText, out count);
			if (count > Parameters.Count) {
				command.Dispose();
				throw new InvalidOperationException("Pro jeden nebo více požadovaných parametrů nebyla zadána hodnota.");
			}
			for (int i = 0; i < count; i++) {
				object value = Parameters[i].Value ?? DBNull.Value;
				if (value is DateTime) {
					value = ((DateTime)value).ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
				}
				command.Parameters.AddWithValue("@p" + i, value);
			}
			return command;
		}

		/// <summary>
		/// Replaces each "?" and "@name" outside quotes and brackets by "@p0", "@p1", … in order.
		/// </summary>
		static string NumberPlaceholders(string sql, out int count) {
			StringBuilder result = new StringBuilder();
			char quote = '\0';
			count = 0;
			for (int i = 0; i < sql.Length; i++) {
				char c = sql[i];
				if (quote != '\0') {
					if (c == quote) {
						quote = '\0';
					}
				}
				else if (c == '\'' || c == '"') {
					quote = c;
				}
				else if (c == '[') {
					quote = ']';
				}
				else if (c == '?' || c == '@') {
					if (c == '@') {
						while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_')) {
							i++;
						}
					}
					result.Append("@p").Append(count++);
					continue;
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
