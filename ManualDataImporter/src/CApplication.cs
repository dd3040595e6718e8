using System;

using IDEA.Forms;
using IDEA.Library;

using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Security.Cryptography;

using C1.C1Zip;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;

using C2Extenders;

namespace ManualDataImporter {
	#region Delegáti pro události v aplikaci
	public class CApplication
	{
		public delegate void MetadataChangedCallBack (object sender);
		public delegate void MetadataLoadedCallBack (object sender);
		#endregion


		#region Globální proměnné
		private string m_DataDirectory = String.Empty;
		private string m_Metadata = String.Empty;
		private string m_ExportDirectory = String.Empty;
		const int conSupportedDataVersion = 3;
		private string m_Prefix = String.Empty;
		private bool m_IsFirstStart = true;
		private bool m_IsImportWarningEnable = true;
		#endregion


		#region Události
		// Při změně aktuálního metadata souboru.
		public event MetadataChangedCallBack OnMetadataChanged;
		// Po načtení dat.
		public event MetadataLoadedCallBack OnMetadataLoaded;
		#endregion

		
		#region Konstruktor
		public CApplication()
		{
			m_DataDirectory = Directory.GetCurrentDirectory();

			ImportRulesCSV = new ImportRulesCSV();
			ImportRulesHromadny = new ImportRulesHromadny();
			ImportRulesSrazky = new ImportRulesSrazky();
		}
		#endregion


		#region Konstanty
		// Registry
		private const string regKeyData = "Data";
		private const string regKeyDataDirectory = "DataDirectory";
		private const string regKeyMetadata = "Metadata";
		private const string regKeyExportDirectory = "ExportDirectory";
		private const string regKeyFirstStart = "FirstStart";
		private const string regKeyImportWarningEnable = "ImportWarningEnable";

		// XML soubory metadat
		private const string xmlKeyMetadata = "Metadata";
		private const string xmlKeyDescription = "Description";
		
		// Obsah metadata
		private const string xmlAttrPrefix = "Prefix";
		private const string xmlAttrDataVersion = "Version";
		private const string xmlAttrName = "Name";
		private const string conNoComment = "<soubor s metadaty neobsahuje komentář>";
		#endregion


		#region Zápis a čtení konfigurace
		/// <summary>
		///	Konfiguraci ukládám do registrů.
		/// </summary>
		public void SaveConfiguration ()
		{
			// CreateSubKey opens the key if it exists, so this saves over previous values; a write
			// failure is ignored and the config file is still saved.
			RegistryKey dataKey = MyRegistry.UserAppDataRegistry.CreateSubKey(regKeyData);
			
			try {
				dataKey.SetValue (regKeyDataDirectory, m_DataDirectory);
				dataKey.SetValue (regKeyMetadata, m_Metadata);
				dataKey.SetValue (regKeyExportDirectory, m_ExportDirectory);
				dataKey.SetValue (regKeyFirstStart, m_IsFirstStart);
				dataKey.SetValue (regKeyImportWarningEnable, m_IsImportWarningEnable);
			} catch {
			}
			dataKey.Close ();
			
			XmlDocument cfgDoc = new XmlDocument ();

			// The config file is rebuilt from an empty root each time, so only what the three rule
			// sets write survives.
			cfgDoc.LoadXml ("<?xml version=\"1.0\" encoding=\"Windows-1250\"?><ManualDataExporter></ManualDataExporter>");
		
			ImportRulesCSV.Save (cfgDoc.DocumentElement);
			ImportRulesHromadny.Save (cfgDoc.DocumentElement);
			ImportRulesSrazky.Save(cfgDoc.DocumentElement);
			
			// The file name uses the current metadata name, so it must be set first, or a file
			// named only ".config" is written.
			cfgDoc.Save (GetConfigurationFile ());
		}

