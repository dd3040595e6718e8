using System;
using System.Xml;
using IDEA.Library;

namespace ManualDataImporter
{
	/// <summary>
	/// Typ časové řady: pravidelná, nebo náhodná (IsRandom, jednotlivé hodnoty v libovolném čase).
	/// </summary>
	public class CTimeSeriesType
	{
		public CTimeSeriesType (XmlNode node)
		{
			try {
				Id = Convert.ToInt32 (node.Attributes["Id"].Value);
				IsRandom = node.GetAttribute ("IsRandom", false);
			} catch {
				throw new XMLAtributeMissingException (node.Name);
			}
		}

		internal int Id { get; private set; }

		public bool IsRandom { get; private set; }
	}
}
