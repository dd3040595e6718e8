using System;

namespace ManualDataImporter
{
	/// <summary>
	/// Co rušit: všechna data vybraných registrací (OnlyByRegistration), nebo data s daným
	/// příznakem exportu v rozsahu dat, případně jen vybraných registrací.
	/// </summary>
	public class CDeleteDataSetting
	{
		public CDeleteDataSetting ()
		{
		}

		/// <summary>
		/// Rušení všech dat registrací registrationColl.
		/// </summary>
		public CDeleteDataSetting (CRegistrationColl registrationColl)
		{
			RegistrationColl = registrationColl;
			OnlyByRegistration = true;
		}

		public bool OnlyByRegistration { get; set; }

		/// <summary>
		/// Registrace; mimo OnlyByRegistration null = všechny.
		/// </summary>
		public CRegistrationColl RegistrationColl { get; set; }

		public bool Exported { get; set; } = true;

		public bool DatBeginValid { get; set; }

		public DateTime DatBegin { get; set; }

		public bool DatEndValid { get; set; }

		public DateTime DatEnd { get; set; }
	}
}
