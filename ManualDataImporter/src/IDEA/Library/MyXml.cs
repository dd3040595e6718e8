using System;
using System.Globalization;
using System.Xml;

namespace IDEA.Library
{
	/// <summary>
	/// Čtení atributů XML s výchozí hodnotou.
	/// </summary>
	public static class MyXml
	{
		/// <summary>
		/// Hodnota atributu jako bool ("True"/"False", jak ji zapisuje bool.ToString); chybí-li
		/// atribut, vrátí defaultValue. Jiný text vyhodí FormatException.
		/// </summary>
		public static bool GetAttribute (this XmlNode node, string name, bool defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			return attr == null ? defaultValue : Convert.ToBoolean (attr.Value.Trim ());
		}

		/// <summary>
		/// Hodnota atributu jako int; chybí-li atribut, vrátí defaultValue. Jiný text než celé
		/// číslo vyhodí FormatException.
		/// </summary>
		public static int GetAttribute (this XmlNode node, string name, int defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			return attr == null ? defaultValue : Convert.ToInt32 (attr.Value.Trim (), CultureInfo.InvariantCulture);
		}
	}
}
