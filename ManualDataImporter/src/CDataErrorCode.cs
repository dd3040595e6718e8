using System;
using System.Xml;

namespace ManualDataImporter
{
	/// <summary>
	/// Chybový kód a jeho textová reprezentace.
	/// </summary>
	public class CDataErrorCode {
        #region Globální proměnné instance
		private int m_Id = 0;
		private string m_Name = String.Empty;
        #endregion
		
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CDataErrorCode(XmlNode node) {
			try {
				// The metadata holds a positive Id, stored here negated, e.g. 3 becomes -3, so
				// error codes can't be mistaken for measured values.
				m_Id = -Convert.ToInt32 (node.Attributes["Id"].Value);
				m_Name = node.Attributes["Name"].Value;
			} catch {
				throw new XMLAtributeMissingException (node.Name);
			}
		}

		/// <summary>
		/// ID.
		/// </summary>
		public int Id {
			get {return m_Id;}
		}

		/// <summary>
		/// Jméno.
		/// </summary>
		public string Name{
			get {return m_Name;}
		}
		
		/// <summary>
		/// Převod na string.
		/// </summary>
		/// <returns>string z instance</returns>
		public override string ToString(){
			return m_Name;
		}
    }
}
