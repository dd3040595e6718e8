/*
 * Collects counts of what a rescan of imported data found: columns, date cells, methods, measuring
 * programs, values, flags and registrations. Callers only raise counters through the parameterless
 * Add methods, because every setter is private, and Clear sets all stored counters back to zero.
 * Three read-only properties derive totals from pairs of stored counters each time they are read.
 * ToString turns the stored and derived counts into a multi-line Czech report, grouped into
 * sections separated by blank lines.
 */
namespace ManualDataImporter
{
	internal class RescanStatistic
	{
		/// <summary>
		/// ComponentCounter counts every identified column, and ComponentFlagCounter counts the
		/// subset that also carries a flag; NotFlagedColumn depends on this pairing.
		/// </summary>
		public int ComponentCounter { get; private set; }
		public int ComponentFlagCounter { get; private set; }

		/// <summary>
		/// These two counters split the date cells into failed and successful conversions, and
		/// TotatDateTimeCell adds them back together.
		/// </summary>
		public int ParseErrorDateTimeCounter { get; private set; }
		public int DateTimeCounter { get; private set; }

		public int MethodCounter { get; private set; }
		public int MissingMethodCounter { get; private set; }

		public int MissingMeasPrgCounter { get; private set; }
		public int MeasPrgCounter { get; private set; }

		/// <summary>
		/// The value counters are independent tallies, so nothing here requires them to add up to
		/// any total.
		/// </summary>
		public int TranslateValueCounter { get; private set; }
		public int CorrectValueCounter { get; private set; }
		public int InvalidValueCounter { get; private set; }
		public int IgnoredValueCounter { get; private set; }
		public int SubstitutionValueCounter { get; private set; }

		public int MissingRegistrationCounter { get; private set; }
		
		/// <summary>
		/// CorrectFlagCounter and MissingFlagCounter together make up AllFlagCounter.
		/// </summary>
		public int NotFlagRegistrationCounter { get; private set; }
		public int CorrectFlagCounter { get; private set; }
		public int MissingFlagCounter { get; private set; }
		public int MissingRegistrationForFlagCounter { get; private set; }

		public int UpdateCorrectErrorFlagCounter { get; private set; }
		public int UpdateCorrectFlagCounter { get; private set; }

		public RescanStatistic()
		{
			Clear();
		}

		/// <summary>
		/// Only the stored counters need resetting, because the derived properties are computed
		/// from them on every read.
		/// </summary>
		internal void Clear()
		{
			ComponentCounter = 0;
			ComponentFlagCounter = 0;

			ParseErrorDateTimeCounter = 0;
			DateTimeCounter = 0;

			MethodCounter = 0;
			MissingMethodCounter = 0;

			MissingMeasPrgCounter = 0;
			MeasPrgCounter = 0;

			TranslateValueCounter = 0;
			CorrectValueCounter = 0;
			InvalidValueCounter = 0;
			IgnoredValueCounter = 0;
			SubstitutionValueCounter = 0;

			MissingRegistrationCounter = 0;

			NotFlagRegistrationCounter = 0;
			CorrectFlagCounter = 0;
			MissingFlagCounter = 0;
			MissingRegistrationForFlagCounter = 0;

			UpdateCorrectErrorFlagCounter = 0;
			UpdateCorrectFlagCounter =0;
		}

