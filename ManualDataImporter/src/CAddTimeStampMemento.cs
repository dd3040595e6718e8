/*
 * Keeps the seven values of the 'add series' input as one snapshot: SetState copies its arguments
 * into private fields and GetState hands them back through ref parameters. Before any SetState,
 * GetState gives both settings as ByLastMonthEnum, both dates as the construction day, zero data
 * and count, and a null value type.
 */
using System;


namespace ManualDataImporter
{
	/// <summary>
	/// Starto-koncový pamatovač pro 'Přidání řady'.
	/// </summary>
	public class CAddTimeStampMemento
	{
		double m_Data;
		CValueType m_ValueType;
		int m_ValueCount;

		BeginTimeSettingsEnum m_BeginTimeSettings = BeginTimeSettingsEnum.ByLastMonthEnum;
		EndTimeSettingsEnum m_EndTimeSettings = EndTimeSettingsEnum.ByLastMonthEnum;
		/// <summary>
		/// DateTime.Today is read once when the object is built, so these default dates stay on
		/// that day even if the object outlives midnight.
		/// </summary>
		DateTime m_DatBegin = DateTime.Today;
		DateTime m_DatEnd = DateTime.Today;


		public CAddTimeStampMemento()
		{
		}


		public void GetState
			(ref BeginTimeSettingsEnum beginTimeSettings,
			ref EndTimeSettingsEnum endTimeSettings,
			ref double data,
			ref CValueType valueType,
			ref DateTime datBegin,
			ref DateTime datEnd,
			ref int valueCount)
		{
			beginTimeSettings = m_BeginTimeSettings;
			endTimeSettings = m_EndTimeSettings;
			data = m_Data;
			valueType = m_ValueType;
			datBegin = m_DatBegin;
			datEnd = m_DatEnd;
			valueCount = m_ValueCount;
		}


		public void SetState
			(BeginTimeSettingsEnum beginTimeSettings,
			EndTimeSettingsEnum endTimeSettings,
			double data,
			CValueType valueType,
			DateTime datBegin,
			DateTime datEnd,
			int valueCount)
		{
			m_BeginTimeSettings = beginTimeSettings;
			m_EndTimeSettings = endTimeSettings;
			m_Data = data;
			m_ValueType = valueType;
			m_DatBegin = datBegin;
			m_DatEnd = datEnd;
			m_ValueCount = valueCount;
		}
	}
}
