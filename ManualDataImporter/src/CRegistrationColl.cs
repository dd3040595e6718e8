using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce registrací: registrace jednoho měřicího programu, nebo libovolný výběr registrací
	/// (pak MeasuringProgram je null).
	/// </summary>
	public class CRegistrationColl : IEnumerable
	{
		private const string xmlKeyCollection = "RegistrationColl";
		private const string xmlKeyItem = "Registration";

		private List<CRegistration> m_ItemColl = new List<CRegistration> ();

		public CRegistrationColl ()
		{
		}

		internal CRegistrationColl (XmlNode node, CMeasuringProgram measuringProgram)
		{
			MeasuringProgram = measuringProgram;

			XmlNode collNode = node.SelectSingleNode (xmlKeyCollection);
			if (collNode == null)
				throw new XMLTagMissingException (xmlKeyCollection);

			foreach (XmlNode itemNode in collNode.SelectNodes (xmlKeyItem))
				m_ItemColl.Add (new CRegistration (itemNode, this));
		}

		/// <summary>
		/// Sloupce doplňujících údajů všech registrací načtených metadat.
		/// </summary>
		public static CExtraDataColl ExtraDataColl { get; private set; } = new CExtraDataColl ();

		public static void ClearExtraDataColl ()
		{
			ExtraDataColl = new CExtraDataColl ();
		}

		public CMeasuringProgram MeasuringProgram { get; private set; }

		public void Add (CRegistration registration)
		{
			m_ItemColl.Add (registration);
		}

		public void Clear ()
		{
			m_ItemColl.Clear ();
		}

		public int Count
		{
			get { return m_ItemColl.Count; }
		}

		/// <summary>
		/// Je v kolekci registrace se stejným Id?
		/// </summary>
		public bool Exists (CRegistration registration)
		{
			return m_ItemColl.Exists (item => item.Id == registration.Id);
		}

		/// <summary>
		/// Id registrací oddělená čárkou, pro SQL "id_registration in (…)".
		/// </summary>
		public string GetInClause ()
		{
			return string.Join (",", m_ItemColl.ConvertAll (item => item.Id.ToString ()).ToArray ());
		}

		public void ClearCache ()
		{
			foreach (CRegistration registration in m_ItemColl)
				registration.ClearCache ();
		}

		public IEnumerator GetEnumerator ()
		{
			return m_ItemColl.GetEnumerator ();
		}
	}
}
