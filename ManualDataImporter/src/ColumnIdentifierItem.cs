/*
 * Stores one column mapping: a fixed name, description and default column name, plus a column name
 * that can be changed, loaded or saved. Save writes an element named after Name with a columnName
 * attribute, and Load reads that attribute back from such an element.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ManualDataImporter
{
	internal class ColumnIdentifierItem
	{
		private const string xmlAttrColumnName = "columnName";

		public readonly string Name;
		public readonly string Description;
		public readonly string DefaultColumnName;
		
		private string _ColumnName;

		public ColumnIdentifierItem(string name, string description, string defaultColumnName)
		{
			this.Name = name;
			this.Description = description;
			this.DefaultColumnName = defaultColumnName;
			this.SetDefaultColumnName();
		}

		public string ColumnName
		{
			get { return this._ColumnName; }
			// Column names are stored upper case; a null value throws here.
			set { this._ColumnName = value.ToUpper(); }
		}

		public void SetDefaultColumnName() {
			// Runs in the constructor, so DefaultColumnName must not be null.
			this.ColumnName = this.DefaultColumnName;
		}

		public void Load(System.Xml.XmlNode sourceNode) {
			// A null node keeps the current column name, while an element without the columnName
			// attribute throws.
			if (sourceNode != null)
				this.ColumnName = sourceNode.Attributes[xmlAttrColumnName].Value;
		}
		
		public void Save(System.Xml.XmlNode targetNode) {
			// The element is named after Name, so Name must be a valid XML element name.
			System.Xml.XmlNode node = targetNode.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element,
				this.Name, String.Empty);

			System.Xml.XmlAttribute attr;
			
			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttrColumnName);
			attr.Value = this.ColumnName;
			node.Attributes.Append(attr);

			targetNode.AppendChild(node);
		}

	}
}
