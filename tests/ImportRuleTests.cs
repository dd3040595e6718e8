/*
 * Tests the CSV import rules through one instance at a time: date parsing in each format and with
 * completion, numeric translation with error and missing-value codes and comparison rules, limit
 * substitution by registration, and reloading of all of these from the configuration file. The
 * error codes, flags and registrations come from the example data that ExampleData's Open builds
 * in a fresh directory from NewDataDirectory. Saves go through the local SaveConfiguration helper,
 * so the registry values under Data are the same after each save as before it.
 */
using System;
using System.Linq;
using IDEA.Library;
using Microsoft.Win32;
using Xunit;
using Method = ManualDataImporter.ValueTranslateRuleItem.ValueComparationMethodEnum;

namespace ManualDataImporter.Tests
{
	/// <summary>The import rules: date and value translation, substitution, and their place in the config file.</summary>
	public class ImportRuleTests : ExampleData
	{
		[Fact]
		public void DateFormatsAndCompletions()
		{
			DateTranslateRule rule = new DateTranslateRule();
			Assert.Equal(DateTranslateRule.DateFormatEnum.DMR, rule.DateFormat);
			// A new rule reads day, month, year in that order, with seconds defaulting to 0.
			Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 0), rule.Translate("01.03.2024 10:15"));
			// Quotes go, "1. 3." reads as "1.3.", and a date without time is midnight.
			Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 30), rule.Translate("\"1. 3. 2024 10:15:30\""));
			// Dashes work as separators as well as dots.
			Assert.Equal(new DateTime(2024, 3, 1), rule.Translate("1-3-2024"));
			// Each text puts day 1 and month 3 where its format expects them, so all three parse
			// to the same instant as the DMR text above.
			var formats = new (DateTranslateRule.DateFormatEnum Format, string Text)[]
			{
				(DateTranslateRule.DateFormatEnum.MDR, "03/01/2024 10:15"),
				(DateTranslateRule.DateFormatEnum.RMD, "2024-03-01 10:15"),
				(DateTranslateRule.DateFormatEnum.RDM, "2024.01.03 10:15"),
			};
			foreach (var f in formats)
			{
				rule.DateFormat = f.Format;
				Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 0), rule.Translate(f.Text));
			}

			rule.DateFormat = DateTranslateRule.DateFormatEnum.DMR;
			// Day 32 still splits into parts, but building the DateTime fails; the message lists
			// the parts as read.
			Exception error = Assert.Throws<Exception>(() => rule.Translate("32.03.2024 10:00"));
			Assert.Equal("Převod datumu se nezdařil (R=2024, M=03, D=32, H=10, MI=00, S=0)", error.Message);
			// Without a year and without year completion the text cannot be parsed.
			Assert.Throws<Exception>(() => rule.Translate("01.03"));

			// A missing date part is completed; a time part with completion is overwritten.
			rule.IsYearCompletion = true;
			rule.YearReplace = 2023;
			rule.IsHourCompletion = true;
			rule.HourReplace = 6;
			Assert.Equal(new DateTime(2023, 3, 1, 6, 0, 0), rule.Translate("01.03."));
			// The year is present, so 2024 stays; the hour 10 is still replaced by 6 while the
			// minutes 15 are kept.
			Assert.Equal(new DateTime(2024, 3, 1, 6, 15, 0), rule.Translate("01.03.2024 10:15"));

			// Separate columns: an empty part is completed in its own place, whatever the format.
			rule = new DateTranslateRule { DateFormat = DateTranslateRule.DateFormatEnum.MDR, IsDayCompletion = true, DayReplace = 2 };
			// This overload takes year, month, day, hour, minute and second in that fixed order,
			// so MDR does not matter; " 3 " is trimmed, the empty day becomes 2, and empty minute
			// and second become 0.
			Assert.Equal(new DateTime(2024, 3, 2, 10, 0, 0), rule.Translate("2024", " 3 ", "", "10", "", ""));
			// An empty hour without hour completion gives 0 rather than an error.
			Assert.Equal(new DateTime(2024, 3, 1, 0, 0, 0), rule.Translate("2024", "3", "1", "", "", ""));
			// Only the year has no completion here, so an empty year throws.
			Assert.Throws<Exception>(() => rule.Translate("", "3", "1", "10", "", ""));
		}

		[Fact]
		public void ValueTranslationWithErrorsMissingValuesAndRules()
		{
			CDataErrorCodeColl codes = Open(NewDataDirectory()).DataErrorCodeColl;
			ValueTranslateRuleColl coll = new ValueTranslateRuleColl { ErrorReplaceValue = codes[-9929], MissingReplaceValue = codes[-5009] };
			int type;
			bool ignored;
			// A value kept as is is typed with the second argument (0); one marked as an error
			// gets the third (9).
			double Translate(string text) => coll.Translate(text, 0, 9, out type, out ignored);

			// A comma works as the decimal separator.
			Assert.Equal(1.5, Translate("1,5"));
			Assert.Equal(0, type);
			// Surrounding spaces and single quotes are stripped before parsing.
			Assert.Equal(2.25, Translate(" '2.25' "));
			// Parsed values are rounded to six decimal places: 0.1234567 becomes 0.123457.
			Assert.Equal(0.123457, Translate("0.1234567"));
			// By default unparsable text gives the id of ErrorReplaceValue instead of throwing.
			Assert.Equal(-9929, Translate("x"));
			Assert.Equal(9, type);
			// Whitespace-only text counts as missing and gets the missing code, also with type 9.
			Assert.Equal(-5009, Translate(" "));
			Assert.Equal(9, type);
			Assert.False(ignored);
			// An ignored missing value needs no replacement code.
			coll.MissingValueBehavior = ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue;
			coll.MissingReplaceValue = null;
			Translate("");
			Assert.True(ignored);
			coll.MissingReplaceValue = codes[-5009];
			coll.ErrorConvertBehavior = ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError;
			Assert.Equal("Položku 'x' se nepodařilo převést na numerickou hodnotu.", Assert.Throws<Exception>(() => Translate("x")).Message);

			// The first matching rule wins; it marks the value as an error, replaced by its code
			// or kept.
			coll.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsLessThan, ComparationValue = 0 });
			// This rule comes before the equal-to-100 rule, so "100" gets -5009 from here and
			// never reaches -9929.
			coll.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsGreaterOrEqualThan, ComparationValue = 100, ReplacingValue = codes[-5009] });
			coll.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsEqualTo, ComparationValue = 100, ReplacingValue = codes[-9929] });
			// -3 matches the first rule, which has no ReplacingValue: the number stays but the
			// type becomes 9.
			Assert.Equal(-3, Translate("-3"));
			Assert.Equal(9, type);
			Assert.Equal(-5009, Translate("100"));
			// 99 matches no rule, so it keeps type 0.
			Assert.Equal(99, Translate("99"));
			Assert.Equal(0, type);
			Assert.Equal("HODNOTA < 0 --> původní hodnota", coll[0].ToString());

			// Each comparison at its own limit.
			var matches = new[] { Method.ValueIsLessThan, Method.ValueIsLessOrEqualThan, Method.ValueIsEqualTo, Method.ValueIsGreaterOrEqualThan, Method.ValueIsGreaterThan }.Where(m =>
			{
				// Every method is tested against its own limit 5 with the value 5; success is set
				// only when the comparison holds.
				new ValueTranslateRuleItem { ValueComparationMethod = m, ComparationValue = 5 }.Translate(5, out bool success);
				return success;
			});
			// At the limit itself the strict comparisons fail and the inclusive ones succeed.
			Assert.Equal("ValueIsLessOrEqualThan ValueIsEqualTo ValueIsGreaterOrEqualThan", string.Join(" ", matches));
		}

		[Fact]
		public void SubstitutionByRegistration()
		{
			CApplication app = Open(NewDataDirectory());
			ValueSubstituteRuleColl coll = new ValueSubstituteRuleColl { SetFlagEnabled = true, Flag = app.DataFlagColl["REC"] };
			// One rule per component and method: registrations 1 and 2, 3 and 4 share theirs.
			coll.SafeAdd(app.GetRegistrationColl());
			Assert.Equal(new[] { "SO2 UVF", "BZN GC", "H2O GRAV" }, coll.Select(r => r.ComponentAbbrev + " " + r.MeasMethodAbbrev));
			// Lower-case abbreviations still find the existing SO2/UVF rule, the same one
			// registration 2 maps to.
			ValueSubstituteRule rule = coll.SafeAdd("so2", "uvf");
			Assert.Same(coll.GetFor(Reg(app, 2)), rule);
			rule.LowerLimit = rule.LowerLimitSubstitution = 1;
			rule.UpperLimit = rule.UpperLimitSubstitution = 100;
			// After this, registration 10 has no rule.
			coll.Remove(coll.GetFor(Reg(app, 10)));

			// While the collection is disabled, values pass through unchanged.
			Assert.Equal(0.5, coll.Substitute(Reg(app, 1), 0.5, out bool changed, out string flag));
			Assert.False(changed);
			coll.Enabled = true;
			// 0.5 is below the lower limit 1, so it becomes the lower substitution 1.
			Assert.Equal(1, coll.Substitute(Reg(app, 1), 0.5, out changed, out flag));
			Assert.True(changed);
			Assert.Equal("R", flag);
			// 250 exceeds the upper limit 100 and becomes 100; here the reported flag is empty.
			Assert.Equal(100, coll.Substitute(Reg(app, 1), 250, out changed, out flag));
			Assert.True(changed);
			Assert.Equal("", flag);
			// A value equal to a limit is not substituted.
			Assert.Equal(1, coll.Substitute(Reg(app, 1), 1, out changed, out flag));
			Assert.False(changed);
			// A registration without a rule keeps its value.
			Assert.Equal(-1, coll.Substitute(Reg(app, 10), -1, out changed, out flag));
			Assert.False(changed);
			coll.SetFlagEnabled = false;
			// With SetFlagEnabled off, a substituted value reports no flag.
			coll.Substitute(Reg(app, 1), 0.5, out changed, out flag);
			Assert.Equal("", flag);
		}

		[Fact]
		public void RulesAreKeptInTheConfigFile()
		{
			string dir = NewDataDirectory();
			CApplication app = Open(dir);
			CDataErrorCodeColl codes = app.DataErrorCodeColl;
			ImportRulesCSV rules = app.ImportRulesCSV;
			// Every setting below differs from its default, so the reload can show it was stored.
			rules.LastImportedFile = "/data/hodnoty.csv";
			rules.DateTranslateRule.DateFormat = DateTranslateRule.DateFormatEnum.Separate;
			rules.DateTranslateRule.IsMonthCompletion = true;
			rules.DateTranslateRule.MonthReplace = 7;
			rules.DateTranslateRule.IsSecondCompletion = true;
			rules.DateTranslateRule.SecondReplace = 30;
			ValueTranslateRuleColl values = rules.ValueTranslateRuleColl;
			values.ErrorConvertBehavior = ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError;
			values.ErrorReplaceValue = codes[-9929];
			values.MissingValueBehavior = ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue;
			values.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsLessThan, ComparationValue = 0.5 });
			values.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsGreaterThan, ComparationValue = 100, ReplacingValue = codes[-5009] });
			// This repeats the first rule exactly.
			values.Add(new ValueTranslateRuleItem { ValueComparationMethod = Method.ValueIsLessThan, ComparationValue = 0.5 });
			rules.ValueSubstituteRuleColl.Enabled = true;
			rules.ValueSubstituteRuleColl.SetFlagEnabled = true;
			rules.ValueSubstituteRuleColl.Flag = app.DataFlagColl["NV"];
			rules.ValueSubstituteRuleColl.SafeAdd("SO2", "UVF").UpperLimit = 12.5;
			// The configuration is written to the directory and then read back by a second
			// application opened on it.
			SaveConfiguration(app);

			ImportRulesCSV back = Open(dir).ImportRulesCSV;
			Assert.Equal("/data/hodnoty.csv", back.LastImportedFile);
			DateTranslateRule date = back.DateTranslateRule;
			Assert.Equal(DateTranslateRule.DateFormatEnum.Separate, date.DateFormat);
			Assert.Equal((false, true, false, true, 7, 30), (date.IsYearCompletion, date.IsMonthCompletion, date.IsHourCompletion, date.IsSecondCompletion, date.MonthReplace, date.SecondReplace));
			values = back.ValueTranslateRuleColl;
			Assert.Equal(ValueTranslateRuleColl.ErrorConvertBehaviorEnum.ThrowError, values.ErrorConvertBehavior);
			Assert.Equal(ValueTranslateRuleColl.MissingValueBehaviorEnum.IgnoreValue, values.MissingValueBehavior);
			Assert.Equal(-9929, values.ErrorReplaceValue.Id);
			// MissingReplaceValue was never set on these rules, so it reloads as null.
			Assert.Null(values.MissingReplaceValue);
			// The repeated rule is read once.
			Assert.Equal(new[] { "HODNOTA < 0.5 --> původní hodnota", "HODNOTA > 100 --> Chybí hodnota" }, values.Select(v => v.ToString()));
			ValueSubstituteRuleColl substitutes = back.ValueSubstituteRuleColl;
			Assert.True(substitutes.Enabled && substitutes.SetFlagEnabled);
			// The limits that were not set reload as their defaults, 0 and 10000.
			Assert.Equal("SO2; UVF; lol:0; lols:0; upl:12.5; upls:10000", substitutes.Single().ToString());
			// The chosen flag is read back, and so is no flag.
			Assert.Equal("NV", substitutes.Flag.Abbrev);
			// Saving again from the first application overwrites the stored flag with none.
			rules.ValueSubstituteRuleColl.Flag = null;
			SaveConfiguration(app);
			Assert.Null(Open(dir).ImportRulesCSV.ValueSubstituteRuleColl.Flag);
		}

		/// <summary>CApplication.SaveConfiguration also writes the user's settings of the program; they are put back.</summary>
		internal static void SaveConfiguration(CApplication app)
		{
			RegistryKey data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
			// Each value name and value is copied into a dictionary, so the key can be rebuilt
			// after the save.
			var saved = data.GetValueNames().ToDictionary(name => name, name => data.GetValue(name));
			// finally restores the values even when the save throws.
			try
			{
				app.SaveConfiguration();
			}
			finally
			{
				// The whole subkey is deleted, so any values the save added disappear too; false
				// means no exception if it is already gone.
				MyRegistry.UserAppDataRegistry.DeleteSubKeyTree("Data", false);
				data = MyRegistry.UserAppDataRegistry.CreateSubKey("Data");
				foreach (var value in saved)
					data.SetValue(value.Key, value.Value);
			}
		}
	}
}
