/*
 * Holds one value waiting to be imported into a registration, along with the grid row it came
 * from. The constructor captures the timestamp, value type id, value and flags. SetFlags can
 * rewrite the flags, and optionally the value type, before Import runs. Import copies the current
 * fields into a one-row table and passes that row to the registration's values.
 */
using C1.Win.C1FlexGrid;

using System;
using System.Collections;
using System.Data;

namespace ManualDataImporter
{
    class ImportPack
    {
        private Row m_Source = null;
        public ImportPack(CRegistration registration, DateTime timeStamp, int valueTypeId, double value, string flags, Row source)
        {
            m_Registration = registration;
            m_TimeStamp = timeStamp;
            m_ValueTypeId = valueTypeId;
            m_Value = value;
            m_Flags = flags;
            m_Source = source;
        }
        /// <summary>
        /// Builds a throwaway DataTable only to get a DataRow with the column names ImportRow
        /// reads. isRewrite and the returned success flag pass straight through.
        /// </summary>
        public bool Import(bool isRewrite)
        {
            DataTable dataTable = new DataTable()
            {
                Columns = { { "time_stamp", typeof(DateTime)}, { "id_value_type", typeof(int)}, { "data", typeof(double) }, {"flags", typeof(string)} }
            };
            DataRow row = dataTable.Rows.Add(m_TimeStamp, m_ValueTypeId, m_Value, m_Flags);
            return m_Registration.Values.ImportRow(row, isRewrite);
        }

        public DateTime TimeStamp
        { get { return m_TimeStamp; } }

        public CRegistration Registration
        { get { return m_Registration; } }
        public Row Source
        { get { return m_Source; } }

        private CRegistration m_Registration;
        private DateTime m_TimeStamp;
        private int m_ValueTypeId;
        private double m_Value;
        private string m_Flags;

        /// <summary>
        /// Besides rewriting the flags, this switches the value to the given value type's id.
        /// </summary>
        internal void SetFlags(string flags, CValueType valueType)
        {
            this.SetFlags(flags.Split(CDataFlagColl.Separators));
            m_ValueTypeId = valueType.Id;
        }
        internal void SetFlags(string flags)
        {
            this.SetFlags(flags.Split(CDataFlagColl.Separators));
        }

        /// <summary>
        /// Drops repeated flag tokens, keeping their first-occurrence order, and rejoins them with
        /// commas. For example, if ',' is a separator, "A,B,A" becomes "A,B". flags must not be
        /// null because Split is called on it.
        /// </summary>
        private void SetFlags(string[] flags)
        {
            ArrayList arrayList = new ArrayList(flags.Length);
            foreach (string s in flags)
            {
                if (!arrayList.Contains(s))
                {
                    arrayList.Add(s);
                }
            }
            if (arrayList.Count > 0)
            { string[] values = new string[arrayList.Count]; int i = 0; foreach (string s in arrayList) { values[i++] = s; } m_Flags = string.Join(",", values); }
            else { m_Flags = string.Empty; }
        }
    }
}
