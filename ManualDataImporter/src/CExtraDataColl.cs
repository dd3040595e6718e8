using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Sloupce s doplňujícími údaji. V metadatech je má měřicí program i registrace jako prvky
	/// &lt;ExtraData Name="…" Caption="…" Value="…"/&gt;; univerzální export do nich zapíše Value.
	/// </summary>
	public class CExtraDataColl : IEnumerable
	{
		private const string xmlKeyItem = "ExtraData";

		private List<CExtraDataColumn> m_ItemColl = new List<CExtraDataColumn> ();

		/// <summary>
		/// Přidá sloupec; sloupec se stejným jménem už v kolekci je, přidání se přeskočí.
		/// </summary>
		public void Add (CExtraDataColumn column)
		{
			if (! m_ItemColl.Exists (item => item.ColumnName == column.ColumnName))
				m_ItemColl.Add (column);
		}

		public IEnumerator GetEnumerator ()
		{
			return m_ItemColl.GetEnumerator ();
		}

		/// <summary>
		/// Přidá do tabulky chybějící sloupce kolekce (jako text, s popiskem).
		/// </summary>
		public void ExpandColumn (DataTable table)
		{
			foreach (CExtraDataColumn column in m_ItemColl) {
				if (! table.Columns.Contains (column.ColumnName))
					table.Columns.Add (column.ColumnName, typeof (string)).Caption = column.Caption;
			}
		}

		/// <summary>
		/// Načte prvky ExtraData uzlu node: sloupce přidá do kolekce, hodnoty vrátí (jméno → hodnota).
		/// </summary>
		internal Hashtable Load (XmlNode node)
		{
			Hashtable values = new Hashtable ();
			foreach (XmlNode itemNode in node.SelectNodes (xmlKeyItem)) {
				try {
					string name = itemNode.Attributes["Name"].Value.Trim ();
					XmlAttribute caption = itemNode.Attributes["Caption"];
					XmlAttribute value = itemNode.Attributes["Value"];
					Add (new CExtraDataColumn (name, caption == null ? name : caption.Value));
					values[name] = value == null ? string.Empty : value.Value;
				} catch {
					throw new XMLAtributeMissingException (itemNode.Name);
				}
			}
			return values;
		}

		/// <summary>
		/// Zapíše hodnoty values do všech řádků tabulky, ve sloupcích této kolekce, které tabulka má.
		/// </summary>
		internal void UpdateTable (Hashtable values, DataTable table)
		{
			foreach (CExtraDataColumn column in m_ItemColl) {
				if (values.ContainsKey (column.ColumnName) && table.Columns.Contains (column.ColumnName)) {
					foreach (DataRow row in table.Rows)
						row[column.ColumnName] = values[column.ColumnName];
				}
			}
		}
	}
}
