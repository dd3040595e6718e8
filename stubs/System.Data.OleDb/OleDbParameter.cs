// Stand-in for System.Data.OleDb.OleDbParameter and OleDbParameterCollection (Jet provider not
// served here; see OleDbConnection.cs). As with Jet, parameters are bound by their position in the
// collection; their names are never matched. OleDbCommand hands the values on to SQLite.
using System;
using System.Collections.Generic;

namespace System.Data.OleDb {

	public sealed class OleDbParameter {
		/// <param name="name">Only for the reader of the calling code: binding is positional.</param>
		public OleDbParameter(string name, object value) {
			Value = value;
		}

		internal object Value { get; private set; }
	}

	public sealed class OleDbParameterCollection {
		readonly List<OleDbParameter> m_Items = new List<OleDbParameter>();

		public OleDbParameter AddWithValue(string parameterName, object value) {
			OleDbParameter parameter = new OleDbParameter(parameterName, value);
			m_Items.Add(parameter);
			return parameter;
		}

		public void Insert(int index, OleDbParameter value) {
			m_Items.Insert(index, value);
		}

		public void Clear() {
			m_Items.Clear();
		}

		internal int Count { get { return m_Items.Count; } }

		internal OleDbParameter this[int index] { get { return m_Items[index]; } }
	}
}
