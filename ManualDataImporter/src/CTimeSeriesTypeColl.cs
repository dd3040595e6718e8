using System;
using System.Collections;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce typů časových řad.
	/// </summary>
	public class CTimeSeriesTypeColl
	{
		private const string xmlKeyCollection = "TimeSeriesTypeColl";
		private const string xmlKeyItem = "TimeSeriesType";

		private Hashtable m_ItemColl = new Hashtable (5);

		public CTimeSeriesTypeColl (XmlNode node)
		{
			XmlNode collNode = node.SelectSingleNode (xmlKeyCollection);
			if (collNode == null)
				throw new XMLTagMissingException (xmlKeyCollection);

			foreach (XmlNode itemNode in collNode.SelectNodes (xmlKeyItem)) {
				CTimeSeriesType item = new CTimeSeriesType (itemNode);
				// A repeated Id makes Hashtable.Add throw.
				m_ItemColl.Add (item.Id, item);
			}
		}

		/// <summary>
		/// Null pro neznámé Id.
		/// </summary>
		internal CTimeSeriesType this[int id]
		{
			get { return m_ItemColl[id] as CTimeSeriesType; }
		}
	}
}
