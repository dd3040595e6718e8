using System;

namespace ManualDataImporter
{
	/// <summary>
	/// Nastavení exportu do ISKO2.
	/// </summary>
	public class CExportISKO2Setting
	{
		public enum ExportISKO2DataRestrictionType
		{
			// Jen změněná data (changed).
			ChangedOnly,
			// Všechna data.
			AllData
		}

		public ExportISKO2DataRestrictionType ExportISKO2DataRestriction { get; set; } = ExportISKO2DataRestrictionType.ChangedOnly;

		public bool DatBeginValid { get; set; }

		public DateTime DatBegin { get; set; }

		public bool DatEndValid { get; set; }

		public DateTime DatEnd { get; set; }

		/// <summary>
		/// Exportované registrace; null = všechny.
		/// </summary>
		public CRegistrationColl RegistrationColl { get; set; }

		public string FileName { get; set; } = string.Empty;

		/// <summary>
		/// Po exportu nastavit exportovaným záznamům příznak exportu (a zrušit příznak změny).
		/// </summary>
		public bool SetExportFlag { get; set; }
	}
}
