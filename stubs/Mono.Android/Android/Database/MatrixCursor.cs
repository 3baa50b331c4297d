// Stands in for Mono.Android's Android.Database.MatrixCursor: a cursor over rows held in memory.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] columnNames;
        private readonly List<object[]> rows = new List<object[]>();
        private int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            this.columnNames = columnNames;
        }

        /// <summary>
        /// Rows of any length are kept here, where Android's AddRow throws IllegalArgumentException
        /// when the length differs from the column count.
        /// </summary>
        public void AddRow(object[] columnValues)
        {
            rows.Add(columnValues);
        }

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public bool MoveToNext()
        {
            position = Math.Min(position + 1, rows.Count);
            return position < rows.Count;
        }

        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(columnNames, columnName);
        }

        public int GetInt(int columnIndex)
        {
            // A fractional number is rounded here by Convert.ToInt32, where Android truncates it,
            // so 2.7 gives 3 rather than 2.
            return Convert.ToInt32(rows[position][columnIndex]);
        }

        public string GetString(int columnIndex)
        {
            return rows[position][columnIndex]?.ToString();
        }
    }
}
