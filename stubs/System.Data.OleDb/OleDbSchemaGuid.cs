// Stand-in for System.Data.OleDb.OleDbSchemaGuid (Jet provider not served here; see
// OleDbConnection.cs): the schema names that OleDbConnection.GetOleDbSchemaTable answers from
// SQLite's catalogue.
using System;

namespace System.Data.OleDb {

	public sealed class OleDbSchemaGuid {
		public static readonly Guid Tables = new Guid("5c0a7d4e-0b1f-4a53-9a44-7f5d2e6a0001");
		public static readonly Guid Columns = new Guid("5c0a7d4e-0b1f-4a53-9a44-7f5d2e6a0002");

		OleDbSchemaGuid() {
		}
	}
}
