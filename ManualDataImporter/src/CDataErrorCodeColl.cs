/*
 * Loads the error codes from the DataErrorCodeColl element under the given node and keys them by
 * Id in one hashtable, which the indexer, ContainsId and the enumerator read. CDataErrorCode
 * negates the Id attribute, so lookups take the negative value: a code written with Id 4 is found
 * under -4. GetSortedList returns the same items ordered by CIdComparer.
 */
using System;

using System.Collections;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Kolekce chybových kódů a jim odpovídají jména.
	/// </summary>
	public class CDataErrorCodeColl : IEnumerable {
        #region XML KLÍČE
		private const string xmlKeyCollection = "DataErrorCodeColl";
		private const string xmlKeyItem = "DataErrorCode";
        #endregion


        #region Globální proměnné instance
		private Hashtable m_ItemColl;
        #endregion


		/// <summary>
		/// Konstruktor kolekce.
		/// </summary>
		/// <param name="node"></param>
		public CDataErrorCodeColl (XmlNode node)
		{
			m_ItemColl = new Hashtable (5);

			XmlNode collNode = node.SelectSingleNode (xmlKeyCollection);
			
			if (collNode != null) {
				XmlNodeList itemNodeList = collNode.SelectNodes (xmlKeyItem);
				
				foreach (XmlNode itemNode in itemNodeList){
					CDataErrorCode dataErrorCode = new CDataErrorCode (itemNode);
					// Hashtable.Add throws ArgumentException when two items have the same Id, so
					// duplicate codes stop the load.
					m_ItemColl.Add (dataErrorCode.Id, dataErrorCode);
				}
			} else
				throw new XMLTagMissingException (xmlKeyCollection);
		}

		public CDataErrorCode this[int id]
		{
			get {
				return m_ItemColl[id] as CDataErrorCode;
			}
		}

		public Hashtable GetHashtable ()
		{
			return m_ItemColl;
		}

		public SortedList GetSortedList ()
		{
			SortedList list = new SortedList (new CIdComparer (), m_ItemColl.Count);

			foreach (CDataErrorCode item in m_ItemColl.Values)
				list.Add (item.Id, item);

			return list;
		}


		public bool ContainsId (int id)
		{
			return m_ItemColl.ContainsKey (id);
		}


		#region Call Back Delegates (Enumerator, Comparer atd)

		internal class CIdComparer : IComparer {
#region Call Back Delegates
			int IComparer.Compare(object x, object y)
			{
				if (y == System.DBNull.Value)
					return 0;

				double s1 = Convert.ToDouble (x);
				double s2 = Convert.ToDouble (y);

				// Larger values sort first, so keys -1, -4, -2 come out as -1, -2, -4. A DBNull on
				// the right compares equal to anything.
				if (s1 < s2)
					return 1;
				else if (s1 > s2)
					return -1;
				else
					return 0;
			}
#endregion
		}		
		
		public IEnumerator GetEnumerator()
		{
			return m_ItemColl.Values.GetEnumerator() ;
		}

#endregion

    }
}
