namespace ManualDataImporter
{
	/// <summary>
	/// Odkud se bere počátek přidávaných časových razítek.
	/// </summary>
	public enum BeginTimeSettingsEnum
	{
		ByLastMonthEnum,
		ByLastTimestampEnum,
		BySettingEnum
	}

	/// <summary>
	/// Odkud se bere konec přidávaných časových razítek.
	/// </summary>
	public enum EndTimeSettingsEnum
	{
		ByLastMonthEnum,
		BySettingEnum,
		ByTodayEnum,
		ByValueCountEnum
	}
}