		public override string ToString()
		{
			// The placeholders point to arguments by index and appear out of argument order; for
			// example, {19} is NotFlagedColumn and {22} is SubstitutionValueCounter. Adding or
			// removing an argument therefore means renumbering every placeholder that follows it.
			return string.Format("Počet identifikovaných sloupců s veličinou: {0} \r\nPočet identifikovaných sloupců s veličinou a flagem: {1} \r\nPočet veličin bez flagu: {19} \r\n\r\nPočet buněk s datumem: {20} \r\nPočet buněk s validním datumem: {3} \r\nPočet buněk s chybou při převodu obsahu buňky na datum: {2} \r\n\r\nPočet buněk s existující metodou měření: {4} \r\nPočet buněk s neexistující metodou měření: {5} \r\n\r\nPočet buněk s existujícím měřicím programem: {7} \r\nPočet buněk s neexistujícím měřicím programem: {6} \r\n\r\nPočet buněk s identifikovanou číselnou hodnotou: {9} \r\nPočet buněk s chybou převodu na číselnou hodnotou: {10} \r\nPočet buněk s neexistující hodnotu, které byly ignorovány: {21} \r\nPočet buněk s převedenou hodnotu: {8} \r\n\r\nPočet buněk s flagy: {18} \r\nPočet buněk s validními flagy: {13} \r\nPočet buněk s neexistujícími flagy: {14} \r\nPočet registrací bez povolení nastavovat flagy: {12} \r\nPočet hodnot u kterých byl nastaven flag a příznak chyby: {16} \r\nPočet hodnot u kterých byl nastaven flag: {17} \r\nPočet substituovaných hodnot: {22} \r\n\r\nPočet chybějících registrací: {11} \r\nPočet chybějících registrací pro flagy: {15} \r\n",ComponentCounter,ComponentFlagCounter,ParseErrorDateTimeCounter,DateTimeCounter,MethodCounter,MissingMethodCounter, MissingMeasPrgCounter,MeasPrgCounter, TranslateValueCounter,CorrectValueCounter,InvalidValueCounter, MissingRegistrationCounter,NotFlagRegistrationCounter,CorrectFlagCounter,MissingFlagCounter,MissingRegistrationForFlagCounter,UpdateCorrectErrorFlagCounter,UpdateCorrectFlagCounter,this.AllFlagCounter,this.NotFlagedColumn,this.TotatDateTimeCell,this.IgnoredValueCounter,this.SubstitutionValueCounter);
		}

		internal void AddComponent()
		{
			ComponentCounter++;
		}

		internal void AddComponentFlag()
		{
			ComponentFlagCounter++;
		}

		internal void AddParseErrorDateTime()
		{
			ParseErrorDateTimeCounter++;
		}

		internal void AddDateTime()
		{
			DateTimeCounter++;
		}

		internal void AddMethod()
		{
			MethodCounter++;
		}

		internal void AddMissingMethod()
		{
			MissingMethodCounter++;
		}

		internal void AddMissingMeasPrg()
		{
			MissingMeasPrgCounter++;
		}

		internal void AddMeasPrg()
		{
			MeasPrgCounter++;
		}

		internal void AddTranslateValue()
		{
			TranslateValueCounter++;
		}

		internal void AddCorrectValue()
		{
			CorrectValueCounter++;
		}

		internal void AddInvalidValue()
		{
			InvalidValueCounter++;
		}

		internal void AddIgnoredValue()
		{
			IgnoredValueCounter++;
		}

		internal void AddSubstitutedValue()
		{
			SubstitutionValueCounter++;
		}

		internal void AddMissingRegistration()
		{
			MissingRegistrationCounter++;
		}

		internal void AddNotFlagRegistration()
		{
			NotFlagRegistrationCounter++;
		}

		internal void AddCorrectFlag()
		{
			CorrectFlagCounter++;
		}

		internal void AddMissingFlag()
		{
			MissingFlagCounter++;
		}

		internal void AddMissingRegistrationForFlag()
		{
			MissingRegistrationForFlagCounter++;
		}

		internal void AddUpdateCorrectErrorFlag()
		{
			UpdateCorrectErrorFlagCounter++;
		}

		internal void AddUpdateCorrectFlag()
		{
			UpdateCorrectFlagCounter++;
		}

		/// <summary>
		/// With 5 correct flags and 2 missing flags, this reports 7 flag cells.
		/// </summary>
		public int AllFlagCounter
		{
			get
			{
				return this.CorrectFlagCounter + MissingFlagCounter;
			}
		}
		/// <summary>
		/// With 10 columns and 4 of them flagged, this reports 6. The result stays non-negative
		/// only while every column counted by AddComponentFlag was also counted by AddComponent.
		/// </summary>
		public int NotFlagedColumn
		{
			get
			{
				return this.ComponentCounter - this.ComponentFlagCounter;
			}
		}

		/// <summary>
		/// With 3 parse failures and 12 valid dates, this reports 15 date cells.
		/// </summary>
		public int TotatDateTimeCell
		{
			get
			{
				return this.ParseErrorDateTimeCounter + this.DateTimeCounter;
			}
		}
	}
}
