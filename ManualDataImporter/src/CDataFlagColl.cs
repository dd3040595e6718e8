using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce příznaků (flagů) dat. Flagy hodnoty se ukládají jako zkratky (Abbrev) oddělené
	/// čárkou; importované soubory je mohou mít i jako čísla (IdentifierInt).
	/// </summary>
	public class CDataFlagColl : IEnumerable
	{
		private const string xmlKeyCollection = "DataFlagColl";
		private const string xmlKeyItem = "DataFlag";
		// Kategorie chybových flagů (hodnota s takovým flagem je chybná).
		private const string conErrorCategory = "I";

		/// <summary>
		/// Oddělovače flagů v textu.
		/// </summary>
		public static readonly char[] Separators = new char[] {',', ';', ' '};

		private List<CDataFlag> m_ItemColl = new List<CDataFlag> ();

		public CDataFlagColl (XmlNode node)
		{
			XmlNode collNode = node.SelectSingleNode (xmlKeyCollection);
			if (collNode == null)
				throw new XMLTagMissingException (xmlKeyCollection);

			foreach (XmlNode itemNode in collNode.SelectNodes (xmlKeyItem))
				m_ItemColl.Add (new CDataFlag (itemNode));
		}

		public IEnumerator GetEnumerator ()
		{
			return m_ItemColl.GetEnumerator ();
		}

		/// <summary>
		/// Flag se zkratkou abbrev, jinak null.
		/// </summary>
		public CDataFlag this[string abbrev]
		{
			get { return m_ItemColl.Find (item => item.Abbrev == abbrev); }
		}

		/// <summary>
		/// Flag s číslem id, jinak null.
		/// </summary>
		public CDataFlag GetForIdentifierInt (int id)
		{
			return m_ItemColl.Find (item => item.IdentifierInt == id);
		}

		/// <summary>
		/// Flagy (zkratky nebo znaky IdentifierChar) převede na čísla, např. "REC,X" na "780,X":
		/// neznámý flag zůstane, jak je; prázdné části se vynechají.
		/// </summary>
		public string GetFlagsAsInts (string flags)
		{
			return ConvertFlags (flags, text => {
				CDataFlag flag = this[text] ?? m_ItemColl.Find (item => item.IdentifierChar == text);
				return flag == null ? text : flag.IdentifierInt.ToString ();
			});
		}

		/// <summary>
		/// Čísla flagů převede na zkratky, např. "780;1" na "REC,NV"; neznámé číslo nebo text
		/// zůstane, jak je (Contains ho pak odmítne); prázdné části se vynechají.
		/// </summary>
		public string GetFlagsAsAbbrevs (string flags)
		{
			return ConvertFlags (flags, text => {
				int id;
				CDataFlag flag = int.TryParse (text, out id) ? GetForIdentifierInt (id) : null;
				return flag == null ? text : flag.Abbrev;
			});
		}

		private static string ConvertFlags (string flags, Func<string, string> convert)
		{
			List<string> result = new List<string> ();
			foreach (string text in (flags ?? string.Empty).Split (Separators, StringSplitOptions.RemoveEmptyEntries))
				result.Add (convert (text));
			return string.Join (",", result.ToArray ());
		}

		/// <summary>
		/// Jsou všechny neprázdné položky zkratkami známých flagů?
		/// </summary>
		public bool Contains (string[] abbrevs)
		{
			return Array.TrueForAll (abbrevs, abbrev => abbrev.Length == 0 || this[abbrev] != null);
		}

		/// <summary>
		/// Je mezi zkratkami některý chybový flag (kategorie "I")?
		/// </summary>
		public bool ContainsAnyErrorFlag (string[] abbrevs)
		{
			return Array.Exists (abbrevs, abbrev => this[abbrev] != null && this[abbrev].Category == conErrorCategory);
		}
	}
}
