using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ManualDataImporter
{
	/// <summary>
	/// Interval vzorkování zapsaný textem: kladný počet a jednotka, např. "1h", "30min", "1d",
	/// "1M". Jednotky (rozlišují se malá a velká písmena): s sekunda, min minuta, h hodina,
	/// d den, M měsíc, y rok. Mezery kolem počtu a jednotky se ignorují.
	/// </summary>
	public class CInterval
	{
		private static readonly Regex conSyntax = new Regex (@"^\s*(\d+)\s*(s|min|h|d|M|y)\s*$");

		private readonly int m_Count;
		private readonly string m_Unit;

		/// <summary>
		/// Rozebere text intervalu; neplatný text (i počet 0) vyhodí FormatException.
		/// </summary>
		public CInterval (string text)
		{
			Match match = conSyntax.Match (text ?? string.Empty);
			if (! match.Success || ! int.TryParse (match.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out m_Count) || m_Count == 0)
				throw new FormatException (string.Format ("Neplatný interval '{0}' (očekává se např. 1h, 30min, 1d, 1M).", text));
			m_Unit = match.Groups[2].Value;
		}

		/// <summary>
		/// Datum posunuté o jeden interval.
		/// </summary>
		public DateTime AddToDate (DateTime date)
		{
			return AddToDate (date, 1);
		}

		/// <summary>
		/// Datum posunuté o count intervalů (najednou, takže 31.1. + 2 × 1M je 31.3.).
		/// </summary>
		public DateTime AddToDate (DateTime date, int count)
		{
			int n = m_Count * count;
			switch (m_Unit) {
				case "s":
					return date.AddSeconds (n);
				case "min":
					return date.AddMinutes (n);
				case "h":
					return date.AddHours (n);
				case "d":
					return date.AddDays (n);
				case "M":
					return date.AddMonths (n);
				default:
					return date.AddYears (n);
			}
		}

		/// <summary>
		/// Časová razítka begin, begin + interval, … ostře menší než bound.
		/// </summary>
		public static DateTime[] GetTimeStampArray (DateTime begin, DateTime bound, CInterval interval)
		{
			List<DateTime> result = new List<DateTime> ();
			for (DateTime timeStamp = begin; timeStamp < bound; timeStamp = interval.AddToDate (begin, result.Count))
				result.Add (timeStamp);
			return result.ToArray ();
		}

		/// <summary>
		/// Normalizovaný zápis, např. "30min"; dva intervaly jsou stejné, mají-li stejný zápis.
		/// </summary>
		public override string ToString ()
		{
			return m_Count.ToString (CultureInfo.InvariantCulture) + m_Unit;
		}
	}
}
