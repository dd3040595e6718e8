// Stand-in for ComponentOne's C1.C1Excel.C1XLBook, which is not served here: a workbook with one
// sheet that C2Extenders.C1ExcelExtender fills, saved as an .xls (BIFF8) file. The work is handed
// on to NPOI's HSSFWorkbook.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace C1.C1Excel {

	public class C1XLBook {
		readonly HSSFWorkbook m_Workbook = new HSSFWorkbook();

		public C1XLBook() {
			Sheet = m_Workbook.CreateSheet("List1");
		}

		/// <summary>The book's only sheet.</summary>
		public ISheet Sheet { get; private set; }

		/// <summary>Writes the book as an .xls file, replacing an existing one.</summary>
		public void Save(string fileName) {
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write)) {
				m_Workbook.Write(stream);
			}
		}
	}
}
