/*
 * Builds one measuring program from its XML element: it reads the Abbrev and Name attributes,
 * loads the program's ExtraData items, adding their columns to the static
 * CMeasuringProgramColl.ExtraDataColl and keeping their values, and then builds the registrations,
 * which get this program as their owner. Later, UpdateMetadata writes the kept values into an
 * export table.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Měřicí program se svými registracemi.
	/// </summary>
	public class CMeasuringProgram
	{
		private Hashtable m_ExtraData;

		internal CMeasuringProgram (XmlNode node, CMeasuringProgramColl measuringProgramColl)
		{
			MeasuringProgramColl = measuringProgramColl;
			// A missing Abbrev or Name attribute fails on null, and the catch rethrows that as
			// XMLAtributeMissingException naming the element.
			try {
				Abbrev = node.Attributes["Abbrev"].Value.Trim ();
				Name = node.Attributes["Name"].Value.Trim ();
			} catch {
				throw new XMLAtributeMissingException (node.Name);
			}
			m_ExtraData = CMeasuringProgramColl.ExtraDataColl.Load (node);
			RegistrationColl = new CRegistrationColl (node, this);
		}

		internal string Abbrev { get; private set; }

		internal string Name { get; private set; }

		public CMeasuringProgramColl MeasuringProgramColl { get; private set; }

		public CRegistrationColl RegistrationColl { get; private set; }

		/// <summary>
		/// Do exportované tabulky zapíše doplňující údaje programu (sloupce z extraDataColl).
		/// </summary>
		public void UpdateMetadata (CExtraDataColl extraDataColl, DataTable table)
		{
			extraDataColl.UpdateTable (m_ExtraData, table);
		}

		public override string ToString ()
		{
			return Abbrev + " - " + Name;
		}
	}
}
