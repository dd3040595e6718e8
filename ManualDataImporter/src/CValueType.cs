/*
 * Holds an integer id and display name for one value type, set directly or read from an XML node's
 * attributes.
 */
using System;
using System.Xml;

namespace ManualDataImporter
{
  public class CValueType
  {
    public CValueType(int id, string name)
    {
      Id = id;
      Name = name;
    }

    public CValueType(XmlNode node)
    {
      // Any failure, such as a missing attribute or a non-numeric Id, is reported as the same
      // exception naming the node.
      try
      {
        Id = Convert.ToInt32(node.Attributes["Id"].Value);
        Name = node.Attributes["Name"].Value;
      }
      catch
      {
        throw new XMLAtributeMissingException(node.Name);
      }
    }


		#region Properties
		public int Id { get; private set; }

		public string Name { get; private set; }
		#endregion

    public override string ToString()
    {
      return Name;
    }

  }
}
