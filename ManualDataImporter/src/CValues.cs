using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using C1.C1Zip;
using System.IO;

namespace ManualDataImporter {

    public class MissingDataFileException : Exception {
        public MissingDataFileException(string filename)
            : base(string.Format("Chybí datový soubor '{0}'.", filename))
        {
        }
    }

	public class CValues {
		// Delegát pro obslužné události
		public delegate void ImportedRowExistCallBack(object sender, ImportedRowExistEventArgs e);
		public event ImportedRowExistCallBack OnImportedRowExist;
		/// <summary>
		/// The table has no declared key; uniqueness per registration and time comes only from the
		/// index created right after it.
		/// </summary>
		const string CREATE_TABLE_COMMAND = "CREATE TABLE tValues (id_registration INT, id_value_type INT, time_stamp DATETIME, data DOUBLE, exported BIT, changed BIT, flags TEXT)";
        const string ALTER_TABLE_V2 = "ALTER TABLE tValues ADD COLUMN flags TEXT";
		const string CREATE_INDEX_COMMAND = "CREATE UNIQUE INDEX tValues_reg_dat ON tValues (id_registration, time_stamp)";
        const string INSERT_ROW_COMMAND = "INSERT INTO tValues (id_registration, time_stamp, id_value_type, data, exported, changed, flags) VALUES (@id_registration, @id_value_type, @time_stamp, @data, @exported, @changed, @flags)";
        /// <summary>
        /// Positional binding means the parameters must be added in this SET-then-WHERE order.
        /// </summary>
        const string UPDATE_ROW_COMMAND = "UPDATE tValues SET id_value_type = @id_value_type, data = @data, exported = @exported, changed = @changed, flags = @flags WHERE id_registration = @id_registration AND time_stamp = @time_stamp";
		const string DELETE_ROW_COMMAND = "DELETE FROM tValues WHERE id_registration = @id_registration AND time_stamp = @time_stamp";
		const string SELECT_ISKO2_DATA = "SELECT id_registration, time_stamp, id_value_type, data, flags FROM tValues";
        /// <summary>
        /// No WHERE here; GetExportCommand supplies it, and without a filter every row in the table
        /// is updated.
        /// </summary>
        const string UPDATE_ROW_EXP_CHA_COMMAND = "UPDATE tValues SET exported = @exported, changed = @changed ";

		const string DELETE_DATA_COMMAND = "DELETE FROM tValues WHERE";

		static string m_DataPath = string.Empty;
		static string m_DataFile = string.Empty;

		// nazev datoveho souboru
		const string DATA_FILES_EXTENSION = "dat";
		const string RESOURCE_DATA_FILENAME = "ManualDataImporter.mdi.zap";

		CRegistration m_Registration;
		DataTable m_DataTable;

		internal static CExtraDataColl ExtraDataColl { get; private set; }
		static CValues() {
			ExtraDataColl = new CExtraDataColl { 
				new CExtraDataColumn("id_registration", "Identifikátor registrace"), 
				new CExtraDataColumn("id_value_type", "Identifikátor typu hodnoty"), 
				new CExtraDataColumn("time_stamp", "Časové razítko"), 
				new CExtraDataColumn("data", "Hodnota"), 
				new CExtraDataColumn("exported", "Příznak exportu"), 
				new CExtraDataColumn("changed", "Příznak změny"),
                new CExtraDataColumn("flags", "Flagy")
            };
		}

