/*
 * Turns irregular daily readings from one or two registrations into a regular series, one value
 * every interval days, and writes it into a target registration. Readings of value type id 0 are
 * laid onto a day-by-day table, and each one also fills empty neighbouring days within the
 * insertBefore/addAfter window. Each grid point then gets the average of its window. When fewer
 * than validCount days hold a value, it gets errorCode with the invalid value type instead. Grid
 * points are aligned to dateStart and carry its time of day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace ManualDataImporter
{
    public static class Linearizator
    {
        /// <summary>
        /// Replaces the target's data. The target is deleted and its cache cleared even when no
        /// source has rows, so an empty result leaves the target empty. Each item is then added as
        /// one new value at its timestamp.
        /// </summary>
        internal static void Linearize(CRegistration primaryReg, CRegistration secondaryReg, CRegistration targetReg, CValueType validValueType, CValueType invalidValueType, DateTime dateStart, int interval,
            int insertBefore, int addAfter, int validCount, int errorCode, string flag)
        {
            Dictionary<DateTime, LinearizeItem> dict;
            if (primaryReg.Values.GetIsAnyRows() || (secondaryReg != null && secondaryReg.Values.GetIsAnyRows()))
            {
                dict = GetLinearizeData(primaryReg, secondaryReg, validValueType, invalidValueType, dateStart, interval, insertBefore, addAfter, validCount, errorCode, flag);
            }
            else
            {
                dict = new Dictionary<DateTime, LinearizeItem>();
            }

            CValues.DeleteData(new CDeleteDataSetting(new CRegistrationColl { targetReg }));
            targetReg.ClearCache();
            DataTable targetValues = targetReg.Values.DataTable;
            
            
            foreach (KeyValuePair<DateTime, LinearizeItem> keyValue in dict)
            {
                targetReg.Values.AddNew(new DateTime[1] { keyValue.Key }, keyValue.Value.ValueType, keyValue.Value.Value, keyValue.Value.Flag);
            }
        }

        /// <summary>
        /// The day range runs from the first reading minus insertBefore days to the last reading
        /// plus addAfter days, both truncated to midnight. Primary defines each end, and secondary
        /// is used only for an end primary cannot give. Primary is added before secondary, so on
        /// days both could fill, primary's readings win.
        /// </summary>
        public static Dictionary<DateTime, LinearizeItem> GetLinearizeData(CRegistration primaryReg, CRegistration secondaryReg, CValueType validValueType, CValueType invalidValueType, DateTime dateStart, int interval,
            int insertBefore, int addAfter, int validCount, int errorCode, string flag)
        {
            DateTime? begin = primaryReg.Values.FirstTimeStamp?.AddDays(-insertBefore).Date;
            DateTime? end = primaryReg.Values.LastTimeStamp?.AddDays(addAfter).Date;
            if (begin == null)
            {
                begin = secondaryReg?.Values.FirstTimeStamp?.AddDays(-insertBefore).Date;
            }
            if (end == null)
            {
                end = secondaryReg?.Values.LastTimeStamp?.AddDays(addAfter).Date;
            }

            if (begin == null)
            {
                throw new Exception("Nelze zjistit časové razítko první platné hodnoty.");
            }
            else if (end == null)
            {
                throw new Exception("Nelze zjistit časové razítko poslední platné hodnoty.");
            }

            var timeValueDict = GetTimeStampDict(begin.Value, end.Value);
            AddValues(timeValueDict, insertBefore, addAfter, primaryReg);
            AddValues(timeValueDict, insertBefore, addAfter, secondaryReg);

            // First grid point on or after begin, stepped from dateStart in whole intervals.
            var period = GetNearTimeStamp(dateStart.Date, begin.Value, interval);
            
            // Number of further steps that still fit before end. For example, period Jan 15, end
            // Jan 30 and interval 7 give floor(15/7) = 2, so the points are Jan 15, 22 and 29.
            int count = (int)Math.Floor((end.Value - period).TotalDays / interval);
            Dictionary<DateTime, LinearizeItem> result = new Dictionary<DateTime, LinearizeItem>(count + 1);
            for (int i = 0; i <= count; i++)
            {
                var dayTime = period.AddDays(i * interval);
                // The grid date stays at midnight for lookups, while the stored key takes
                // dateStart's time of day.
                var timeStamp = new DateTime(dayTime.Year, dayTime.Month, dayTime.Day, dateStart.Hour, dateStart.Minute, dateStart.Second);
                var avg = GetAvg(timeValueDict, insertBefore, addAfter, validCount, dayTime);
                if (avg != null)
                {
                    result.Add(timeStamp, new LinearizeItem(avg.Value, validValueType, flag));
                }
                else
                {
                    result.Add(timeStamp, new LinearizeItem(errorCode, invalidValueType, flag));

                }
            }
            return result;
        }

        /// <summary>
        /// Averages the day values from dayBefore days before to dayAfter days after timeStamp,
        /// skipping days missing from the table or still null. Because SetValue spreads readings,
        /// one reading can count on several days of the same window. Returns null when fewer than
        /// minValidCount values are found.
        /// </summary>
        public static double? GetAvg(Dictionary<DateTime, double?> timeValueDict, int dayBefore, int dayAfter, int minValidCount, DateTime timeStamp)
        {
            int count = 0;
            double sum = 0;
            for (int diff = -dayBefore; diff <= dayAfter; diff++)
            {
                double? value;
                timeValueDict.TryGetValue(timeStamp.AddDays(diff), out value);
                if (value != null)
                {
                    sum += value.Value;
                    count++;
                }
            }
            if (count < minValidCount)
            {
                return null;
            }
            return sum / count;
        }

        /// <summary>
        /// Creates one empty entry per midnight from begin through end inclusive, which is count +
        /// 1 keys; count only sizes the initial capacity.
        /// </summary>
        private static Dictionary<DateTime, double?> GetTimeStampDict(DateTime begin, DateTime end)
        {
            
            int count = (int)(end - begin).TotalDays;
            var dict = new Dictionary<DateTime, double?>(count);

            
            for (int i = 0; i <= count; i++)
            {
                dict.Add(begin.AddDays(i), null);
            }
            return dict;
        }

        /// <summary>
        /// Only rows with id_value_type 0 are used, and a null registration adds nothing.
        /// </summary>
        private static void AddValues(Dictionary<DateTime, double?> timeValueDict, int insertBefore, int addAfter, CRegistration registration)
        {
            if (registration == null)
            {
                return;
            }
            
            foreach (var item in registration.Values.DataTable.Rows
                .Cast<DataRow>()
                .Where(it => (int)it["id_value_type"] == 0)
                .Select(it => new { timeStamp = (DateTime)it["time_Stamp"], data = (double)it["data"] }))
            {
                SetValue(timeValueDict, insertBefore, addAfter, item.timeStamp, item.data);
            }
        }
        /// <summary>
        /// Copies the reading to every day from insertBefore days before to addAfter days after its
        /// date. It only fills days that are in the table and still null, so the first reading to
        /// reach a day keeps it. For example, a 10:00 reading on Jan 5 with window 1/2 fills Jan 4
        /// to Jan 7.
        /// </summary>
        private static void SetValue(Dictionary<DateTime, double?> timeValueDict, int insertBefore, int addAfter, DateTime timeStamp, double value)
        {
            for (int diff = -insertBefore; diff <= addAfter; diff++)
            {
                var date = timeStamp.AddDays(diff).Date;
                
                double? existing;
                if (timeValueDict.TryGetValue(date, out existing) && existing == null)
                {
                    timeValueDict[date] = value;
                }
            }
        }

        /// <summary>
        /// Rounds up to the next multiple of intervalLength days from startDate. For example,
        /// startDate Jan 1, date Jan 10 and interval 7 give 9/7, which rounds up to 2, so the
        /// result is Jan 15. A date before startDate works too: Dec 20 gives -12/7, which rounds up
        /// to -1, so the result is Dec 25.
        /// </summary>
        public static DateTime GetNearTimeStamp(DateTime startDate, DateTime date, int intervalLength)
        {
            double coef = (date - startDate).TotalDays / intervalLength;
            return startDate.AddDays(Math.Ceiling(coef) * intervalLength);
        }
    }

    /// <summary>
    /// Immutable result for one grid point: the averaged value or error code, its value type and
    /// its flag.
    /// </summary>
    public class LinearizeItem
    {
        public double Value { get; }
        public CValueType ValueType { get; }
        public string Flag { get; }

        public LinearizeItem(double value, CValueType valueType, string flag)
        {
            this.Value = value;
            this.ValueType = valueType;
            this.Flag = flag;
        }
    }
}
