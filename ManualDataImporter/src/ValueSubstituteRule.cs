using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace ManualDataImporter {
	/// <summary>
	/// Definuje pravidlo pro nahrazovani hodnot
	/// </summary>
	public class ValueSubstituteRule {
		// nazvy atributu pro ulozeni do xml
		private const string xmlAttrComponentAbbrev = "componentAbbrev";
		private const string xmlAttrMeasMethodAbbrev = "measMethodAbbrev";
		private const string xmlAttrLowerLimit = "lowerLimit";
		private const string xmlAttrLowerLimitSubstitution = "lowerLimitSubstitution";
		private const string xmlAttrUpperLimit = "upperLimit";
		private const string xmlAttrUpperLimitSubstitution = "upperLimitSubstitution";

		private string _ComponentAbbrev;
		private string _MeasMethodAbbrev;
		public double LowerLimit;
		public double LowerLimitSubstitution;
		public double UpperLimit;
		public double UpperLimitSubstitution;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ValueSubstituteRule(string componentAbbrev, string measMethodAbbrev, double lowerLimit, double lowerLimitSubstitution, double upperLimit, double upperLimitSubstitution) {
			// The setters trim, so a null abbreviation throws here rather than later.
			this.ComponentAbbrev = componentAbbrev;
			this.MeasMethodAbbrev = measMethodAbbrev;
			this.LowerLimit = lowerLimit;
			this.LowerLimitSubstitution = lowerLimitSubstitution;
			this.UpperLimit = upperLimit;
			this.UpperLimitSubstitution = upperLimitSubstitution;
		}
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ValueSubstituteRule(string componentAbbrev, string measMethodAbbrev)
			: this(componentAbbrev, measMethodAbbrev, 0, 0, 10000, 10000) {
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ValueSubstituteRule()
			: this("veličina", "metoda") {
		}

		/// <summary>
		/// Konstruktor pro nacteni dat z XML
		/// </summary>
		internal ValueSubstituteRule(XmlNode sourceNode) {
			// Every attribute is required; a missing one makes the indexer return null and the
			// read throws, which aborts loading the whole collection.
			this.ComponentAbbrev = sourceNode.Attributes[xmlAttrComponentAbbrev].Value;
			this.MeasMethodAbbrev = sourceNode.Attributes[xmlAttrMeasMethodAbbrev].Value;
			// Numbers use the invariant culture in both Save and here, so a file written under a
			// comma-decimal locale still reads back the same.
			this.LowerLimit = Convert.ToDouble(sourceNode.Attributes[xmlAttrLowerLimit].Value, CultureInfo.InvariantCulture);
			this.LowerLimitSubstitution = Convert.ToDouble(sourceNode.Attributes[xmlAttrLowerLimitSubstitution].Value, CultureInfo.InvariantCulture);
			this.UpperLimit = Convert.ToDouble(sourceNode.Attributes[xmlAttrUpperLimit].Value, CultureInfo.InvariantCulture);
			this.UpperLimitSubstitution = Convert.ToDouble(sourceNode.Attributes[xmlAttrUpperLimitSubstitution].Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Zkratka fyzikalni metody. Pro pravidlo je povinna.
		/// </summary>
		public string MeasMethodAbbrev { get { return _MeasMethodAbbrev; } set { _MeasMethodAbbrev = value.Trim(); } }

		/// <summary>
		/// Zkratka oznaceni slozky (veliciny). Pro pravidlo je povinna.
		/// </summary>
		public string ComponentAbbrev { get { return _ComponentAbbrev; } set { _ComponentAbbrev = value.Trim(); } }

		/// <summary>
		/// Vrati textovou reprezentaci tridy
		/// </summary>
		public override string ToString() {
			
			return string.Format("{0}; {1}; lol:{2}; lols:{3}; upl:{4}; upls:{5}",
									this.ComponentAbbrev, this.MeasMethodAbbrev,
									this.LowerLimit, this.LowerLimitSubstitution,
									this.UpperLimit, this.UpperLimitSubstitution);

		}

		/// <summary>
		/// Ulozi hodnoty tridy do podrizeneho XML nodu
		/// </summary>
		public void Save(XmlNode targetNode) {
			// The element is named after the runtime type; Load reads every child node of the
			// collection element regardless of name.
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element, this.GetType().Name, string.Empty);

			XmlAttribute atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrComponentAbbrev);
			atr.Value = this.ComponentAbbrev;
			node.Attributes.Append(atr);

			atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrMeasMethodAbbrev);
			atr.Value = this.MeasMethodAbbrev;
			node.Attributes.Append(atr);

			atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrLowerLimit);
			atr.Value = this.LowerLimit.ToString(CultureInfo.InvariantCulture);
			node.Attributes.Append(atr);

			atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrLowerLimitSubstitution);
			atr.Value = this.LowerLimitSubstitution.ToString(CultureInfo.InvariantCulture);
			node.Attributes.Append(atr);

			atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrUpperLimit);
			atr.Value = this.UpperLimit.ToString(CultureInfo.InvariantCulture);
			node.Attributes.Append(atr);

			atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrUpperLimitSubstitution);
			atr.Value = this.UpperLimitSubstitution.ToString(CultureInfo.InvariantCulture);
			node.Attributes.Append(atr);

			targetNode.AppendChild(node);
		}

		/// <summary>
		/// Nahradi hodnotu
		/// </summary>
		/// <param name="value">Puvodni hodnota</param>
		/// <param name="isSuccess">Vysledek TRUE znamena, ze doslo k nahrade. Vrati se nova hodnota</param>
		public double Substitute(double value, out bool isSuccess, bool setFlagEnabled, CDataFlag flag, out CDataFlag dataFlag) {
			// dataFlag is always reset first, so a caller never sees a flag left over from an
			// earlier call; it becomes non-null only below the lower limit with flagging on.
			dataFlag = null;
			// Limits are exclusive: a value equal to LowerLimit or UpperLimit is kept. With the
			// defaults 0 and 10000, -0.5 becomes 0, 10000 stays 10000 and 10000.1 becomes 10000.
			if (value < this.LowerLimit) {
				isSuccess = true;
				if (setFlagEnabled) { dataFlag = flag; }
				return this.LowerLimitSubstitution;
			}
			else {
				// The upper branch replaces the value but never sets dataFlag, so only low values
				// carry the flag.
				if (value > this.UpperLimit) {
					isSuccess = true;
					return this.UpperLimitSubstitution;
				}
			}
			// Reached only when LowerLimit <= value <= UpperLimit; the value comes back unchanged
			// and isSuccess is false.
			isSuccess = false;
			return value;
		}

		/// <summary>
		/// Ma toto pravidlo urceno pro danou veliciiu a jeji fyzikalni metodu
		/// </summary>
		internal bool DesignateFor(CRegistration registration) {
			return DesignateFor(registration.ComponentAbbrev, registration.MeasMethodAbbrev);
		}

		/// <summary>
		/// Ma toto pravidlo urceno pro danou veliciiu a jeji fyzikalni metodu
		/// </summary>
		internal bool DesignateFor(string componentAbbrev, string measMethodAbbrev) {
			// Matching ignores case under the current culture, so "SO2" and "so2" select the same
			// rule; the stored abbreviations are trimmed, so the arguments must be trimmed too or
			// no match is found.
			return (this.ComponentAbbrev.Equals(componentAbbrev, StringComparison.CurrentCultureIgnoreCase) && this.MeasMethodAbbrev.Equals(measMethodAbbrev, StringComparison.CurrentCultureIgnoreCase));
		}

	}

	/// <summary>
	/// Kolekce pravidel
	/// </summary>
	class ValueSubstituteRuleColl : List<ValueSubstituteRule> {
		// nazvy atributu pro ulozeni do xml
		private const string xmlKeyCollection = "ValueSubstituteRuleColl";
		private const string xmlAttrEnabled = "Enabled";
        private const string xmlAttrSetFlagEnabled = "FlagEnabled";
        private const string xmlAttrFlag = "Flag";

		/// <summary>
		/// Kolekce je aktivni, bude pouzita pri importu
		/// </summary>
		public bool Enabled { get; set; }
        public bool SetFlagEnabled { get; set; }
        public CDataFlag Flag { get; set; }
		/// <summary>
		/// Provede se nahrazeni hodnoty. Podle prave platneho pravidla. 
		/// Pokud je kolekce neaktivni, nebo k nahrade nedojde, vrati parametr value v puvodnim stavu, priznak nahrady isSuccess je false
		/// </summary>
		/// <param name="registration">Registrace (slozka+metoda), serazky</param>
		/// <param name="value">Puvodni hodnota</param>
		/// <param name="isSuccess">Vysledek TRUE znamena, ze doslo k nahrade. Vrati se nova hodnota</param>
        public double Substitute(CRegistration registration, double value, out bool isSuccess, out string strFlag)
        {
            // When the collection is disabled or no rule matches, the value passes through
            // unchanged with an empty flag string.
            if (this.Enabled)
            {
                ValueSubstituteRule rule = this.GetFor(registration);
                if (rule != null)
                {
                    CDataFlag dataFlag = null;
                    // Flag and SetFlagEnabled come from the collection, not the rule, so all rules
                    // share one flag setting.
                    double returnValue = rule.Substitute(value, out isSuccess, this.SetFlagEnabled, this.Flag, out dataFlag);
                    if (dataFlag == null)
                    {
                        strFlag = string.Empty;
                    }
                    else
                    {
                        strFlag = dataFlag.IdentifierChar;
                    }
                    return returnValue;

                }
            }
            isSuccess = false;
            strFlag = string.Empty;
            return value;
        }

		public ValueSubstituteRule GetFor( CRegistration registration)
        {
			// The first matching rule wins; if duplicates for one registration exist, later ones
			// are never applied.
			foreach (ValueSubstituteRule rule in this) {
                if (rule.DesignateFor(registration)) { return rule; }
			}
            return null;
		}

		/// <summary>
		/// Bezpecne prida pravidle. Pokud existuje otisk, jen ho vrati, jinak nove prida.
		/// </summary>
		public ValueSubstituteRule SafeAdd(string componentAbbrev, string measMethodAbbrev) {
			// Existing rules are matched case-insensitively, so SafeAdd never creates a second
			// rule differing only in case and keeps that rule's current limits.
			foreach (ValueSubstituteRule rule in this) {
				if(rule.DesignateFor(componentAbbrev, measMethodAbbrev)) {
					return rule;
				}
			}
			ValueSubstituteRule newRule = new ValueSubstituteRule(componentAbbrev, measMethodAbbrev);
			base.Add(newRule);
			return newRule;
		}
		/// <summary>
		/// Bezpecne prida pravidlo.
		/// </summary>
		/// <param name="registrationColl">Kolekce registraci (slozka+metoda)</param>
		public void SafeAdd(CRegistrationColl registrationColl) {
			foreach (CRegistration registration in registrationColl) {
				this.SafeAdd(registration);
			}
		}

		/// <summary>
		/// Bezpecne prida pravidle. Pokud existuje otisk, jen ho vrati, jinak nove prida.
		/// </summary>
		/// <param name="registration">Registrace (slozka+metoda)</param>
		private ValueSubstituteRule SafeAdd(CRegistration registration) {
            return this.SafeAdd(registration.ComponentAbbrev, registration.MeasMethodAbbrev);
		}

		/// <summary>
		/// Creates a rule with placeholder abbreviations; calling it twice yields two rules with
		/// the same pair, and SafeAdd would then return the first.
		/// </summary>
		public ValueSubstituteRule Add()
        {
			ValueSubstituteRule rule = new ValueSubstituteRule();
			this.Add(rule);
			return rule;
		}

		public void Load(XmlNode sourceNode, CDataFlagColl dataFlagColl) {
			XmlNode node = sourceNode.SelectSingleNode(xmlKeyCollection);
			// The collection is cleared before the section lookup, so a file without the section
			// leaves an empty collection while Enabled and the flag settings keep their previous
			// values.
			this.Clear();
			// sekce nenalezena
			if (node == null) return;

			// Unlike FlagEnabled, the Enabled attribute has no default, so a section without it
			// throws.
			this.Enabled = Convert.ToBoolean(node.Attributes[xmlAttrEnabled].Value);
            this.SetFlagEnabled = IDEA.Library.MyXml.GetAttribute(node, xmlAttrSetFlagEnabled, false);
            // The saved flag identifier is read back; without the attribute the flag is the one
            // with identifier 780, and an empty attribute (no flag saved) gives null.
            XmlAttribute atrFlag = node.Attributes[xmlAttrFlag];
            this.Flag = atrFlag != null && atrFlag.Value.Length == 0 ? null
                : dataFlagColl.GetForIdentifierInt(IDEA.Library.MyXml.GetAttribute(node, xmlAttrFlag, 780));
			foreach (XmlNode nodeSub in node.ChildNodes) {
				ValueSubstituteRule item = new ValueSubstituteRule(nodeSub);
				// Only exact duplicates in all six fields are dropped, with case-sensitive names;
				// rules for the same pair with different limits are all kept, and only the first
				// is applied.
				if (this.Count(it => it.ComponentAbbrev == item.ComponentAbbrev
									   && it.MeasMethodAbbrev == item.MeasMethodAbbrev
									   && it.LowerLimit == item.LowerLimit
									   && it.LowerLimitSubstitution == item.LowerLimitSubstitution
									   && it.UpperLimit == item.UpperLimit
									   && it.UpperLimitSubstitution == item.UpperLimitSubstitution) == 0) {
					base.Add(item);
				}
			}
		}

		/// <summary>
		/// Ulozi hodnoty tridy a jejich subtridy do podrizeneho XML nodu
		/// </summary>
		public void Save(XmlNode targetNode) {
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element, xmlKeyCollection, string.Empty);

			XmlAttribute atr = targetNode.OwnerDocument.CreateAttribute(xmlAttrEnabled);
			atr.Value = this.Enabled.ToString();
			node.Attributes.Append(atr);

            XmlAttribute atr2 = targetNode.OwnerDocument.CreateAttribute(xmlAttrSetFlagEnabled);
            atr2.Value = this.SetFlagEnabled.ToString();
            node.Attributes.Append(atr2);

            XmlAttribute atr3 = targetNode.OwnerDocument.CreateAttribute(xmlAttrFlag);
            // With no flag, an empty attribute is written.
            atr3.Value = this.Flag == null ? string.Empty : this.Flag.IdentifierInt.ToString();
            node.Attributes.Append(atr3);
			foreach (ValueSubstituteRule rule in this) {
				rule.Save(node);
			}

			targetNode.AppendChild(node);

		}
	}

}
