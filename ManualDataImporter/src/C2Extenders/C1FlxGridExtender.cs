using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;

namespace C2Extenders
{
	/// <summary>
	/// Helpers for the C1FlexGrid.
	/// </summary>
	public static class C1FlxGridExtender
	{
		/// <summary>
		/// The text the cells of rows row1..row2 and columns col1..col2 show, for the clipboard:
		/// columns separated by tabs, rows by new lines; withCaptions puts a line of the column
		/// captions first.
		/// </summary>
		public static object CopyDataDisplay(C1FlexGrid grid, int row1, int row2, int col1, int col2, bool withCaptions)
		{
			StringBuilder text = new StringBuilder();
			if (withCaptions)
			{
				text.Append(string.Join("\t", Enumerable.Range(col1, col2 - col1 + 1).Select(col => grid.Cols[col].Caption))).Append("\r\n");
			}

			for (int row = row1; row <= row2; row++)
			{
				int current = row;
				text.Append(string.Join("\t", Enumerable.Range(col1, col2 - col1 + 1).Select(col => grid.GetDataDisplay(current, col))));
				if (row < row2)
				{
					text.Append("\r\n");
				}
			}

			return text.ToString();
		}

		/// <summary>
		/// UserData of the cursor row, or null when there is no cursor row.
		/// </summary>
		public static object GetCurrentUserDataSafe(this C1FlexGrid grid)
		{
			int row = grid.Row;
			return row >= 0 && row < grid.Rows.Count ? grid.Rows[row].UserData : null;
		}
	}
}
