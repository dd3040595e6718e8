namespace ManualDataImporter
{
	/// <summary>
	/// Sloupec s doplňujícími údaji v exportu (jméno sloupce a jeho popisek).
	/// </summary>
	public class CExtraDataColumn
	{
		public CExtraDataColumn (string columnName, string caption)
		{
			ColumnName = columnName;
			Caption = caption;
		}

		public string ColumnName { get; private set; }

		public string Caption { get; private set; }

		public override string ToString ()
		{
			return Caption;
		}
	}
}