		/// <summary>
		/// Nastavení načítám z registrů.
		/// </summary>
		public void LoadConfiguration ()
		{
			RegistryKey dataKey = MyRegistry.UserAppDataRegistry.CreateSubKey(regKeyData);
		
			try {
				// Each value falls back to the current field or a default, so a missing key never
				// clears a setting; any failure in here leaves the rest of the fields unread.
				m_DataDirectory = (string) dataKey.GetValue (regKeyDataDirectory, m_DataDirectory);
				m_Metadata = (string) dataKey.GetValue (regKeyMetadata, m_Metadata);
				m_ExportDirectory = (string) dataKey.GetValue (regKeyExportDirectory, Environment.GetFolderPath (Environment.SpecialFolder.Personal));
				// The booleans are stored as text, so Convert.ToBoolean parses "True" or "False";
				// any other text throws and is swallowed by the catch.
				m_IsFirstStart = Convert.ToBoolean (dataKey.GetValue (regKeyFirstStart, m_IsFirstStart.ToString ()));
				m_IsImportWarningEnable = Convert.ToBoolean (dataKey.GetValue (regKeyImportWarningEnable, m_IsImportWarningEnable.ToString ()));

				CValues.SetParameters (m_DataDirectory, m_Metadata);
				
			} catch {
			}
			dataKey.Close ();
		}
		#endregion


		#region Jméno souboru s metadaty

		public string[] GetMetadataFiles ()
		{
			string[] retString;
			
			// Returns bare names without ".mat", the form the Metadata property and
			// GetMetadataFilename expect.
			retString = Directory.GetFiles (m_DataDirectory, "*." + MetadataFilesExtension);
			
			for (int itm = retString.GetUpperBound (0), i = 0; i <= itm; i++)
				retString[i] = Path.GetFileNameWithoutExtension (retString[i]);
			
			return retString;
		}

		/// <summary>
		/// Adresář s daty.
		/// </summary>
		public string DataDirectory
		{
			get {
				return m_DataDirectory;
			}
			set {
				// Assigning the same directory does nothing, so listeners are not told of a change
				// that didn't happen.
				if (value == m_DataDirectory)
					return;
				
				m_DataDirectory = value;
				IsMetadataLoaded = false;
				if (OnMetadataChanged != null)
					OnMetadataChanged (this);
			}
		}


		/// <summary>
		/// Jméno správce metadat.
		/// </summary>
		public string Metadata
		{
			get {
				return m_Metadata;
			}
			set {
				// Unlike DataDirectory, this always reloads, even for the same name, and
				// LoadMetadata can throw out of this setter.
				m_Metadata = value;
				IsMetadataLoaded = false;
				if (OnMetadataChanged != null)
					OnMetadataChanged (this);
				
				// CValues must get the new name before LoadMetadata, which calls
				// CValues.CheckDatabase.
				CValues.SetParameters (m_DataDirectory, m_Metadata);

				LoadMetadata ();
			}
		}
		#endregion


