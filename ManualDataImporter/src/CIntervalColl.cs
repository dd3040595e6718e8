using System;
using System.Collections;

namespace ManualDataImporter
{
	/// <summary>
	/// Intervaly vzorkování, které mají registrace všech měřicích programů.
	/// </summary>
	public class CIntervalColl
	{
		private Hashtable m_ItemColl = new Hashtable ();

		public CIntervalColl (CMeasuringProgramColl measuringProgramColl)
		{
			foreach (CMeasuringProgram measuringProgram in measuringProgramColl)
				foreach (CRegistration registration in measuringProgram.RegistrationColl)
					m_ItemColl[registration.SamplingInterval.ToString ()] = registration.SamplingInterval;
		}

		/// <summary>
		/// Má některá registrace interval zapsaný textem value ("1 h" je totéž co "1h")?
		/// Neplatný text vyhodí FormatException jako konstruktor CInterval.
		/// </summary>
		public bool ContainsValue (string value)
		{
			return m_ItemColl.ContainsKey (new CInterval (value).ToString ());
		}
	}
}
