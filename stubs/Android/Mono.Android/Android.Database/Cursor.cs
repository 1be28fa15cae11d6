// Stand-in for Android.Database.ICursor and MatrixCursor (Mono.Android): rows of string columns
// read through a moving position.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public partial interface ICursor : IDisposable
    {
        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);

        void Close();
    }

    public partial class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] _columns;
        private readonly List<object[]> _rows = new List<object[]>();
        private int _position = -1;

        public MatrixCursor(string[] columnNames)
        {
            _columns = columnNames;
        }

        public void AddRow(object[] columnValues) => _rows.Add(columnValues);

        public bool MoveToFirst() => Move(0);

        public bool MoveToNext() => Move(_position + 1);

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        /// <summary>
        /// Read before MoveToFirst or past the last row, this throws ArgumentOutOfRangeException;
        /// Android throws CursorIndexOutOfBoundsException.
        /// </summary>
        public string GetString(int columnIndex) => _rows[_position][columnIndex]?.ToString();

        public void Close() => Dispose();

        private bool Move(int position)
        {
            _position = Math.Min(position, _rows.Count);
            return _position < _rows.Count;
        }
    }
}
