using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Xml;
using IDEA.Library;

namespace ManualDataImporter
{
	/// <summary>
	/// Registrace: jedna měřená veličina (složka) měřicího programu danou metodou, s pořadím
	/// paralelního měření a intervalem vzorkování. Její hodnoty drží Values.
	/// </summary>
	public class CRegistration
	{
		// Nejmenší datum, které přijme DateTimePicker.
		private static readonly DateTime conMinActiveFrom = new DateTime (1900, 1, 1);

		private Hashtable m_ExtraData;

		internal CRegistration (XmlNode node, CRegistrationColl registrationColl)
		{
			RegistrationColl = registrationColl;
			try {
				Id = Convert.ToInt32 (node.Attributes["Id"].Value);
				Name = node.Attributes["Name"].Value.Trim ();
				ComponentAbbrev = node.Attributes["ComponentAbbrev"].Value.Trim ();
				MeasMethodAbbrev = node.Attributes["MeasMethodAbbrev"].Value.Trim ();
				ParallelOrder = node.GetAttribute ("ParallelOrder", 1);
				SamplingInterval = new CInterval (node.Attributes["SamplingInterval"].Value);
				TimeSeriesType = registrationColl.MeasuringProgram.MeasuringProgramColl.Application.TimeSeriesTypeColl[Convert.ToInt32 (node.Attributes["IdTimeSeriesType"].Value)];
				IsFlag = node.GetAttribute ("IsFlag", false);
				IsVirtual = node.GetAttribute ("IsVirtual", false);
				XmlAttribute activeFrom = node.Attributes["ActiveFrom"];
				ActiveFrom = activeFrom == null ? conMinActiveFrom : DateTime.ParseExact (activeFrom.Value.Trim (), "yyyy-MM-dd", CultureInfo.InvariantCulture);
			} catch {
				throw new XMLAtributeMissingException (node.Name);
			}
			if (TimeSeriesType == null || ActiveFrom < conMinActiveFrom)
				throw new XMLAtributeMissingException (node.Name);

			m_ExtraData = CRegistrationColl.ExtraDataColl.Load (node);
			Values = new CValues (this);
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		public string ComponentAbbrev { get; private set; }

		public string MeasMethodAbbrev { get; private set; }

		internal int ParallelOrder { get; private set; }

		public CInterval SamplingInterval { get; private set; }

		public CTimeSeriesType TimeSeriesType { get; private set; }

		/// <summary>
		/// Smí mít hodnoty flagy?
		/// </summary>
		public bool IsFlag { get; private set; }

		/// <summary>
		/// Virtuální registrace (hodnoty se nezískávají měřením).
		/// </summary>
		internal bool IsVirtual { get; private set; }

		/// <summary>
		/// Počátek platnosti, nejdříve 1.1.1900.
		/// </summary>
		public DateTime ActiveFrom { get; private set; }

		/// <summary>
		/// Kolekce měřicího programu, do které registrace patří.
		/// </summary>
		public CRegistrationColl RegistrationColl { get; private set; }

		public CValues Values { get; private set; }

		public void ClearCache ()
		{
			Values.ClearCache ();
		}

		/// <summary>
		/// Do exportované tabulky zapíše doplňující údaje registrace (sloupce z extraDataColl).
		/// </summary>
		public void UpdateMetadata (CExtraDataColl extraDataColl, DataTable table)
		{
			extraDataColl.UpdateTable (m_ExtraData, table);
		}

		public override string ToString ()
		{
			return Name;
		}
	}
}
