/*
 * Loads value types from the ValueTypeColl child of the given XML node into a hashtable keyed by
 * id, then resolves the error type named by the IdError attribute. Callers look items up by id,
 * enumerate them in hashtable order, or take the lowest-id item as a default.
 */
using System;
using System.Xml;
using System.Collections;

namespace ManualDataImporter
{
	public class CValueTypeColl : IEnumerable
	{
    private const string xmlKeyCollection = "ValueTypeColl";
    private const string xmlKeyItem = "ValueType";
    private const string xmlAttributeIdError = "IdError";

    private CValueType m_ErrorValueType;
    private Hashtable m_ItemColl;

    public CValueTypeColl(XmlNode node)
    {
      m_ItemColl = new Hashtable(5);

      XmlNode n1 = node.SelectSingleNode(xmlKeyCollection);
      if (n1 != null)
      {
        foreach (XmlNode n2 in n1.SelectNodes(xmlKeyItem))
        {
          CValueType item = new CValueType(n2);
          // Hashtable.Add throws on a duplicate Id, and that exception is not wrapped.
          m_ItemColl.Add(item.Id, item);
        }
      } // if (n1 != null)
      else
      {
        throw new XMLTagMissingException(xmlKeyCollection);
      }

      //Get unknown values
      try
      {
        // An IdError id that is not in the table makes the cast yield null, so ErrorValueType can
        // be null; only a missing or non-numeric attribute is rethrown.
        int id = Convert.ToInt32(n1.Attributes[xmlAttributeIdError].Value);
        m_ErrorValueType = m_ItemColl[id] as CValueType;
      }
      catch
      {
        throw new XMLTagMissingException(xmlAttributeIdError);
      }
    }

    public CValueType this[int id]
    {
      get
      {
        // Unknown ids return null.
        return m_ItemColl[id] as CValueType;
      }
    }

    public Hashtable GetHashtable()
    {
      return m_ItemColl;
    }

    #region IEnumerable Members
    public IEnumerator GetEnumerator()
    {
      return m_ItemColl.Values.GetEnumerator();
    }
    #endregion

    public CValueType DefaultValue
    {
      get
      {
        // Sorts a copy by ascending Id, so ids 3, 1, 2 give id 1; an empty collection throws here.
        ArrayList items = new ArrayList(m_ItemColl.Values);
        items.Sort(new CComparer());
        return items[0] as CValueType;
      }
    }

    public CValueType ErrorValueType
    {
      get
      {
        return m_ErrorValueType;
      }
    }

    internal class CComparer : IComparer
    {
      #region IComparer Members

      public int Compare(object x, object y)
      {
        CValueType item1 = x as CValueType;
        CValueType item2 = y as CValueType;
        if (item1.Id < item2.Id)
        {
          return -1;
        }
        if (item1.Id > item2.Id)
        {
          return 1;
        }
        return 0;
      }

      #endregion
    }
  }
}
