/*
 * Builds the measuring programs from the MeasuringProgramColl child element, and each program
 * builds its own registrations; a missing element throws XMLTagMissingException. The private
 * Registrations sequence flattens all programs' registrations into one stream, which is used for
 * saving, the unsaved-data check, clearing caches, the abbreviation sets and the registration
 * lookup. ExtraDataColl is static, so its columns build up across every loaded instance until
 * ClearExtraDataColl replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce měřicích programů metadat; přes ni se ukládají a ruší cache hodnot všech registrací.
	/// </summary>
	public class CMeasuringProgramColl : IEnumerable
	{
		private const string xmlKeyCollection = "MeasuringProgramColl";
		private const string xmlKeyItem = "MeasuringProgram";

		private List<CMeasuringProgram> m_ItemColl = new List<CMeasuringProgram> ();

		public CMeasuringProgramColl (XmlNode node, CApplication application)
		{
			Application = application;

			XmlNode collNode = node.SelectSingleNode (xmlKeyCollection);
			if (collNode == null)
				throw new XMLTagMissingException (xmlKeyCollection);

			foreach (XmlNode itemNode in collNode.SelectNodes (xmlKeyItem))
				m_ItemColl.Add (new CMeasuringProgram (itemNode, this));
		}

		/// <summary>
		/// Sloupce doplňujících údajů všech měřicích programů načtených metadat.
		/// </summary>
		public static CExtraDataColl ExtraDataColl { get; private set; } = new CExtraDataColl ();

		public static void ClearExtraDataColl ()
		{
			ExtraDataColl = new CExtraDataColl ();
		}

		public CApplication Application { get; private set; }

		public IEnumerator GetEnumerator ()
		{
			return m_ItemColl.GetEnumerator ();
		}

		/// <summary>
		/// Yields lazily, program by program in load order and then registration by registration,
		/// so GetRegistration returns the first match in that order.
		/// </summary>
		private IEnumerable<CRegistration> Registrations
		{
			get {
				foreach (CMeasuringProgram measuringProgram in m_ItemColl)
					foreach (CRegistration registration in measuringProgram.RegistrationColl)
						yield return registration;
			}
		}

		#region Hodnoty registrací
		public void SaveAllData ()
		{
			foreach (CRegistration registration in Registrations)
				registration.Values.SaveAllData ();
		}

		/// <summary>
		/// Stops at the first registration with unsaved values and gives false when there are no
		/// registrations.
		/// </summary>
		public bool IsUnsavedData
		{
			get {
				foreach (CRegistration registration in Registrations) {
					if (registration.Values.IsUnsavedData)
						return true;
				}
				return false;
			}
		}

		public void ClearCache ()
		{
			foreach (CRegistration registration in Registrations)
				registration.ClearCache ();
		}
		#endregion

		#region Mapy zkratek (klíč i hodnota je zkratka)
		/// <summary>
		/// The Hashtable serves as a set, so a component abbreviation shared by several
		/// registrations appears only once, as both key and value.
		/// </summary>
		public Hashtable GetComponentAbbrevColl ()
		{
			Hashtable result = new Hashtable ();
			foreach (CRegistration registration in Registrations)
				result[registration.ComponentAbbrev] = registration.ComponentAbbrev;
			return result;
		}

		public Hashtable GetMeasMethodAbbrevColl ()
		{
			Hashtable result = new Hashtable ();
			foreach (CRegistration registration in Registrations)
				result[registration.MeasMethodAbbrev] = registration.MeasMethodAbbrev;
			return result;
		}

		/// <summary>
		/// Built from the programs rather than from Registrations, so programs without
		/// registrations are included.
		/// </summary>
		public Hashtable GetMeasPrgAbbrevColl ()
		{
			Hashtable result = new Hashtable ();
			foreach (CMeasuringProgram measuringProgram in m_ItemColl)
				result[measuringProgram.Abbrev] = measuringProgram.Abbrev;
			return result;
		}
		#endregion

		#region Hledání registrace
		/// <summary>
		/// První registrace programu measPrg (zkratka) s daným pořadím paralelního měření, metodou
		/// a složkou (zkratky, rozlišují se malá a velká písmena); s onlyVirtual jen virtuální.
		/// Null, když žádná neodpovídá.
		/// </summary>
		public CRegistration GetRegistration (string measPrg, int parallelOrder, string method, string component, bool onlyVirtual)
		{
			// A null interval matches any sampling interval.
			return GetRegistration (measPrg, parallelOrder, method, component, null, onlyVirtual);
		}

		/// <summary>
		/// Jako předchozí, a navíc se stejným intervalem vzorkování (null = libovolný).
		/// </summary>
		public CRegistration GetRegistration (string measPrg, int parallelOrder, string method, string component, CInterval samplingInterval, bool onlyVirtual)
		{
			foreach (CRegistration registration in Registrations) {
				// Intervals are compared by their normalized text, so "60min" and "1h" do not
				// match, while "1 h" and "1h" both give "1h" and do. When onlyVirtual is false,
				// both virtual and non-virtual registrations pass.
				if (registration.RegistrationColl.MeasuringProgram.Abbrev == measPrg
					&& registration.ParallelOrder == parallelOrder
					&& registration.MeasMethodAbbrev == method
					&& registration.ComponentAbbrev == component
					&& (samplingInterval == null || registration.SamplingInterval.ToString () == samplingInterval.ToString ())
					&& (! onlyVirtual || registration.IsVirtual))
					return registration;
			}
			return null;
		}
		#endregion
	}
}
