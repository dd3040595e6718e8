using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce informací o identifikaci sloupců
	/// </summary>

	class ColumnIdentifierColl : KeyedCollection<string, ColumnIdentifierItem>
	{
		private const string xmlKeyCollection = "ColumnIdentifierColl";

		/// <summary>
		/// Přidá nového člena do kolekce
		/// </summary> 
		/// <param name="name">Jméno člena</param> 
		/// <param name="description">Popis člena</param> 
		/// <param name="defaultColumnName">Implicitní název sloupce</param> 
		/// <returns>Instance přidaného člena</returns>
		public ColumnIdentifierItem Add(string name, string description, string defaultColumnName)
		{
			ColumnIdentifierItem item = new ColumnIdentifierItem(name, description, defaultColumnName);
			// Duplicate names throw, because Name is the collection key.
			this.Add(item);

			return item;
		}

		/// <summary>
		/// Naplní pole z XML
		/// </summary> 
		/// <param name="sourceNode">XmlNode zdrojového XML uzlu, ze kterého bude pole naplněno</param> 
		public void Load(XmlNode sourceNode)
		{
			// Only items already in the collection are loaded; XML elements for unknown names are
			// ignored, and items without an element keep their column name.
			XmlNode node = sourceNode.SelectSingleNode(xmlKeyCollection);
			if (node != null)
				foreach (ColumnIdentifierItem cid in this)
				{
					// Each item is looked up by an element named after its Name, so Name must be a
					// valid XML element name.
					cid.Load(node.SelectSingleNode(cid.Name));
				}
		}

		/// <summary>
		/// Uloží pole do XML
		/// </summary> 
		/// <param name="targetNode">XmlNode cílového XML dokumentu kam bude pole uloženo</param> 
		public void Save(XmlNode targetNode)
		{
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element,
				xmlKeyCollection, string.Empty);
			foreach (ColumnIdentifierItem cid in this)
			{
				cid.Save(node);
			}
			
			targetNode.AppendChild(node);
		}
		
		
		/// <summary>
		/// Items are keyed by Name, which is readonly, so the key can never change after insertion.
		/// </summary>
		protected override string GetKeyForItem(ColumnIdentifierItem item)
		{
			return item.Name;
		}
		
	}
}
