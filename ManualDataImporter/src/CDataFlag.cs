/*
 * Holds one error flag read from an XML node. The constructor reads the seven attributes Id,
 * Abbrev, Name, OrderFactor, Category, IdentifierChar and IdentifierInt, trimming the text ones,
 * and read-only properties expose them. ToString joins Abbrev and Name as 'Abbrev, Name'.
 */
using System;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Popisuje atrubuty jdonoho chybového příznaku.
	/// </summary>
	public class CDataFlag
	{
		private int _Id = -1;
		private string _Abbrev = String.Empty;
		private string _Name = String.Empty;
		private int _OrderFactor = -1;
		private string _Category = String.Empty;
		private string _IdentifierChar = String.Empty;
		private int _IdentifierInt = -1;
		
		// Kontruktor
		public CDataFlag (XmlNode node)
		{
			// A missing attribute or a non-numeric Id, OrderFactor or IdentifierInt is caught
			// here. It is rethrown as XMLAtributeMissingException naming the node, so the caller
			// never gets a half-filled flag.
			try {
				_Id = Convert.ToInt32 (node.Attributes["Id"].Value);
				_Abbrev = node.Attributes["Abbrev"].Value.Trim ();
				_Name = node.Attributes["Name"].Value.Trim ();
				_OrderFactor = Convert.ToInt32 (node.Attributes["OrderFactor"].Value);
				_Category = node.Attributes["Category"].Value.Trim ();
				_IdentifierChar = node.Attributes["IdentifierChar"].Value.Trim ();
				_IdentifierInt = Convert.ToInt32 (node.Attributes["IdentifierInt"].Value);
			} catch {
				throw new XMLAtributeMissingException (node.Name);
			}
		}

		public override string ToString ()
		{
            return string.Format("{0}, {1}", _Abbrev, _Name);
		}

		// Vlastnosti
		public int Id {
			get {return _Id; }
		}

		public string Abbrev {
			get {return _Abbrev; }
		}

		public string Name {
			get {return _Name; }
		}

		public int OrderFactor {
			get {return _OrderFactor; }
		}

		public string Category {
			get {return _Category; }
		}

		public string IdentifierChar {
			get {return _IdentifierChar; }
		}

		public int IdentifierInt {
			get {return _IdentifierInt; }
		}
	}
}
