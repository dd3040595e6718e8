/*
 * Turns date and time text from imported cells into DateTime values under a configurable rule, and
 * stores that rule as attributes of one XML element. The text is stripped of quotes and split on
 * any separator character into parts. DateFormat decides how the first three parts map to year,
 * month and day, and parts 3 to 5 give hour, minute and second. Completion flags with their
 * replace values supply parts the text lacks. Both Translate overloads read these settings, and
 * Save and Load write and restore them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Xml;
using IDEA;
using IDEA.Library;

namespace ManualDataImporter
{
	/// <summary>
	/// Pravidla pro převod časového razítka
	/// </summary>


	internal class DateTranslateRule
	{
		/// <summary>
		/// Every character here splits the text and they are treated alike, so "2020-03-05 14:30"
		/// and "2020.03.05_14:30" give the same parts; two separators in a row yield an empty part
		/// that still takes a position.
		/// </summary>
		public static readonly char[] DateSeparatorArray = new char[] {'.', '/', '\\', ' ', '-', '_', '~', ':', '*'};

		/// <summary>
		/// Names the order of year, month and day among the first three parts; the switch in the
		/// private Translate maps DMR to day, month, year at parts 0, 1, 2, MDR to month, day,
		/// year, RMD to year, month, day and RDM to year, day, month.
		/// </summary>
		public enum DateFormatEnum : byte
		{
			/// <summary>
			/// Separate has no case in that switch, so year, month and day then come only from the
			/// replace values; without the completion flags they stay empty and the conversion
			/// throws.
			/// </summary>
			Separate = 0,
			DMR,
			MDR,
			RMD,
			RDM
		}

		private const string xmlKeyDateTranslateRule = "DateTranslateRule";
		private const string xmlAttributeDateFormat = "DateFormat";
		private const string xmlAttributeIsYearCompletion = "IsYearCompletion";
		private const string xmlAttributeIsMonthCompletion = "IsMonthCompletion";
		private const string xmlAttributeIsDayCompletion = "IsDayCompletion";
		private const string xmlAttributeIsHourCompletion = "IsHourCompletion";
		private const string xmlAttributeIsMinuteCompletion = "IsMinuteCompletion";
		private const string xmlAttributeIsSecondCompletion = "IsSecondCompletion";
		private const string xmlAttributeYearReplace = "YearReplace";
		private const string xmlAttributeMonthReplace = "MonthReplace";
		private const string xmlAttributeDayReplace = "DayReplace";
		private const string xmlAttributeHourReplace = "HourReplace";
		private const string xmlAttributeMinuteReplace = "MinuteReplace";
		private const string xmlAttributeSecondReplace = "SecondReplace";
		/// <summary>
		/// The one-argument Translate uses this format until DateFormat or Load changes it.
		/// </summary>
		private DateFormatEnum m_DateFormat = DateFormatEnum.DMR;
		private bool _IsYearCompletion;
		private bool _IsMonthCompletion;
		private bool _IsDayCompletion;
		private bool _IsHourCompletion;
		private bool _IsMinuteCompletion;
		private bool _IsSecondCompletion;
		/// <summary>
		/// Date replace values start as today's date when the rule is constructed, and time ones
		/// start at zero; each takes effect only when its completion flag is set.
		/// </summary>
		private int _YearReplace = DateTime.Today.Year;
		private int _MonthReplace = DateTime.Today.Month;
		private int _DayReplace = DateTime.Today.Day;
		private int _HourReplace = 0;
		private int _MinuteReplace = 0;
		private int _SecondReplace = 0;
		
		/// <summary>
		/// Převede reťezec na časový údaj.
		/// </summary>
		/// <param name="value">Reťezec</param>
		/// <returns>Převedená hodnota</returns>
		/// <remarks>Pro datum s nevyplněným časem (hodiny, minuty, vteřiny) nastaví tyto hodnoty na nulu</remarks>
		public DateTime Translate(string value) { return this.Translate(value,this.m_DateFormat); }

		/// <summary>
		/// Composes the parts as "year.month.day_hour:minute:second" and parses them in RMD order,
		/// so the parts land in year, month, day positions whatever DateFormat is set; an empty
		/// part keeps its place. Each argument must be non-null because Trim is called on it.
		/// </summary>
		public DateTime Translate(string year, string month, string day, string hour, string minute, string second) {
			// Date ignoruje 0 před jednomístnými údaji
			return this.Translate(
				string.Format("{0}.{1}.{2}_{3}:{4}:{5}", year.Trim(), month.Trim(), day.Trim(), hour.Trim(), minute.Trim(), second.Trim()), DateFormatEnum.RMD);
		}
		
		#region Properties

		// Indikátor doplnění roku
		public bool IsYearCompletion
		{
			get
			{
				return this._IsYearCompletion;
			}
			set
			{
				this._IsYearCompletion = value;
			}
		}

		// Indikátor doplnění měsíce
		public bool IsMonthCompletion
		{
			get
			{
				return this._IsMonthCompletion;
			}
			set
			{
				this._IsMonthCompletion = value;
			}
		}

		// Indikátor doplnění dne
		public bool IsDayCompletion
		{
			get
			{
				return this._IsDayCompletion;
			}
			set
			{
				this._IsDayCompletion = value;
			}
		}

		// Indikátor doplnění hodiny
		public bool IsHourCompletion
		{
			get
			{
				return this._IsHourCompletion;
			}
			set
			{
				this._IsHourCompletion = value;
			}
		}

		// Indikátor doplnění minuty
		public bool IsMinuteCompletion
		{
			get
			{
				return this._IsMinuteCompletion;
			}
			set
			{
				this._IsMinuteCompletion = value;
			}
		}

		// Indikátor doplnění vteřiny
		public bool IsSecondCompletion
		{
			get
			{
				return this._IsSecondCompletion;
			}
			set
			{
				this._IsSecondCompletion = value;
			}
		}

		// Hodnota roku
		public int YearReplace
		{
			get
			{
				return this._YearReplace;
			}
			set
			{
				this._YearReplace = value;
			}
		}

		// Hodnota měsíce
		public int MonthReplace
		{
			get
			{
				return this._MonthReplace;
			}
			set
			{
				this._MonthReplace = value;
			}
		}

		// Hodnota dne
		public int DayReplace
		{
			get
			{
				return this._DayReplace;
			}
			set
			{
				this._DayReplace = value;
			}
		}

		// Hodnota hodině
		public int HourReplace
		{
			get
			{
				return this._HourReplace;
			}
			set
			{
				this._HourReplace = value;
			}
		}

		// Hodnota minuty
		public int MinuteReplace
		{
			get
			{
				return this._MinuteReplace;
			}
			set
			{
				this._MinuteReplace = value;
			}
		}

		// Hodnota vteřiny
		public int SecondReplace
		{
			get
			{
				return this._SecondReplace;
			}
			set
			{
				this._SecondReplace = value;
			}
		}

		// Formát data
		public DateFormatEnum DateFormat
		{
			get
			{
				return this.m_DateFormat;
			}
			set
			{
				this.m_DateFormat = value;
			}
		}

		#endregion Properties

		/// <summary>
		/// Uloží pravidlo do XML
		/// </summary> 
		/// <param name="targetNode">XmlNode cílového XML dokumentu kam bude pravidlo uloženo</param> 
		public void Save(XmlNode targetNode)
		{
			// Writes every setting as an attribute of a new DateTranslateRule element appended
			// under targetNode; enums and booleans go out as their names, such as "DMR" or "True",
			// which is the form Load parses back.
			XmlNode node = targetNode.OwnerDocument.CreateNode(XmlNodeType.Element,
				xmlKeyDateTranslateRule, string.Empty);

			XmlAttribute attr;

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeDateFormat);
			attr.Value = m_DateFormat.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsYearCompletion);
			attr.Value = _IsYearCompletion.ToString();
			node.Attributes.Append(attr);
			
			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsMonthCompletion);
			attr.Value = _IsMonthCompletion.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsDayCompletion);
			attr.Value = _IsDayCompletion.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsHourCompletion);
			attr.Value = _IsHourCompletion.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsMinuteCompletion);
			attr.Value = _IsMinuteCompletion.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeIsSecondCompletion);
			attr.Value = _IsSecondCompletion.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeYearReplace);
			attr.Value = _YearReplace.ToString();
			node.Attributes.Append(attr);
			
			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeMonthReplace);
			attr.Value = _MonthReplace.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeDayReplace);
			attr.Value = _DayReplace.ToString();
			node.Attributes.Append(attr);
			
			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeHourReplace);
			attr.Value = _HourReplace.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeMinuteReplace);
			attr.Value = _MinuteReplace.ToString();
			node.Attributes.Append(attr);

			attr = targetNode.OwnerDocument.CreateAttribute(xmlAttributeSecondReplace);
			attr.Value = _SecondReplace.ToString();
			node.Attributes.Append(attr);

			targetNode.AppendChild(node);
		}

		/// <summary>
		/// Naplní pravidlo z XML
		/// </summary> 
		/// <param name="sourceNode">XmlNode zdrojového XML uzlu, ze kterého bude pravidlo načteno</param> 
		public void Load(XmlNode sourceNode)
		{
			// A missing rule element leaves every setting as it is, including the date defaults
			// taken at construction.
			XmlNode node = sourceNode.SelectSingleNode(xmlKeyDateTranslateRule);
			if (node == null)
				return;
			// DateFormat is parsed case-insensitively from the enum name Save writes; each other
			// attribute is read by GetAttribute with the field's current value as second argument.
			m_DateFormat = (DateFormatEnum)Enum.Parse(typeof(DateFormatEnum), node.Attributes[xmlAttributeDateFormat].Value, true);
			
			_IsYearCompletion = node.GetAttribute(xmlAttributeIsYearCompletion, _IsYearCompletion);
			_IsMonthCompletion = node.GetAttribute(xmlAttributeIsMonthCompletion, _IsMonthCompletion);
			_IsDayCompletion = node.GetAttribute(xmlAttributeIsDayCompletion, _IsDayCompletion);
			_IsHourCompletion = node.GetAttribute(xmlAttributeIsHourCompletion, _IsHourCompletion);
			_IsMinuteCompletion = node.GetAttribute(xmlAttributeIsMinuteCompletion, _IsMinuteCompletion);
			_IsSecondCompletion = node.GetAttribute(xmlAttributeIsSecondCompletion, _IsSecondCompletion);

			_YearReplace = node.GetAttribute(xmlAttributeYearReplace, _YearReplace);
			_MonthReplace = node.GetAttribute(xmlAttributeMonthReplace, _MonthReplace);
			_DayReplace = node.GetAttribute(xmlAttributeDayReplace, _DayReplace);
			_HourReplace = node.GetAttribute(xmlAttributeHourReplace, _HourReplace);
			_MinuteReplace = node.GetAttribute(xmlAttributeMinuteReplace, _MinuteReplace);
			_SecondReplace = node.GetAttribute(xmlAttributeSecondReplace, _SecondReplace);
		}
		
		/// <summary>
		/// Shared worker of both public overloads; the format comes in as a parameter so the
		/// six-part overload can force RMD without changing m_DateFormat. Example with DMR and no
		/// flags: "5.3.2020 14:30:15" splits into 5, 3, 2020, 14, 30, 15 and gives 5 March 2020
		/// 14:30:15.
		/// </summary>
		private DateTime Translate(string value, DateFormatEnum dateFormat) {
			// Date parts start from the replace value when completion is on, otherwise empty, so
			// text lacking such a part fails in Convert.ToInt32. Example: IsYearCompletion with
			// YearReplace 2021 and DMR input "5.3" gives 5 March 2021.
			string year = this._IsYearCompletion ? this._YearReplace.ToString() : String.Empty;
			string month = this._IsMonthCompletion ? this._MonthReplace.ToString() : String.Empty;
			string day = this._IsDayCompletion ? this._DayReplace.ToString() : String.Empty;

			// Time parts fall back to "0" rather than empty, so a date alone parses as midnight.
			string hour = this._IsHourCompletion ? this._HourReplace.ToString() : "0";
			string minute = this._IsMinuteCompletion ? this._MinuteReplace.ToString() : "0";
			string second = this._IsSecondCompletion ? this._SecondReplace.ToString() : "0";

			// The appended ".. ::" adds five separators, so the split always yields at least six
			// parts and indices 0 to 5 below stay in range; ". " is collapsed first so "5. 3.
			// 2020" splits like "5.3.2020".
			DateTime result;
			// Ošetření:
			// 1) nadbytečných mezer okolo skalárních hodnot 
			// 2) postradatelných " nebo ' na konci/začátku
			// 3) pokud se jedná o závěr věty z SAP reportu, není nutné hlídat závěrečnou 0 v době; tj, přidání . a : na konci textu
			string[] stringBuffer = (value.Replace("\"", String.Empty).Replace("'", String.Empty).Replace(". ", ".") + ".. ::").Split(DateSeparatorArray);
			// Trimming removes whitespace that is not a separator, such as tabs, so a part holding
			// only such characters counts as empty.
			for (int counter = 0; counter < stringBuffer.Length; counter++) stringBuffer[counter] = stringBuffer[counter].Trim();
			
			// Zjistit hodnoty roku/měsíce/dne ve správném pořadí
			switch (dateFormat) {
				case DateFormatEnum.DMR:
					// In every case a non-empty part overrides the starting value and an empty
					// part keeps it.
					if (stringBuffer[2].Length > 0)
						year = stringBuffer[2];
					if (stringBuffer[1].Length > 0)
						month = stringBuffer[1];
					if (stringBuffer[0].Length > 0)
						day = stringBuffer[0];
					break;
				case DateFormatEnum.MDR:
					if (stringBuffer[2].Length > 0)
						year = stringBuffer[2];
					if (stringBuffer[0].Length > 0)
						month = stringBuffer[0];
					if (stringBuffer[1].Length > 0)
						day = stringBuffer[1];
					break;
				case DateFormatEnum.RDM:
					if (stringBuffer[0].Length > 0)
						year = stringBuffer[0];
					if (stringBuffer[2].Length > 0)
						month = stringBuffer[2];
					if (stringBuffer[1].Length > 0)
						day = stringBuffer[1];
					break;
				case DateFormatEnum.RMD:
					if (stringBuffer[0].Length > 0)
						year = stringBuffer[0];
					if (stringBuffer[1].Length > 0)
						month = stringBuffer[1];
					if (stringBuffer[2].Length > 0)
						day = stringBuffer[2];
					break;
			}

			// pokud pracujeme nejen s daty ale i časem, tam vzít k dispozicí hodiny minuty vteřiny, jinak ignorovat
			if (!this._IsHourCompletion && stringBuffer[3].Length > 0) // pokud existuje 4tý prvek
				hour = stringBuffer[3];
			// Unlike date parts, a set completion flag fixes the time part to its replace value
			// and the parsed part is ignored; without the flag the parsed part wins and "0"
			// remains the fallback.
			if (!this._IsMinuteCompletion && stringBuffer[4].Length > 0)
				minute = stringBuffer[4];
			if (!this._IsSecondCompletion && stringBuffer[5].Length > 0)
				second = stringBuffer[5];

			// Any failure, whether non-numeric text or an out-of-range value such as day 31 in
			// February, is rethrown as one Exception listing all six parts; the original exception
			// is not attached.
			try { 
				result = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), Convert.ToInt32(second));
			}
			catch {
				// Pokud se nepodaří převést datum, signalizovat chybu
				throw new Exception(String.Format("Převod datumu se nezdařil (R={0}, M={1}, D={2}, H={3}, MI={4}, S={5})", year, month, day, hour, minute, second));
			}
			return result;
		}
	}
}