		#region Načtení metadat
		/// <summary>
		/// Načtení souboru metadat.
		/// </summary>
		public void LoadMetadata ()
		{
			// Description
			MetadataDescription = String.Empty;
			// Everything is reset first so that a missing or broken file leaves no data from the
			// previous metadata behind.
			m_Prefix = String.Empty;
			MATName = String.Empty;
			DataVersion = 0;
			TimeSeriesTypeColl = null;
			ValueTypeColl = null;
			CMeasuringProgramColl.ClearExtraDataColl ();
			CRegistrationColl.ClearExtraDataColl ();
			MeasuringProgramColl = null;
			DataErrorCodeColl = null;
			DataFlagColl = null;
			SamplingIntervalColl = null;
			IsMetadataLoaded = false;

			try {
				XmlDocument metadataXmlDoc = new XmlDocument ();
				string filename = GetMetadataFilename ();
				FileStream reader;
				
				// Neexistuje soubor?
				if (! File.Exists (filename))
					return;

				reader = new FileStream (filename, FileMode.Open, FileAccess.Read);

				// Čtu metadata

				// Předpokládám že je soubor komprimován.
				C1ZStreamReader streamReader = null;

				// Tries the compressed form first; if that fails, the stream is rewound and read
				// again as plain XML.
				try {
					streamReader = new C1ZStreamReader (reader);
					metadataXmlDoc.Load (streamReader);
					streamReader.Close ();
				} catch {
					// Soubor není komprimován.
					reader.Position = 0;
					metadataXmlDoc.Load (reader);
				} finally {
					// Close may run twice on the stream reader, once in the try and once here.
					if (streamReader != null)
						streamReader.Close ();
					reader.Close ();
				}
				
				XmlNode metadataNode = metadataXmlDoc.SelectSingleNode (xmlKeyMetadata);
				
				if (metadataNode == null)
					throw new XMLTagMissingException (xmlKeyMetadata);
				
				XmlNode descriptionNode = metadataNode.SelectSingleNode (xmlKeyDescription);
				
				if (descriptionNode != null)
					MetadataDescription = descriptionNode.InnerText.Trim ();
				else
					MetadataDescription = conNoComment;
				
				// Čtu atributy sekce Metadata
				try {
					// A missing Prefix or Name throws inside this try and is reported as a missing
					// attribute; a missing Version reads as 0 and then fails the version check.
					m_Prefix = metadataNode.Attributes[xmlAttrPrefix].Value;
					MATName = metadataNode.Attributes[xmlAttrName].Value;
					// Verze dat
					if (metadataNode.Attributes[xmlAttrDataVersion] != null)
						DataVersion = Convert.ToInt32 (metadataNode.Attributes[xmlAttrDataVersion].Value);
					else
						DataVersion = 0;
				} catch {
					throw new XMLAtributeMissingException (metadataNode.Name);
				}
				
				// Kontroluji verzi metadata, musí odpovídat verzi aplikace.
				if (conSupportedDataVersion != DataVersion)
					throw new InvalidDataVersion (reader.Name, conSupportedDataVersion, DataVersion);
				
				TimeSeriesTypeColl = new CTimeSeriesTypeColl (metadataNode);
				ValueTypeColl = new CValueTypeColl (metadataNode);
				// The extra-data collections are cleared again just before the measuring programs
				// are built.
				CMeasuringProgramColl.ClearExtraDataColl ();
				CRegistrationColl.ClearExtraDataColl ();
				MeasuringProgramColl = new CMeasuringProgramColl (metadataNode, this);
				DataErrorCodeColl = new CDataErrorCodeColl (metadataNode);
				DataFlagColl = new CDataFlagColl (metadataNode);
				// Depends on MeasuringProgramColl, so it must be built after it.
				SamplingIntervalColl = new CIntervalColl (MeasuringProgramColl);

				// Kontroluji databázi
				CValues.CheckDatabase ();

				// První start aplikace je až v okamžiku načtení metadat..
				m_IsFirstStart = false;
				// Set only after every collection and the database check succeed, so true means
				// the whole load passed.
				IsMetadataLoaded = true;

				if (OnMetadataLoaded != null)
					OnMetadataLoaded (this);
			} catch (Exception ex) {
				IsMetadataLoaded = false;
				// "throw ex" resets the stack trace to this line.
				throw ex;
			}

			// Stejnojmenný config soubor pro CSV a hromadný import.

			string configFilename = GetConfigurationFile ();

			// The import rules load only after a successful metadata load, because they need the
			// error codes and flags just read.
			if (File.Exists (configFilename)) {
				XmlDocument doc = new XmlDocument ();

				doc.Load (configFilename);

				ImportRulesCSV.Load (doc.DocumentElement, DataErrorCodeColl, DataFlagColl);
				ImportRulesHromadny.Load (doc.DocumentElement, DataErrorCodeColl, DataFlagColl);
				ImportRulesSrazky.Load (doc.DocumentElement, DataErrorCodeColl, DataFlagColl);
			}
            
		}


		/// <summary>
		/// True, pokud jsou metadata načtena a validní. Může se ale stát, že cesta k datovému souboru je zmrvená a nelze data otevřít.
		/// </summary>
		public bool IsMetadataLoaded
		{
			get;
			private set;
		}

		// Frekvence vzorkování
		public CIntervalColl SamplingIntervalColl
		{
			get;
			private set;
		}

		// Měřící programy
		public CMeasuringProgramColl MeasuringProgramColl
		{
			get;
			private set;
		}

		// Získám kolekci všech registrací ze všech měřících programů.
		public CRegistrationColl GetRegistrationColl ()
		{
			// Gathers the registrations of every program into one new collection; it throws if no
			// metadata is loaded.
			CRegistrationColl coll = new CRegistrationColl ();
			
			foreach (CMeasuringProgram measPrg in MeasuringProgramColl) {
				foreach (CRegistration reg in measPrg.RegistrationColl) {
					coll.Add (reg);
				}
			}
			
			return coll;
		}

