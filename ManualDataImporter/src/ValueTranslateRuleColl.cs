/*
 * Converts imported text cells to numbers and marks each result as a normal value or an error
 * code. It uses an ordered list of threshold rules plus settings for empty and unparseable input.
 * Translate parses the text and falls back to replacement codes on empty or failed input. It then
 * runs the rules in list order and stops at the first match. Save and Load keep the settings and
 * every rule in one XML element, resolving stored codes by Id through the supplied
 * CDataErrorCodeColl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Xml;
using System.Data;
using IDEA;
using IDEA.Library;

namespace ManualDataImporter
{
	/// <summary>
	/// Pravidla pro převod hodnot
	/// </summary>

	internal class ValueTranslateRuleColl : List<ValueTranslateRuleItem>
	{
		private const string xmlKeyValueTranslateRuleColl = "ValueTranslateRuleColl";
		private const string xmlAttributeErrorConvertBehavior = "ErrorConvertBehavior";
		private const string xmlAttributeErrorReplaceValue = "ErrorReplaceValue";
		private const string xmlAttributeMissingReplaceValue = "MissingReplaceValue";
		private const string xmlAttributeMissingValueBehavior = "MissingValueBehavior";
		private const string xmlKeyItem = "Item";
		
		/// <summary>
		/// ThrowError rethrows a failed conversion; ReplaceValue returns ErrorReplaceValue's Id
		/// with the error type instead.
		/// </summary>
		public enum ErrorConvertBehaviorEnum
		{
			ThrowError,
			ReplaceValue
		}

		/// <summary>
		/// ReplaceValue returns MissingReplaceValue's Id for empty input; IgnoreValue returns 0 and
		/// sets ignoredValue so the caller can skip the cell.
		/// </summary>
		public enum MissingValueBehaviorEnum
		{
			ReplaceValue,
			IgnoreValue
		}

		/// <summary>
		/// A freshly constructed NumberFormatInfo is culture-independent with "." as decimal
		/// separator, so parsing does not depend on the machine's culture.
		/// </summary>
		private readonly System.Globalization.NumberFormatInfo m_InvariantNumberFormatInfo = new System.Globalization.NumberFormatInfo();
		private ErrorConvertBehaviorEnum m_ErrorConvertBehavior = ErrorConvertBehaviorEnum.ReplaceValue;
		private CDataErrorCode m_ErrorReplaceValue;
		private MissingValueBehaviorEnum _MissingValueBehavior = MissingValueBehaviorEnum.ReplaceValue;
		private CDataErrorCode m_MissingReplaceValue = null;

		#region Properties

		/// <summary>
		/// Pravidlo chování při chybě konverze
		/// </summary>
		public ErrorConvertBehaviorEnum ErrorConvertBehavior
		{
			get { return this.m_ErrorConvertBehavior; }
			set { this.m_ErrorConvertBehavior = value; }
		}

		/// <summary>
		/// Hodnota pro nahrazení chybné konverze
		/// </summary>
		public CDataErrorCode ErrorReplaceValue
		{
			get { return this.m_ErrorReplaceValue; }
			set { this.m_ErrorReplaceValue = value; }
		}

		public MissingValueBehaviorEnum MissingValueBehavior
		{
			get { return this._MissingValueBehavior; }
			set { this._MissingValueBehavior = value; }
		}
		
		/// <summary>
		/// Hodnota pro nahrazení chybějící hodnoty
		/// </summary>
		public CDataErrorCode MissingReplaceValue
		{
			get { return this.m_MissingReplaceValue; }
			set { this.m_MissingReplaceValue = value; }
		}

		#endregion Properties

		/// <summary>
		/// Odzkouší převod hodnoty
		/// </summary>
		/// <param name="value">Původní hodnota</param>
		/// <param name="valueType">Výstupní hodnota</param>
		public double Translate(string value, int defaultValueTypeId, int errorValueTypeId, out int valueType, out bool ignoredValue)
		{
			ignoredValue = false;

			double convertedValue;
			try
			{
				// Konverze hodnoty z string na numerickou hodnotu
				if ((value == null) || (value.Trim().Length == 0)) {
					// Null or blank input always gets the error type; MissingValueBehavior only
					// decides whether it is ignored or replaced.
					valueType = errorValueTypeId;
					if (this._MissingValueBehavior == MissingValueBehaviorEnum.IgnoreValue) ignoredValue = true;
					// An ignored value needs no replacement code.
					convertedValue = ignoredValue ? 0 : m_MissingReplaceValue.Id;
				}
				else {
					// Commas become dots and quotes are removed before parsing, and the result is
					// rounded to six decimals. Example: " 1,2345678 " becomes 1.234568 with
					// defaultValueTypeId.
					convertedValue = System.Math.Round(Convert.ToDouble(value.Trim().Replace(',', '.').Replace("\"", string.Empty).Replace("'", string.Empty), m_InvariantNumberFormatInfo), 6);
					valueType = defaultValueTypeId;
				}			
			}
			catch (Exception exception)
			{
				// Reached for any exception raised in the try block, not only a failed parse.
				if (this.m_ErrorConvertBehavior == ErrorConvertBehaviorEnum.ThrowError)
					throw new Exception(String.Format("Položku '{0}' se nepodařilo převést na numerickou hodnotu.", value), exception);

				convertedValue = this.m_ErrorReplaceValue.Id;
				valueType = errorValueTypeId;
			}

			// Pokud se hodnotu podařilo převést
			if (valueType == defaultValueTypeId)
			{
				// postupně testuji všechna pravidla podmínek hodnot
				bool success;
				// Rules run only on successfully parsed values, in list order, and the first match
				// gives the error type and stops the loop. Example: with rules "< 0 to a code"
				// then "> 100 to a code", -5 takes the first rule's code Id, while 50 matches none
				// and keeps the default type.
				foreach (ValueTranslateRuleItem item in this)
				{
					double rr = item.Translate(convertedValue, out success);
					if (success) // pokud se povedlo převést, tak to beru za validní 
					{
						convertedValue = rr; // reálně to může být původní hodnota popř převedená (nuly navíc)
						valueType = errorValueTypeId;
						break;
					}
				}
			}

			return convertedValue;
		}

		/// <summary>
		/// Uloží pravidlo do XML
		/// </summary> 
		/// <param name="targetNode">XmlNode cílového XML dokumentu kam bude pravidlo uloženo</param> 
		public void Save(XmlNode targetNode)
		{
			// Each rule is wrapped in an Item element and ValueTranslateRuleItem.Save adds its own
			// element inside it, the same nesting Load reads; replacement codes are written only
			// when set, as their Id.
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element,
				xmlKeyValueTranslateRuleColl, string.Empty);

			XmlAttribute attr;

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeErrorConvertBehavior);
			attr.Value = this.m_ErrorConvertBehavior.ToString();
			node.Attributes.Append(attr);

			if (this.m_ErrorReplaceValue != null)
			{
				attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeErrorReplaceValue);
				attr.Value = this.m_ErrorReplaceValue.Id.ToString();
				node.Attributes.Append(attr);
			}

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeMissingValueBehavior);
			attr.Value = this._MissingValueBehavior.ToString();
			node.Attributes.Append(attr);

			if (this.m_MissingReplaceValue != null)
			{
				attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeMissingReplaceValue);
				attr.Value = this.m_MissingReplaceValue.Id.ToString();
				node.Attributes.Append(attr);
			}

			foreach (ValueTranslateRuleItem item in this)
			{
				XmlNode newItemNode = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element, xmlKeyItem, string.Empty);
				item.Save(newItemNode);
				node.AppendChild(newItemNode);
			}

			targetNode.AppendChild(node);
		}

		/// <summary>
		/// Naplní pravidlo z XML
		/// </summary> 
		/// <param name="sourceNode">XmlNode zdrojového XML uzlu, ze kterého bude pravidlo načteno</param> 
		public void Load(XmlNode sourceNode, CDataErrorCodeColl dataErrorCodeColl)
		{
			XmlNode node = sourceNode.SelectSingleNode(xmlKeyValueTranslateRuleColl);

			// The list is emptied even when no stored element exists, while the other settings
			// keep their values in that case.
			this.Clear();

			if (node != null)
			{
				m_ErrorConvertBehavior = (ErrorConvertBehaviorEnum)Enum.Parse(typeof(ErrorConvertBehaviorEnum), 
					node.Attributes[xmlAttributeErrorConvertBehavior].Value, true);

				// Replacement codes are looked up by stored Id in dataErrorCodeColl; an absent
				// attribute sets the code to null.
				if (node.Attributes[xmlAttributeErrorReplaceValue] != null)
				{
					int id = Convert.ToInt32(node.Attributes[xmlAttributeErrorReplaceValue].Value);
					m_ErrorReplaceValue = dataErrorCodeColl[id];
				}
				else
				{
					m_ErrorReplaceValue = null;
				}

				if (node.Attributes[xmlAttributeMissingReplaceValue] != null)
				{
					int id = Convert.ToInt32(node.Attributes[xmlAttributeMissingReplaceValue].Value);
					m_MissingReplaceValue = dataErrorCodeColl[id];
				}
				else
				{
					m_MissingReplaceValue = null;
				}

				// MissingValueBehavior is optional; when the attribute is absent the current
				// setting stays.
				if (node.Attributes[xmlAttributeMissingValueBehavior] != null)
				{
					this._MissingValueBehavior = (MissingValueBehaviorEnum)Enum.Parse(typeof(MissingValueBehaviorEnum),
						node.Attributes[xmlAttributeMissingValueBehavior].Value, true);
				}
				
				foreach (XmlNode itemNode in node.SelectNodes(xmlKeyItem))
				{
					ValueTranslateRuleItem item = new ValueTranslateRuleItem();
					item.Load(itemNode, dataErrorCodeColl);
	
					// A rule with the same method, comparison value and replacement as one already
					// loaded is skipped, so only the first of such duplicates is kept.
					if (this.Where(it => (it.ComparationValue == item.ComparationValue) && (it.ReplacingValue == item.ReplacingValue) && (it.ValueComparationMethod == item.ValueComparationMethod)).Count() == 0) {
						this.Add(item);
					}
					
				}
			}
		}
	}
}
