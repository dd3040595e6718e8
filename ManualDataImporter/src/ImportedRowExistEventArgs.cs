/*
 * Carries a message and timestamp about a row that was already imported, along with an Action
 * value that a handler may change.
 */
using System;
using System.Windows.Forms;

namespace ManualDataImporter
{
  public class ImportedRowExistEventArgs
  {
		public enum ImportedRowExistActionEnum
		{
			CallWarning,
			Ignore,
			Cancel
		}

		private ImportedRowExistActionEnum m_Action;
		private string m_Message;
		private DateTime m_DateTime;

		public ImportedRowExistEventArgs(string message, DateTime dateTime)
		{
			// Each instance starts as CallWarning until Action is set.
			m_Action = ImportedRowExistActionEnum.CallWarning;
			m_Message = message;
			m_DateTime = dateTime;
		}


		public ImportedRowExistActionEnum Action
		{
			get { return m_Action; }
			set { m_Action = value; }
		}

		public string Message
		{
			get { return m_Message; }
		}

		public DateTime TimeStamp
		{
			get { return m_DateTime; }
		}
  }
}
