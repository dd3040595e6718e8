using System;
using System.Text;

namespace ManualDataImporter
{
	public enum ExportFileTypeEnum
	{
		AsCSV,
		AsDBF,
		AsXLS
	}

	/// <summary>
	/// Nastavení exportu v univerzálním tvaru.
	/// </summary>
	public class CExportAllSetting
	{
		public CRegistrationColl RegistrationColl { get; set; } = new CRegistrationColl ();

		public bool DatBeginValid { get; set; }

		public DateTime DatBegin { get; set; }

		public bool DatEndValid { get; set; }

		public DateTime DatEnd { get; set; }

		/// <summary>
		/// Doplňující sloupce, které export přidá k hodnotám.
		/// </summary>
		public CExtraDataColl ExtraDataColl { get; set; } = new CExtraDataColl ();

		public ExportFileTypeEnum ExportFileType { get; set; }

		public string FileName { get; set; } = string.Empty;

		public Encoding Encoding { get; set; } = Encoding.GetEncoding (1250);
	}
}