		// Do všech registrací pošlu příkaz ke smazání cache, třeba po exportu.
		public void ClearCacheInAllRegistration ()
		{
			GetRegistrationColl ().ClearCache ();
		}

		// Typ řady.
		public CTimeSeriesTypeColl TimeSeriesTypeColl
		{
			get;
			private set;
		}
	    
		// Typ hodnoty.
		public CValueTypeColl ValueTypeColl
		{
			get;
			private set;
		}
	    
		// Kolekce věšinou nejsou potřeba pokud exportuji pouze UNIVERZÁLNÍ formát, jsou ale důležité v ISKO2 formátu (Ochranný režim).
		// Při exportu se většinou jednoduše převede na kladné číslo a export proběhne pod stejným kódem, ale u flagů na základě hodnoty
		// finální systém ISKO2 rozhodne jakým způsobem hodnotu zpracuje (zda do ochranného režimu, nebo ne).
	    
		// Hodnoty v těchto kolekcích nelze modifikovat (metadata nemůže modifikovat uživatel), ani s nimi 
		// jinak manipulovat (zápis do souboru, nelze editovat v GUI). NELZE zapsat do databáze !!!! (nepřemíhá se to).
	    
		// Chybové kódy.
		public CDataErrorCodeColl DataErrorCodeColl
		{
			get;
			private set;
		}

		// Chybové příznaky.
		public CDataFlagColl DataFlagColl
		{
			get;
			private set;
		}
		#endregion
		
		
		#region Získání popisku k metadatům
		/// <summary>
		/// Získám popisek zadaného mat souboru.
		/// </summary>
		public string GetDescriptionFromMetadataFiles (string fileName)
		{
			try {
				XmlDocument metadataXmlDoc = new XmlDocument ();
				// Reads only the description of the given file without changing the loaded
				// metadata; every error comes back as text, not an exception.
				FileStream fs = new FileStream (GetMetadataFilename (fileName), FileMode.Open, FileAccess.Read);

				// Čtu metadata
				C1ZStreamReader streamReader = null;
				try {
					streamReader = new C1ZStreamReader (fs);
					metadataXmlDoc.Load (streamReader);
					streamReader.Close ();
				} catch {
					fs.Position = 0;
					metadataXmlDoc.Load (fs);
				} finally {
					if (streamReader != null)
						streamReader.Close ();
					fs.Close ();
				}
				
				XmlNode metadataNode = metadataXmlDoc.SelectSingleNode (xmlKeyMetadata);
				
				if (metadataNode == null)
					throw new XMLTagMissingException (xmlKeyMetadata);
				
				XmlNode descriptionNode = metadataNode.SelectSingleNode (xmlKeyDescription);
				
				if (descriptionNode != null)
					return descriptionNode.InnerText.Trim ();
				else
					return conNoComment;
			} catch (Exception ex) {
				return "Chyba: " + ex.Message;
			}
		}
		#endregion
		
		
		#region Uložení všech dat
		/// <summary>
		/// Uložím všechna data.
		/// </summary>
		public void SaveAllData ()
		{
			MeasuringProgramColl.SaveAllData ();
		}
		#endregion


		#region Export do formátu ISKO2
		/// <summary>
		/// Transformuje data do ISKO2 formátu. Spustí thread s exportem a zobrazí okno s progresem.
		/// </summary>
		public void ExportToISKO2 (CExportISKO2Setting setting)
		{
			// Clears cached values so the export reads current data from the store.
			if (MeasuringProgramColl == null)
				throw new Exception ("Není co exportovat.");
			
			MeasuringProgramColl.ClearCache ();
			
			frmProgressWindow frm = new frmProgressWindow ();
			
			frm.FormBorderStyle = FormBorderStyle.None;
			frm.EnableCancelButton = false;
			frm.Text = "Export do ISKO2";
			frm.Height = 55;
			
			object[] par = new object[] { frm, setting, null };
			// The export runs on a pool thread while ShowDialog blocks here; the worker closes the
			// dialog with prg.End in its finally and leaves its error in par[2].
			ThreadPool.QueueUserWorkItem (ExportToISKO2Thread, par);
			
			frm.ShowDialog ();
			frm.Dispose ();
			if (par[2] != null) throw (Exception) par[2];
		}


