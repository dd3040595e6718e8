/*
 * Reads and writes a set of import settings as one child XML element: the last imported file, a
 * switch for identifying flags by abbreviation, and four rule collections. Load looks up the
 * element named by the subclass's Name; if it is absent, every default stays as constructed.
 * Otherwise Load reads the two attributes and then has each collection load itself, handing the
 * error-code and flag collections to the two rules that need them. Save builds a fresh element
 * with the same attributes and children and appends it to the given node. Subclasses differ only
 * in element name and in the column identifiers their constructors seed.
 */
using System;
using System.Xml;

namespace ManualDataImporter
{
	internal abstract class ImportRules
	{
		#region const
		const string XML_ATTR_LAST_IMPORTED_FILE = "LastImportedFile";
		#endregion
				
		const string XML_IDENTIFY_FLAG_BY_ABBREV = "IdentifyFlagByAbbrev";

		public String LastImportedFile{get;set;}=String.Empty;
		/// <summary>
		/// Used both as the XPath that Load selects and as the element name Save creates, so it
		/// must be a valid XML element name.
		/// </summary>
		protected abstract string Name{get;}
		
		protected ImportRules()
		{
			// Runs before any subclass constructor, so the collections already exist when
			// subclasses add their default identifiers.
			DateTranslateRule = new DateTranslateRule();
			ValueTranslateRuleColl = new ValueTranslateRuleColl();
			ColumnIdentifierColl = new ColumnIdentifierColl();
			ValueSubstituteRuleColl = new ValueSubstituteRuleColl();
			IdentifyFlagByAbbrev = false;
		}

		internal DateTranslateRule DateTranslateRule { get; }
		internal ValueTranslateRuleColl ValueTranslateRuleColl { get; }
		internal ColumnIdentifierColl ColumnIdentifierColl { get; }
		internal ValueSubstituteRuleColl ValueSubstituteRuleColl { get; }
		
		internal bool IdentifyFlagByAbbrev { get; set; }

		public void Load(XmlNode node, CDataErrorCodeColl dataErrorCodeColl, CDataFlagColl dataFlagColl)
		{
			// A missing element is not an error: the method returns early and keeps all defaults.
			XmlNode importRules = node.SelectSingleNode(Name);
			if (importRules == null)
				return;
			XmlAttribute attr = importRules.Attributes[XML_ATTR_LAST_IMPORTED_FILE];
			if (attr != null)
				LastImportedFile = attr.Value;

			attr = importRules.Attributes[XML_IDENTIFY_FLAG_BY_ABBREV];
			// Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding
			// whitespace; any other text throws FormatException.
			if (attr != null)
				IdentifyFlagByAbbrev = Convert.ToBoolean(attr.Value);

			DateTranslateRule.Load(importRules);
			ValueTranslateRuleColl.Load(importRules, dataErrorCodeColl);
			ColumnIdentifierColl.Load(importRules);
			ValueSubstituteRuleColl.Load(importRules, dataFlagColl);
		}

		public void Save(XmlNode node)
		{
			XmlNode importRules = node.OwnerDocument.CreateNode(XmlNodeType.Element, Name, string.Empty);

			XmlAttribute attr = node.OwnerDocument.CreateAttribute(XML_ATTR_LAST_IMPORTED_FILE);
			attr.Value = LastImportedFile;
			importRules.Attributes.Append(attr);

			attr = node.OwnerDocument.CreateAttribute(XML_IDENTIFY_FLAG_BY_ABBREV);
			// Writes "True" or "False", which the Load call above reads back.
			attr.Value = Convert.ToString(IdentifyFlagByAbbrev);
			importRules.Attributes.Append(attr);

			DateTranslateRule.Save(importRules);
			ValueTranslateRuleColl.Save(importRules);
			ColumnIdentifierColl.Save(importRules);
			ValueSubstituteRuleColl.Save(importRules);

			node.AppendChild(importRules);
		}
	}

	internal class ImportRulesHromadny:ImportRules
	{
		public ImportRulesHromadny()
		{
			ColumnIdentifierColl.Add("dateIdentifier", "Identifikátor sloupce s datumem a časem", "EXP");
			ColumnIdentifierColl.Add("flagIdentifier", "Suffix sloupců s flagy", "_FLAG");
			ColumnIdentifierColl.Add("flagAllIdentifier", "Identifikátor sloupce s flagy pro celý řádek", "FLAG_ALL");
			ColumnIdentifierColl.Add("measMethodIdentifier", "Identifikátor sloupce s metodou měření", "TYP");
			ColumnIdentifierColl.Add("measPrgIdentifier", "Identifikátor sloupce s měřicím programem", "MP");
			ColumnIdentifierColl.Add("parallelOrderIdentifier", "Identifikátor sloupce paralelního měření", "PM");
			IdentifyFlagByAbbrev = false;
		}
		protected override string Name=> "ImportRulesHromadny";
	}

	internal class ImportRulesSrazky: ImportRules
	{
		public ImportRulesSrazky()
		{
			ColumnIdentifierColl.Add("dateIdentifier", "Identifikátor sloupce s datumem a časem", "EXP");
			ColumnIdentifierColl.Add("flagIdentifier", "Suffix sloupců s flagy", "_FLAG");
			ColumnIdentifierColl.Add("flagAllIdentifier", "Identifikátor sloupce s flagy pro celý řádek", "FLAG_ALL");
			ColumnIdentifierColl.Add("measPrgIdentifier", "Identifikátor sloupce s měřicím programem", "MP");
			ColumnIdentifierColl.Add("parallelOrderIdentifier", "Identifikátor sloupce paralelního měření", "PM");
			ColumnIdentifierColl.Add("samplingIntervalIdentifier", "Identifikátor sloupce s intervalem odběru vzorků", "SI");
			IdentifyFlagByAbbrev = false;
		}
		protected override string Name=> "ImportRulesSrazky";
	}

	internal class ImportRulesCSV: ImportRules
	{
		public ImportRulesCSV()
		{
			// Leaves the CSV rules with no column identifiers after construction.
			ColumnIdentifierColl.Clear();
		}
		protected override string Name => "ImportRulesCSV";
	}
}
