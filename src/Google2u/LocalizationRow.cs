using System;

namespace Google2u
{
	/// <summary>
	/// One row of Localization: a text per language column. An empty cell gives the first column's
	/// text (English); an unknown column or index gives an empty string.
	/// </summary>
	public class LocalizationRow
	{
		private readonly string[] columns;
		private readonly string[] cells;

		internal LocalizationRow(string[] columns, string[] cells)
		{
			this.columns = columns;
			this.cells = new string[columns.Length];
			for (int i = 0; i < this.cells.Length; i++)
			{
				this.cells[i] = i < cells.Length ? cells[i] : string.Empty;
			}
		}

		public int Length
		{
			get { return cells.Length; }
		}

		public string this[int index]
		{
			get { return GetStringDataByIndex(index); }
		}

		public string GetStringDataByIndex(int index)
		{
			if (index < 0 || index >= cells.Length)
			{
				return string.Empty;
			}
			return cells[index].Length > 0 ? cells[index] : cells[0];
		}

		/// <summary>
		/// The text of the column named colID (a language code such as "EN").
		/// </summary>
		public string GetStringData(string colID)
		{
			return GetStringDataByIndex(Array.IndexOf(columns, colID));
		}
	}
}