		private void ExportToISKO2Thread (object parArray)
		{
			// The hash covers the Unicode bytes of each written line without the line break, then
			// the salt; the signature line itself is not hashed.
			SHA1 sha1 = new SHA1CryptoServiceProvider ();
			object[] par = parArray as Object[];
			
			IProgressCallback prg = par[0] as IProgressCallback;
			CExportISKO2Setting setting = par[1] as CExportISKO2Setting;
			int i = 0;
			// Throws here, before prg.Begin, if no metadata is loaded.
			int errorValueId = ValueTypeColl.ErrorValueType.Id;
			
			// Zjistím formát čísel.
			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo ();
			nfi.NumberDecimalSeparator = ".";

			prg.Begin ();
			try {
				prg.SetText ("Zjišťuji data...");
				DataTable dataTable = CValues.GetData (setting);
				
				// Inicializace prg
				prg.Begin (0, dataTable.Rows.Count);
				
				using Stream fsout = new FileStream (setting.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
				using StreamWriter writer = new StreamWriter (fsout);

				// ID formátu souboru ISKO2.
				ISKO2ExportWriter (writer, CApplication.ExportFileIdentifier, sha1);

				// Prefix
				ISKO2ExportWriter (writer, CApplication.PrefixIdentifier + m_Prefix, sha1);

				foreach (DataRow row in dataTable.Rows) {
					object[] arr = new object[] { row["id_registration"], row["time_stamp"], row["id_value_type"], row["data"], row["flags"] };

					// Konverze chybové hodnoty, ISKO2 neumí s textem rozlišit záporné číslo od nastaveného příznak chyby.
					if (Convert.ToInt32 (row["id_value_type"]) == errorValueId) {
						int value = Convert.ToInt32 (arr[3]);
						if (DataErrorCodeColl.ContainsId (value))
							arr[3] = -value;
					}

					// The invariant "." separator keeps the output the same under any culture,
					// e.g. 1.5 is written as "1.500000".
					ISKO2ExportWriter (writer, String.Format (nfi, "{0};{1:yyyy-MM-dd HH:mm:ss};{2};{3:0.#####0};\"{4}\"", arr), sha1);
					
					i++;
					// i is already at least 1 here, so the text is refreshed every 100 rows, while
					// the step moves every row.
					if (i == 0 || i % 100 == 0)
						prg.SetText (string.Format ("Exportuji záznam č.{0}", i));
					
					prg.StepTo (i);
				}

				// Výpočet SHA1 na konci souboru ISKO2

				// Salt
				byte[] saltBytes = Encoding.Unicode.GetBytes (SHA1Salt);
				// The salt must go in after all data lines and before the final block, which
				// closes the hash.
				sha1.TransformBlock (saltBytes, 0, saltBytes.Length, saltBytes, 0);	// Při dodržení API transofrmace blokové sekvence musí být voláno nad posledním blokem
				sha1.TransformFinalBlock (new byte[0], 0, 0);

				string hash = Convert.ToBase64String (sha1.Hash);
				writer.WriteLine (SignaturePrefix + hash);
				
				writer.Close ();
				fsout.Close ();
				
				// Nastavuji příznaky.
				if (setting.SetExportFlag) {
					prg.SetText ("Nastavuji příznak exportu...");
					CValues.SetFlags (setting, setting.SetExportFlag, false);
				}
					
			} catch (ThreadAbortException) {
				return;
			} catch (ThreadInterruptedException) {
				return;
			} catch (Exception ex) {
				// Chyba v databázi, nelze pokračovat.
				par[2] = ex;
			} finally {
				if (prg != null)
					prg.End ();
			}
		}
		
		
		private void ISKO2ExportWriter(StreamWriter writer, string inString, SHA1 sha1)
		{
			writer.WriteLine (inString);
			
			// The line that is written and the bytes that are hashed must come from the same
			// string, or the signature will not match.
			byte[] inBytes = Encoding.Unicode.GetBytes (inString);
			sha1.TransformBlock (inBytes, 0, inBytes.Length, inBytes, 0);
		}


		/// <summary>
		/// Smaže data.
		/// </summary>
		public int DeleteData (CDeleteDataSetting deleteDataSetting)
		{
			return CValues.DeleteData (deleteDataSetting);
		}


		/// <summary>
		/// Získám informaci o tom, zda máme neuložená data, která by bylo třeba uložit.
		/// </summary>
		public bool IsUnsavedData
		{
			get {
				if (MeasuringProgramColl == null)
					return false;
				
				return MeasuringProgramColl.IsUnsavedData;
			}
		}


		/// <summary>
		/// Vrací verzi dat zapsaných do metadata letmo souboru.
		/// </summary>
		public int DataVersion
		{
			get;
			private set;
		}
		#endregion


		#region Export do univerzálního formátu
		/// <summary>
		/// Transformuje data do univerzálního formátu. Spustí thread s exportem a zobrazí okno s progresem.
		/// </summary>
		public void ExportToAll (CExportAllSetting setting)
		{
			MeasuringProgramColl.ClearCache ();
			
			frmProgressWindow frm = new frmProgressWindow ();
			
			frm.FormBorderStyle = FormBorderStyle.None;
			frm.EnableCancelButton = false;
			frm.Text = "Export v univerzálním tvaru";
			frm.Height = 55;
			
			object[] par = new object[] { frm, setting, null };
			ThreadPool.QueueUserWorkItem (ExportToAllThread, par);
			
			frm.ShowDialog ();
			frm.Dispose ();
			if (par[2] != null) throw (Exception) par[2];
		}


		private void ExportToAllThread (object parArray)
		{
			object[] par = parArray as Object[];
			
			IProgressCallback prg = par[0] as IProgressCallback;
			CExportAllSetting setting = par[1] as CExportAllSetting;
			int i = 0;
			int errorValueId = ValueTypeColl.ErrorValueType.Id;
			
			// Zjistím formát čísel.
			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo ();
			nfi.NumberDecimalSeparator = ".";

			prg.Begin ();
			try {
				prg.SetText ("Zjišťuji data...");
				prg.Begin (0, setting.RegistrationColl.Count);
				DataTable resultDataTable = null;

				// The tables of all registrations are merged into the first one; with no
				// registrations, resultDataTable stays null and the writers get null.
				foreach (CRegistration reg in setting.RegistrationColl) {
					i++;
					prg.SetText (String.Format ("Exportuji {0}", reg));
					DataTable rowDataTable = reg.Values.GetDataTable (setting.DatBeginValid, setting.DatBegin, setting.DatEndValid, setting.DatEnd);

					// Konverze chybové hodnoty, ISKO2 neumí s textem rozlišit záporné číslo od nastaveného příznak chyby.
					foreach (DataRow row in rowDataTable.Rows) {
						// Same sign conversion of error codes as in the ISKO2 export, done here on
						// the table that is exported.
						if (Convert.ToInt32 (row["id_value_type"]) == errorValueId) {
							int value = Convert.ToInt32 (row["data"]);
							if (DataErrorCodeColl.ContainsId (value))
								row["data"] = -value;
						}
					}

					// Zajistím, aby výsledek exportu obsahoval všechny sloupce.
					setting.ExtraDataColl.ExpandColumn (rowDataTable);

					// Updatuji metadata registrace s daty
					reg.UpdateMetadata (setting.ExtraDataColl, rowDataTable);
					// Updatuji metadata měřícího programu
					reg.RegistrationColl.MeasuringProgram.UpdateMetadata (setting.ExtraDataColl, rowDataTable);
					
					if (resultDataTable == null)
						resultDataTable= rowDataTable;
					else {
						foreach (DataRow row in rowDataTable.Rows)
							resultDataTable.Rows.Add (row.ItemArray);
					}
					prg.StepTo (i);
				}
				
				switch (setting.ExportFileType) {
					case ExportFileTypeEnum.AsCSV:
						ExportToCSV (setting, resultDataTable);
						break;
					case ExportFileTypeEnum.AsDBF:
						ExportToDBF (setting, resultDataTable);
						break;
					case ExportFileTypeEnum.AsXLS:
						ExportToXLS (setting, resultDataTable);
						break;
				}
			} catch (ThreadAbortException) {
				return;
			} catch (ThreadInterruptedException) {
				return;
			} catch (Exception ex) {
				// Chyba v databázi, nelze pokračovat.
				par[2] = ex;
			} finally {
				if (prg != null)
					prg.End ();
			}
		}


		private static void ExportToCSV (CExportAllSetting setting, DataTable table)
		{
			using Stream fsout = new FileStream (setting.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
			using StreamWriter writer = new StreamWriter (fsout, setting.Encoding);
			
			foreach (DataColumn column in table.Columns)
				writer.Write (column.ColumnName + ";");
			writer.WriteLine ();

			foreach (DataRow row in table.Rows) {
				foreach (DataColumn column in table.Columns) {
					// The data column is written with a fixed number format, but in the current
					// culture, so the decimal separator can be a comma, unlike the ISKO2 file.
					if (column.ColumnName.ToUpper () == "DATA")
						writer.Write ("\"" + Convert.ToDouble (row[column]).ToString ("0.#####0") + "\";");
					else
						writer.Write ("\"" + row[column].ToString () + "\";");
				}
				writer.WriteLine ();
			}
			
			writer.Close ();
			fsout.Close ();
		}

		private static void ExportToDBF (CExportAllSetting setting, DataTable table)
		{
			DataTable tableInfo = new DataTable ();
			tableInfo.Columns.AddRange (new System.Data.DataColumn[] {new System.Data.DataColumn ("ColumnName"), new System.Data.DataColumn ("DataType"), new System.Data.DataColumn ("ColumnSize"), new System.Data.DataColumn ("NumericPrecision"), new System.Data.DataColumn ("NumericScale")});

			foreach (System.Data.DataColumn currCol in table.Columns) {
				// Text columns get 254 characters; other columns take MaxLength, which is -1 for
				// non-text columns.
				tableInfo.Rows.Add (new object[] { currCol.ColumnName, currCol.DataType, (currCol.DataType.Name == "String" ? 254 : currCol.MaxLength), currCol.MaxLength, 4});
			}

			IDEA.DBFSupport.CDBFFile dbf = new IDEA.DBFSupport.CDBFFile (tableInfo);
			dbf.FileName = setting.FileName;
			dbf.Create (true);		// Při exportu souboru se většinou nepoužívá file buffering.
			dbf.Encoding = setting.Encoding;

			foreach (System.Data.DataRow row in table.Rows) {
				dbf.AppendValues (row.ItemArray);
			}

			dbf.Close ();
		}


		private static void ExportToXLS (CExportAllSetting setting, DataTable table)
		{
			C1.C1Excel.C1XLBook book = C1ExcelExtender.DataTable2ExcelBook (table, null, null, true);
			
			// An old file is deleted first so Save does not fail on an existing file; File.Delete
			// does nothing if none exists.
			File.Delete (setting.FileName);
			book.Save (setting.FileName);
		}

		#endregion
		
		
		#region Navázané konfigurační soubory
		private string GetConfigurationFile ()
		{
			// The config name follows the metadata name, so each metadata file has its own import
			// rules.
			return m_DataDirectory + "\\" + m_Metadata + "." + ConfigurationFileExtension;
		}
		
		internal ImportRulesCSV ImportRulesCSV { get; }

		internal ImportRulesHromadny ImportRulesHromadny { get; }

		internal ImportRulesSrazky ImportRulesSrazky { get; }
		#endregion
		
		
		#region Mapy (mapy zkratek)
		public Hashtable GetComponentAbbrevColl ()
		{
			return MeasuringProgramColl.GetComponentAbbrevColl ();
		}

		public Hashtable GetMeasMethodAbbrevColl ()
		{
			return MeasuringProgramColl.GetMeasMethodAbbrevColl ();
		}

		public Hashtable GetMeasPrgAbbrevColl ()
		{
			return MeasuringProgramColl.GetMeasPrgAbbrevColl ();
		}
		#endregion
		
		
		#region Métody určené pro okno Heat Map
		public static DateTime FirstDayOfLastMonth
		{
			get {
				DateTime lastMonthInDatetime = DateTime.Today.AddMonths (-1);
				return new DateTime (lastMonthInDatetime.Year, lastMonthInDatetime.Month, 1);
			}
		}

		public static DateTime LastDayOfLastMonth
		{
			get {
				DateTime dt = FirstDayOfLastMonth;
				dt = dt.AddMonths (1);
				return dt.AddDays (-1);
			}
		}
		#endregion
		
		
		#region Adresář pro export
		public string ExportDirectory
		{
			get {
				return m_ExportDirectory;
			}
			set {
				m_ExportDirectory = value.Trim ();
			}
		}
		#endregion


		#region První start a hláška o nastavení
		/// <summary>
		/// Pokud se aplikace startuje poprvé nebo je nastavená železná konfigurace.
		/// </summary>
		public bool IsFirstStart
		{
			get {
				return m_IsFirstStart;
			}
		}


		/// <summary>
		/// Informuje zda není vypnuté okno s národním nastavením desetinného čísla.
		/// </summary>
		public bool IsImportWarningEnable
		{
			get {
				return m_IsImportWarningEnable;
			}
			set {
				m_IsImportWarningEnable = value;
			}
		}
		#endregion


		#region ShrinkFlexGrid
		/// <summary>
		/// Upraví FlexGrid na jeho skutečnou velikost (maže přebytečný sloupce, řádky zůstávají necháme to na uživateli).
		/// </summary>
		internal static void ShrinkFlexGrid(C1.Win.C1FlexGrid.C1FlexGrid flexGrid)
		{
			// "|" evaluates both sides, so Rows[0] is read only once there are at least two rows.
			if (flexGrid.Cols.Count <= 1 | flexGrid.Rows.Count <= 1)
				return;	// Upravujou se prvky kolekce, takže 1. musí existovat.
		
			int newColCount = flexGrid.Cols.Count;

			// Redukce sloupců
			for (int col = flexGrid.Cols.Count - 1; col >= 0; col--) {
				if (! string.IsNullOrEmpty (Convert.ToString (flexGrid.Rows[0][col]).Trim ()))
					break;

				newColCount = col;
			}
			flexGrid.Cols.Count = newColCount;
		}
		#endregion


		#region Get column name (zkratka pro názvy sloupců v excelu)
		/// <summary>
		/// Převádí číslo na znak, jedno až x-písmenný. 0 => A, 26 => AA, 52 => BA, ....
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>Jméno sloupce</returns>
		internal static string GetColName(int index)
		{
			// Bijective base 26: 26 gives div 1 → "A" + "A" = "AA"; 52 gives div 2 → "B" + "A" =
			// "BA". Negative indexes give characters outside A–Z.
			int div = index / 26;
			if (div > 0)
				return GetColName(div - 1) + (char)(index % 26 + 65);
			else
				return string.Empty + (char)(index % 26 + 65);
		}		
		#endregion


		#region MetadataFilename
		private string GetMetadataFilename ()
		{
			return GetMetadataFilename (m_Metadata);
		}

		/// <summary>
		/// Vrátí název souboru včetně jeho adresáře
		/// </summary>
		private string GetMetadataFilename (string filename)
		{
			return m_DataDirectory + "\\" + filename + "." + MetadataFilesExtension;
		}
		#endregion

		public const int SupportedDataVersion = conSupportedDataVersion;
		public const string ConfigurationFileExtension = "config";

		// Metadata
		public const string MetadataFilesExtension = "mat";

		// Definice formátů exportu do ISKO2 formátu.
		// Export do ISKO2 formátu.
		public const string ExportISKO2FileExtension = "isko2";
		public const string ExportFileIdentifier = ";ISKO2 NATIVE DATA FORMAT";
		public const string PrefixIdentifier = ";PREFIX: ";
		public const string SignaturePrefix = ";SHA1 SIGNATURE: ";
		public const string SHA1Salt = "<SHA1_SALT>";

		// Metadata aplikace.
		public string MetadataDescription
		{
			get;
			private set;
		} = string.Empty;

		public string MATName
		{
			get;
			private set;
		} = string.Empty;
	}
}
