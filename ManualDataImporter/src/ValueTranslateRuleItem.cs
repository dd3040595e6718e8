/*
 * Holds one threshold condition for numeric import values: a comparison method, a comparison value
 * and an optional replacement code. Translate tests a number against the condition and reports a
 * match through success. On a match it returns the code's Id or the number unchanged, and the
 * owning collection acts on the first match. ToString renders the rule for display, and Save and
 * Load keep it as attributes of one ValueTranslateItem element.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Xml;
using IDEA;
using IDEA.Library;

namespace ManualDataImporter
{
	/// <summary>
	/// Pravidla pro převod hodnot
	/// </summary>
	
	internal class ValueTranslateRuleItem
	{
		private const string xmlKeyValueTranslateRuleItem = "ValueTranslateItem";
		private const string xmlAttributeValueComparationMethod = "ValueComparationMethod";
		private const string xmlAttributeComparationValue = "ComparationValue";
		private const string xmlAttributeReplacingValue = "ReplacingValue";
		
		/// <summary>
		/// Each member maps to one operator in Translate and ToString: &lt;, &lt;=, =, &gt;= and
		/// &gt;.
		/// </summary>
		public enum ValueComparationMethodEnum
		{
			ValueIsLessThan,
			ValueIsLessOrEqualThan,
			ValueIsEqualTo,
			ValueIsGreaterOrEqualThan,
			ValueIsGreaterThan
		}

		private ValueComparationMethodEnum m_ValueComparationMethod;
		/// <summary>
		/// Holds -1 until a value is set or loaded.
		/// </summary>
		private double m_ComparationValue = -1;
		/// <summary>
		/// Null means a match keeps the original value instead of substituting a code.
		/// </summary>
		private CDataErrorCode m_ReplacingValue;

		#region Properties

		/// <summary>
		/// Způsob porovnání hodnoty
		/// </summary>
		public ValueComparationMethodEnum ValueComparationMethod
		{
			get { return this.m_ValueComparationMethod; }
			set { this.m_ValueComparationMethod = value; }
		}

		/// <summary>
		/// Porovnávaná hodnota
		/// </summary>
		public double ComparationValue
		{
			get { return this.m_ComparationValue; }
			set { this.m_ComparationValue = value; }
		}

		/// <summary>
		/// Hodnota pro nahrazení při splnění podmínky
		/// </summary>
		public CDataErrorCode ReplacingValue
		{
			get { return this.m_ReplacingValue; }
			set { this.m_ReplacingValue = value; }
		}

		#endregion Properties

		/// <summary>
		/// Převede hodnotu podle vnitřních pravidel
		/// </summary>
		/// <param name="value">Převáděná hodnota</param>
		/// <returns>Převedená hodnota</returns>
		public double Translate(double value, out bool success)
		{
			// Without a match success stays false and the value comes back unchanged. Example:
			// ValueIsGreaterThan with 100 and a code set returns the code's Id for 150, and 100
			// itself for 100.
			success = false;
			double result = value;

			switch (m_ValueComparationMethod)
			{
				case ValueComparationMethodEnum.ValueIsGreaterThan:
					if (value > m_ComparationValue)
					{
						success = true;
						result = (m_ReplacingValue != null) ? m_ReplacingValue.Id : value;
					}
					break;
				case ValueComparationMethodEnum.ValueIsGreaterOrEqualThan:
					if (value >= m_ComparationValue)
					{
						success = true;
						result = (m_ReplacingValue != null) ? m_ReplacingValue.Id : value;
					}
					break;
				// Equality is an exact double comparison; the collection rounds to six decimals
				// first, so input 0.1000001 matches a rule value of 0.1.
				case ValueComparationMethodEnum.ValueIsEqualTo:
					if (value == m_ComparationValue)
					{
						success = true;
						result = (m_ReplacingValue != null) ? m_ReplacingValue.Id : value;
					}
					break;
				case ValueComparationMethodEnum.ValueIsLessOrEqualThan:
					if (value <= m_ComparationValue)
					{
						success = true;
						result = (m_ReplacingValue != null) ? m_ReplacingValue.Id : value;
					}
					break;
				case ValueComparationMethodEnum.ValueIsLessThan:
					if (value < m_ComparationValue)
					{
						success = true;
						result = (m_ReplacingValue != null) ? m_ReplacingValue.Id : value;
					}
					break;
			}

			return result;
		}

		public override string ToString()
		{
			string ss = "";
			switch (m_ValueComparationMethod)
			{
				case ValueComparationMethodEnum.ValueIsGreaterThan:
					ss = ">";
					break;
				case ValueComparationMethodEnum.ValueIsGreaterOrEqualThan:
					ss = ">=";
					break;
				case ValueComparationMethodEnum.ValueIsEqualTo:
					ss = "=";
					break;
				case ValueComparationMethodEnum.ValueIsLessOrEqualThan:
					ss = "<=";
					break;
				case ValueComparationMethodEnum.ValueIsLessThan:
					ss = "<";
					break;
			}

			// With no code the right side shows a fixed text instead of a code name.
			string rs = (m_ReplacingValue == null) ? "původní hodnota" : m_ReplacingValue.ToString();
			return string.Format("HODNOTA {0} {1} --> {2}", ss, m_ComparationValue, rs);
		}
		
		/// <summary>
		/// Uloží pravidlo do XML
		/// </summary> 
		/// <param name="targetNode">XmlNode cílového XML dokumentu kam bude pravidlo uloženo</param> 
		public void Save(XmlNode targetNode)
		{
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element,
				xmlKeyValueTranslateRuleItem, string.Empty);

			XmlAttribute attr;

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeValueComparationMethod);
			attr.Value = this.m_ValueComparationMethod.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeComparationValue);
			attr.Value = this.m_ComparationValue.ToString();
			node.Attributes.Append(attr);

			if (this.m_ReplacingValue != null)
			{
				attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeReplacingValue);
				attr.Value = this.m_ReplacingValue.Id.ToString();
				node.Attributes.Append(attr);
			}

			targetNode.AppendChild(node);
		}

		/// <summary>
		/// Naplní pravidlo z XML
		/// </summary> 
		/// <param name="sourceNode">XmlNode zdrojového XML uzlu, ze kterého bude pravidlo načteno</param> 
		public void Load(XmlNode sourceNode, CDataErrorCodeColl dataErrorCodeColl)
		{
			// Expects the ValueTranslateItem element as a child of sourceNode, the nesting Save
			// produces under the collection's Item element; the method name is parsed
			// case-insensitively.
			XmlNode node = sourceNode.SelectSingleNode(xmlKeyValueTranslateRuleItem);

			m_ValueComparationMethod = (ValueComparationMethodEnum)Enum.Parse(typeof(ValueComparationMethodEnum),
				node.Attributes[xmlAttributeValueComparationMethod].Value, true);
			
			m_ComparationValue = Convert.ToDouble(node.Attributes[xmlAttributeComparationValue].Value);

			if (node.Attributes[xmlAttributeReplacingValue] != null)
			{
				int id = Convert.ToInt32(node.Attributes[xmlAttributeReplacingValue].Value);
				m_ReplacingValue = dataErrorCodeColl[id];
			}
			else
			{
				m_ReplacingValue = null;
			}
		}
	}
}