		/// <summary>
		///  Kontrola databaze. Pokud neexistuje, provede se vytvoreni
		/// </summary>
		public static void CheckDatabase() {
			// pokud neexistuje, je treba ji vytvorit
			if (!File.Exists(DataFileFullPath)) {//vypakujeme ji ze zdrojaku
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				try {
					// Otevřu stream
					using C1ZStreamReader c1Zip = new C1ZStreamReader(
													 myAssembly.GetManifestResourceStream(RESOURCE_DATA_FILENAME));
					// The embedded resource is unpacked to create an empty database on first run.
					using Stream saveStream = new FileStream(DataFileFullPath, FileMode.Create);
					int size = 0;
					byte[] buffer = new byte[10000];
					do {
						size = c1Zip.Read(buffer, 0, buffer.Length);
						if (size > 0) {
							saveStream.Write(buffer, 0, size);
						}
					} while (size > 0);
					saveStream.Flush();
					saveStream.Close();
					c1Zip.Close();
				}
				catch (Exception ex) {
					throw ex;
				}
			}

            // Checked again in case the unpacking left no file.
            if (!File.Exists(DataFileFullPath))
            {
                throw new MissingDataFileException(DataFileFullPath);
			}
			// kontrola integrity dat
			using OleDbConnection con = new OleDbConnection(ConnectionString);
			con.Open();
			// chybi tabulka - zalozime ji
			if (con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, "tValues", "TABLE" }).Rows.Count != 1) {
				OleDbCommand command = new OleDbCommand(CREATE_TABLE_COMMAND, con);
				command.ExecuteNonQuery();
				command.Dispose();
				// a prida index
				command = new OleDbCommand(CREATE_INDEX_COMMAND, con);
				command.ExecuteNonQuery();
				command.Dispose();
			}
            // chybi sloupec flags - pridame ho
            if (con.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "tValues", "flags" }).Rows.Count != 1)
            {
                OleDbCommand command = new OleDbCommand(ALTER_TABLE_V2, con);
                command.ExecuteNonQuery();
                command.Dispose();
            }
			con.Close();
            con.Dispose();
		}

		public static void SetParameters(string dataPath, string dataFile) {
			m_DataPath = dataPath;
			m_DataFile = dataFile;
		}

		static string ConnectionString { get { return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DataFileFullPath; } }
		/// <summary>
		/// With no SetParameters call, the path becomes "\.dat" at the drive root.
		/// </summary>
		static string DataFileFullPath { get { return m_DataPath + "\\" + m_DataFile + "." + DATA_FILES_EXTENSION; } }

		/// <summary>
		/// Vrati prikaz pro export dat typu ISKO2 dle urceneho nastaveni 
		/// </summary>
		private static OleDbCommand GetExportCommand(CExportISKO2Setting setting) {

			string whereClause = string.Empty;
            System.Data.OleDb.OleDbCommand c = new OleDbCommand();
			// exportovat pouze do sady (tedy jen ty zaznamy co se importovali)
			if (setting.ExportISKO2DataRestriction == CExportISKO2Setting.ExportISKO2DataRestrictionType.ChangedOnly) {
				// Each clause starts with WHERE if it is the first one and AND otherwise.
				// Parameters are added in the same order as the "?" marks, because binding is
				// positional.
				whereClause += (whereClause.Length == 0 ? " WHERE " : " AND ") + " changed = ? ";
                c.Parameters.AddWithValue("changed", true);
			}
			// zadano omezeni
			if (setting.DatBeginValid) {
				whereClause += (whereClause.Length == 0 ? " WHERE " : " AND ") + "time_stamp >= ? ";
                c.Parameters.AddWithValue("datBegin", setting.DatBegin);
			}
			if (setting.DatEndValid) {
				whereClause += (whereClause.Length == 0 ? " WHERE " : " AND ") + "time_stamp <= ? ";
                c.Parameters.AddWithValue("datEnd", setting.DatEnd);
			}
			// exportovat jen serazky
			if (setting.RegistrationColl != null) {
				// The registration list is placed in the SQL text, not as a parameter.
				whereClause += (whereClause.Length == 0 ? " WHERE " : " AND ") + "id_registration in (" + setting.RegistrationColl.GetInClause() + ")";
			}

            // The command holds only the WHERE part; callers prepend their SELECT or UPDATE.
            c.CommandText = whereClause;
			return c;
		}

		/// <summary>
		/// Vrati prikaz pro smazani dat typu ISKO2 dle urceneho nastaveni 
		/// </summary>
		private static OleDbCommand GetDeleteDataCommand(CDeleteDataSetting setting) {
			// mazat jen podle registraci
			if (setting.OnlyByRegistration) {
				// Deleting by registration ignores the exported and date filters entirely.
				return new OleDbCommand(DELETE_DATA_COMMAND + " id_registration in (" + setting.RegistrationColl.GetInClause() + ")");
			}
			else {
				// The exported filter is always present, so the other conditions can all start
				// with AND.
				OleDbCommand command = new OleDbCommand(DELETE_DATA_COMMAND + " exported = ? ");
                command.Parameters.AddWithValue("exported", setting.Exported);
				// zadano omezeni
				if (setting.DatBeginValid) {
					command.CommandText += " AND time_stamp >= ? ";
                    command.Parameters.AddWithValue("datBegin", setting.DatBegin);
				}
				if (setting.DatEndValid) {
					command.CommandText += " AND time_stamp <= ? ";
                    command.Parameters.AddWithValue("datEnd", setting.DatEnd);
				}
				// mazat jen serazky
				if (setting.RegistrationColl != null) {
					command.CommandText += " AND id_registration in (" + setting.RegistrationColl.GetInClause() + ")";
				}
				return command;
			}
		}

		/// <summary>
		/// Zjistenni dat ke exportu (podle nastaveni) 		
		/// </summary>
		public static DataTable GetData(CExportISKO2Setting setting) {
			DataTable result = new DataTable();
			OleDbConnection con = new OleDbConnection(ConnectionString);
			con.Open();
			OleDbCommand command = GetExportCommand(setting);
			command.Connection = con;
			command.CommandText = SELECT_ISKO2_DATA + command.CommandText + " ORDER BY id_registration, time_stamp";

			try {
				OleDbDataAdapter adapter = new OleDbDataAdapter();
				adapter.SelectCommand = command;
				adapter.Fill(result);
				adapter.Dispose();
			}
			catch (Exception ex) {
				throw ex;
			}
			finally {
				con.Close();
                con.Dispose();
			}

			return result;
		}
		/// <summary>
		/// Nastaveni priznaku
		/// </summary>
		/// <param name="exportFlag">Priznak exportu</param>
		/// <param name="changedFlag">Priznak zmeny</param>
		public static void SetFlags(CExportISKO2Setting setting, bool exportFlag, bool changedFlag) {
			try {
				using OleDbConnection con = new OleDbConnection(ConnectionString);
				con.Open();

				OleDbCommand command = GetExportCommand(setting);
				command.Connection = con;
				command.CommandText = UPDATE_ROW_EXP_CHA_COMMAND + command.CommandText;
				// The SET parameters are inserted ahead of the WHERE parameters to match the
				// positions of the "?" marks in the final text.
				command.Parameters.Insert(0, new OleDbParameter("@exported", exportFlag));
				command.Parameters.Insert(1, new OleDbParameter("@changed", changedFlag));

				command.ExecuteNonQuery();
				con.Close();
                con.Dispose();
			}
			catch (Exception ex) {
				throw ex;
			}
 
		}

		/// <summary>
		/// Smazani dat (podle nastaveni), vrati pocet smazanych radku
		/// </summary>
		public static int DeleteData(CDeleteDataSetting setting) {
			using (OleDbConnection con = new OleDbConnection(ConnectionString)) {
				con.Open();

				using (OleDbCommand command = GetDeleteDataCommand(setting)) {
					command.Connection = con;

					int deletedRowCount = command.ExecuteNonQuery();
					con.Close();
			
					return deletedRowCount;
				}
			}
		}

		public CValues(CRegistration registration) : base() {
			m_Registration = registration;
		}

		public void ClearCache() {
			m_DataTable = null;
		}

		/// <summary>
		/// Zjisti, zda existuji nejaka data v databazi pro danou registraci
		/// </summary>
		public bool GetIsAnyRows() {
            using (OleDbConnection con = new OleDbConnection(ConnectionString))
            {
				con.Open();
                OleDbCommand command = new OleDbCommand();
                command.CommandText = "SELECT count(id_registration) FROM tValues WHERE id_registration=?";
                command.Connection = con;
                using(OleDbCommand cmd = command)
                {
                    cmd.Parameters.AddWithValue("id_registration", m_Registration.Id);
                    // COUNT is returned as Int32 by the Jet provider, so this cast holds.
                    return (int)cmd.ExecuteScalar() > 0;
				}
			}
		}
		/// <summary>
		/// Vrati DataTable s aktualnich daty cachovanymi k dane serazce. Pokud nejsou cachovana, načti je.
		/// Cachování je zde realizováno ne kvůli rychlosti, ale kvůli možnosti editace tabulky.
		/// </summary>
		public DataTable DataTable {
			get {
				// The cache holds unsaved edits; re-reading would lose them, so only ClearCache
				// forces a reload.
				if (m_DataTable != null) return m_DataTable;

				m_DataTable = new DataTable();
				OleDbConnection con = new OleDbConnection(ConnectionString);
				con.Open();
				OleDbCommand command = new OleDbCommand();
				command.CommandText = "SELECT * FROM tValues WHERE id_registration=? ORDER BY id_registration, time_stamp";
				command.Connection = con;
                command.Parameters.AddWithValue("id_registration", m_Registration.Id);

				try {
					OleDbDataAdapter adapter = new OleDbDataAdapter();
					adapter.SelectCommand = command;
					adapter.Fill(m_DataTable);
					adapter.Dispose();
				}
				catch (Exception ex) {
					throw ex;
				}
				finally {
					con.Close();
					con.Dispose();
				}

				// primary key kvuli editacim
				m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["time_stamp"] };
				// pothebuje se, aby to bylo setrizene (pred zacatkem editace)
				m_DataTable.DefaultView.Sort = "time_stamp";

				return m_DataTable;
			}
		}

		#region vraceni get dat

		/// <summary>
		/// Vrati data mezi dvemi casy
		/// </summary>
		public DataTable GetDataTable(bool datBeginValid, DateTime datBegin, bool datEndValid, DateTime datEnd) {
			DataTable result = this.DataTable.Copy();

			// kvuli smazani
			result.PrimaryKey = null;

			List<DataRow> rowsToDelete = new List<DataRow>();

			// projdu vsechny data a smazu ty mimo platnost
			foreach (DataRow row in result.Rows) {
				DateTime timeStamp = Convert.ToDateTime(row["time_stamp"]); ;

				// Only the date parts are compared, so an end date includes the whole of that day.
				if ((datBeginValid == true && timeStamp.Date < datBegin.Date) || 
					(datEndValid == true && timeStamp.Date > datEnd.Date)) {
					rowsToDelete.Add(row);
				}
			}

			foreach (DataRow row in rowsToDelete) {
				result.Rows.Remove(row);
			}

			return result;
		}


		#endregion

		#region ukladani dat

		/// <summary>
		/// Prida radky s danymi casy a hodnotou, pokud pro dany cas jeste neexistuji
		/// </summary>
		public void AddNew(DateTime[] aTimeStamp, CValueType valueType, double newValue, string newFlags) {
            int iValueTypeId = valueType.Id;

			// Assumes the cache is loaded; called before DataTable is read, m_DataTable is null
			// and this throws.
			m_DataTable.BeginLoadData();
			foreach (DateTime timeStamp in aTimeStamp) {
				DataRow row = m_DataTable.NewRow();
				row["id_registration"] = m_Registration.Id;
				row["time_stamp"] = timeStamp;
				row["id_value_type"] = iValueTypeId;
				row["data"] = newValue;
				row["exported"] = false;
				row["changed"] = true;
                row["flags"] = newFlags;
				// podle primary key zjistuji, zda tento zaznam uz neexistuje.
				if (m_DataTable.Rows.Find(timeStamp) == null) {
					m_DataTable.Rows.Add(row);
				}
			}
			m_DataTable.EndLoadData();
		}

		/// <summary>
		/// Importuje data s datove tabulky
		/// </summary>
		/// <param name="dataTable">Importovane data</param>
		/// <param name="isRewrite">Priznak prepsani stavajicich dulpikatnich radku</param>
		/// <param name="stringBuilder">Nejake errory, kdyztak (text je pouze informativni, tudiz neosetrena chyba)</param>
		/// <param name="defaultValueId">Defaultni typ veliciny pro agregační hodnoty</param>
		public void Import(DataTable dataTable, bool isRewrite, StringBuilder stringBuilder, ValueSubstituteRule valueSubstituteRule, int defaultValueId, bool setFlagEnabled, CDataFlag flag) {
			// rezim editace, neni neresim
            if (m_DataTable == null)
                m_DataTable = this.DataTable;

			m_DataTable.BeginLoadData();
			// zobrazovat event o existujiciho radku?
			bool callImportRowExistEvent = true;
			// pocitadla importovanych a chybnych radku
			int impotedRowCount = 0;
			int errorRowCount = 0;

			foreach (DataRow row in dataTable.Rows) {
				// jen pro agregační hodnotu 
				if ((valueSubstituteRule != null) && Convert.ToInt32(row["id_value_type"]) == defaultValueId) {
					bool valueWasChanged;
                    CDataFlag dataFlag = null;
					double substitutedValue = valueSubstituteRule.Substitute(Convert.ToDouble(row["data"]), out valueWasChanged, setFlagEnabled, flag, out dataFlag);
					if (valueWasChanged) {
						row["data"] = substitutedValue;
                        if (dataFlag != null)
                        {
                            // A substituted value without a flag keeps the incoming flags column.
                            row["flags"] = dataFlag.IdentifierChar;
                        }
					}
				}

				// The row is imported even after substitution. A failure means the time exists and
				// rewrite is off.
				if (ImportRow(row, isRewrite)) {
					impotedRowCount++;
				}
				else {
					stringBuilder.AppendFormat("\r\nZáznam pro čas '{0:yyyy-MM-dd}' již existuje a nemůže být přepsán.", row["time_stamp"]);
					errorRowCount++;
					// takje event
					if (callImportRowExistEvent) {
						ImportedRowExistEventArgs eventArgs = new ImportedRowExistEventArgs(string.Format("Existující záznam nemůže být přepsán (čas {0:yyyy-MM-dd}).", row["time_stamp"]), Convert.ToDateTime(row["time_stamp"]));
						if (OnImportedRowExist != null) {
							OnImportedRowExist(this, eventArgs);
						}
						// A handler that leaves Action at its default falls through the switch
						// unchanged; only Cancel stops the loop, and the rows already imported
						// stay in the cache.
						bool interupt = false;
						switch (eventArgs.Action) {
							case ImportedRowExistEventArgs.ImportedRowExistActionEnum.Cancel:
								interupt = true;
								break;
							case ImportedRowExistEventArgs.ImportedRowExistActionEnum.CallWarning:
								callImportRowExistEvent = true;
								break;
							case ImportedRowExistEventArgs.ImportedRowExistActionEnum.Ignore:
								callImportRowExistEvent = false;
								break;
						}

						if (interupt) {
							break;
						}

					}

				}
			}
			m_DataTable.EndLoadData();

            stringBuilder.AppendFormat("\r\n\r\nRekapitulace\r\n Importováno: {0}\r\n Počet chyb: {1}",
							impotedRowCount, errorRowCount);
		}


		/// <summary>
		/// Import datoveho radku. Do lokalni cache, zmeny pak budou ulozeny ve sve dobe.
		/// Cachování je zde realizováno ne kvůli rychlosti, ale kvůli možnosti editace tabulky.
		/// </summary>
		/// <param name="importRow">Importovaný rádek</param>
		/// <param name="isRewrite">Priznak prepsani existujiciho radku</param>		
		public bool ImportRow(DataRow importRow, bool isRewrite) {

			bool result = false;

			// rezim editace, neni neresim
			if (m_DataTable == null) {
				// nacitani z databaze (sezene i cachovana data)
				DataTable dataTable = this.DataTable;
			}
			// novy radek, ten se vyplni
			DataRow newRow = m_DataTable.NewRow();

			newRow["id_registration"] = m_Registration.Id;
			newRow["time_stamp"] = importRow["time_stamp"];
			newRow["id_value_type"] = importRow["id_value_type"];
			newRow["data"] = importRow["data"];
            newRow["flags"] = importRow["flags"];
			newRow["exported"] = false;
			newRow["changed"] = true;

			// podle primary key zjistuji, zda tento zaznam uz neexistuje.
			DataRow row = m_DataTable.Rows.Find(importRow["time_stamp"]);
			// pridavam radek
			if (row == null) {
				m_DataTable.Rows.Add(newRow);
				result = true;
			}
			else {
				// povoleno prepisovani - prepisu existujici radek
				if (isRewrite) {
					row["id_registration"] = m_Registration.Id;
					row["id_value_type"] = importRow["id_value_type"];
					row["data"] = importRow["data"];
                    row["flags"] = importRow["flags"];
					row["exported"] = false;
					row["changed"] = true;

					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Vrati cas posledniho zaznamu.
		/// </summary>
		public DateTime? LastTimeStamp {
			get {
				// Compute gives DBNull on an empty table, turned into null.
				object lastTimeStamp = DataTable.Compute("max(time_stamp)", string.Empty);
				if (lastTimeStamp == DBNull.Value) return null;
				return (DateTime?)lastTimeStamp;
			}
		}


		/// <summary>
		/// Vrati cas prvniho zaznamu.
		/// </summary>
		public DateTime? FirstTimeStamp {
			get {
				object firstTimeStamp = DataTable.Compute("min(time_stamp)", string.Empty);
				if (firstTimeStamp == DBNull.Value) return null;
				return (DateTime?)firstTimeStamp;
			}
		}

		/// <summary>
		/// Ulozi cache do databaze
		/// </summary>
		public void SaveAllData() {
			if (m_DataTable != null) {
				try {
					using OleDbConnection con = new OleDbConnection(ConnectionString);
					con.Open();

					OleDbCommand command = new OleDbCommand();
					command.Connection = con;
					// clone pole radku - aby neplatila omezeni na kolekci pri mazani
					DataRow[] rowArray = new DataRow[m_DataTable.Rows.Count];
					m_DataTable.Rows.CopyTo(rowArray, 0);

					foreach (DataRow row in rowArray) {
						command.Parameters.Clear();

						switch (row.RowState) {
							// pridavam radek - clean data
							case DataRowState.Added:
								// A delete before the insert clears any row already stored for the
								// same key, so re-adding a saved time does not hit the unique
								// index.
								command.CommandText = DELETE_ROW_COMMAND;
								command.Parameters.AddWithValue("@id_registration", row["id_registration"]);
								command.Parameters.AddWithValue("@time_stamp", row["time_stamp"]);
								command.ExecuteNonQuery();
								command.Parameters.Clear();
								command.CommandText = INSERT_ROW_COMMAND;
								command.Parameters.AddWithValue("@id_registration", row["id_registration"]);
								command.Parameters.AddWithValue("@time_stamp", row["time_stamp"]);
								command.Parameters.AddWithValue("@id_value_type", row["id_value_type"]);
								command.Parameters.AddWithValue("@data", row["data"]);
								command.Parameters.AddWithValue("@exported", row["exported"]);
								command.Parameters.AddWithValue("@changed", row["changed"]);
                                command.Parameters.AddWithValue("@flags", row["flags"]);

								command.ExecuteNonQuery();
								row.AcceptChanges();
								break;
							// modifikuji radek
							case DataRowState.Modified:
								command.CommandText = UPDATE_ROW_COMMAND;
								command.Parameters.AddWithValue("@id_value_type", row["id_value_type"]);
								command.Parameters.AddWithValue("@data", row["data"]);
								command.Parameters.AddWithValue("@exported", row["exported"]);
								command.Parameters.AddWithValue("@changed", row["changed"]);
                                command.Parameters.AddWithValue("@flags", row["flags"]);
								command.Parameters.AddWithValue("@id_registration", row["id_registration"]);
								command.Parameters.AddWithValue("@time_stamp", row["time_stamp"]);

								command.ExecuteNonQuery();
								row.AcceptChanges();
								break;
							case DataRowState.Deleted:
								command.CommandText = DELETE_ROW_COMMAND;
								// mazu radek
								// dirty trik
								// je treba data v radku vratit do puvodniho stavu - jinak se vyjimka
								// nezkousi zpet pokud je zaznam deleted, tak readefinujeme ze je v normalu
								// mazane data by vsak mely byt referencne rovnostejne
								// pokud ne je treba data RejectChanges a logicky jsou v normalu
								// nasledujici save je bude muset zpet smazat
								try {
									// A Deleted row's values cannot be read, so it is restored to
									// read its key and then deleted again; a ConstraintException
									// from the restore is ignored and the row is still accepted
									// below, so it drops out of the cache.
									row.RejectChanges();
									command.Parameters.AddWithValue("@id_registration", row["id_registration"]);
									command.Parameters.AddWithValue("@time_stamp", row["time_stamp"]);
									command.ExecuteNonQuery();
									row.Delete();
								}
								catch(ConstraintException) {
									// pokud selze pak je to v poradku, rozmnozeny
									// nevadi nam to
								}
								// Accepting removes a deleted row from the table, or accepts it as
								// Unchanged if the restore failed.
								row.AcceptChanges();

								break;
							default:
								break;
						}
					}
					con.Close();
                    con.Dispose();

				}
				catch (Exception ex) {
					throw ex;
				}
			}
		}

		/// <summary>
		/// Zmenily se nejak data v cache?
		/// </summary>
		public bool IsUnsavedData {
			get {
				// data nejsou nactena
				if (m_DataTable == null) return false;
				// takej dataset, co ma zmenena data
				DataTable changes = m_DataTable.GetChanges();
				// zadne zmeny
				if (changes == null) { return false; }
				// tak nezmeneny )) - nemelo by se stat
				if (changes.Rows.Count == 0) {
					return false;
				}
				return true;
			}
		}
		#endregion

		#region pouze kvuli nunit testu

		/// <summary>
		/// Simulace datacache - kvuli testu
		/// </summary>
		public void InitDataTableForTest() {
            // Mirrors the database columns and key so the cache logic can run without a database
            // file.
            m_DataTable = new DataTable("tValues");
            m_DataTable.Columns.AddRange(new DataColumn[] {
                new DataColumn("id_registration", typeof(System.Int32)),
                new DataColumn("id_value_type", typeof(System.Int32)),
                new DataColumn("time_stamp", typeof(System.DateTime)),
                new DataColumn("data", typeof(System.Double)),
                new DataColumn("exported", typeof(System.Boolean)),
                new DataColumn("changed", typeof(System.Boolean)),
                new DataColumn("flags", typeof(System.String))
            });

			// primary key kvuli editacim
			m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["time_stamp"] };
			// pothebuje se, aby to bylo setrizene (pred zacatkem editace)
			m_DataTable.DefaultView.Sort = "time_stamp";

		}
		#endregion

	}
}
