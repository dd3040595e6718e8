using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using C1.C1Excel;
using NPOI.SS.UserModel;

namespace C2Extenders {

	public static class C1ExcelExtender {
		/// <summary>
		/// Writes the table into the only sheet of a new book: optionally a header row of column names,
		/// then one row per DataRow. Numbers are written as numbers, DateTime as dates, bools as
		/// logical values, anything else as text; DBNull leaves the cell empty.
		/// </summary>
		/// <param name="table">Table to write</param>
		/// <param name="includeColumns">Columns to write, in this order; null = all columns of the table</param>
		/// <param name="excludeColumns">Columns left out; null = none</param>
		/// <param name="writeHeader">Write a first row with the column names</param>
		public static C1XLBook DataTable2ExcelBook(DataTable table, List<DataColumn> includeColumns, List<DataColumn> excludeColumns, bool writeHeader) {
			List<DataColumn> columns = new List<DataColumn>();
			foreach (DataColumn column in includeColumns ?? table.Columns.Cast<DataColumn>()) {
				if (excludeColumns == null || !excludeColumns.Contains(column)) {
					columns.Add(column);
				}
			}

			C1XLBook book = new C1XLBook();
			ISheet sheet = book.Sheet;
			ICellStyle dateStyle = sheet.Workbook.CreateCellStyle();
			dateStyle.DataFormat = sheet.Workbook.CreateDataFormat().GetFormat("dd.mm.yyyy hh:mm:ss");

			int rowIndex = 0;
			if (writeHeader) {
				IRow header = sheet.CreateRow(rowIndex++);
				for (int i = 0; i < columns.Count; i++) {
					header.CreateCell(i).SetCellValue(columns[i].ColumnName);
				}
			}
			foreach (DataRow row in table.Rows) {
				IRow sheetRow = sheet.CreateRow(rowIndex++);
				for (int i = 0; i < columns.Count; i++) {
					object value = row[columns[i]];
					if (value == DBNull.Value) {
						continue;
					}
					ICell cell = sheetRow.CreateCell(i);
					if (value is DateTime) {
						cell.SetCellValue((DateTime)value);
						cell.CellStyle = dateStyle;
					}
					else if (value is bool) {
						cell.SetCellValue((bool)value);
					}
					else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
						|| value is long || value is ulong || value is float || value is double || value is decimal) {
						cell.SetCellValue(Convert.ToDouble(value));
					}
					else {
						cell.SetCellValue(Convert.ToString(value));
					}
				}
			}
			return book;
		}
	}
}
