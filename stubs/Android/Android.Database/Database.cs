// Stands in for android.database: cursors over rows (MatrixCursor), DataSetObserver, SQLException.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        int Position { get; }
        int GetColumnIndex(string columnName);
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        int GetInt(int columnIndex);
        short GetShort(int columnIndex);
        long GetLong(int columnIndex);
        double GetDouble(int columnIndex);
        string GetString(int columnIndex);
        void Close();
        bool IsClosed { get; }
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        public MatrixCursor(string[] columnNames) { columns = columnNames; }
        public void AddRow(object[] columnValues) => rows.Add(columnValues);
        public int Count => rows.Count;
        public int Position { get; private set; } = -1;
        public bool IsClosed { get; private set; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public bool MoveToPosition(int position) { Position = Math.Max(-1, Math.Min(position, rows.Count)); return Position >= 0 && Position < rows.Count; }
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToNext() => MoveToPosition(Position + 1);
        object Cell(int i) => rows[Position][i];
        string Text(int i) => Convert.ToString(Cell(i), System.Globalization.CultureInfo.InvariantCulture);
        public int GetInt(int columnIndex) => Cell(columnIndex) == null ? 0 : int.Parse(Text(columnIndex));
        public short GetShort(int columnIndex) => (short)GetInt(columnIndex);
        public long GetLong(int columnIndex) => Cell(columnIndex) == null ? 0 : long.Parse(Text(columnIndex));
        public double GetDouble(int columnIndex) => Cell(columnIndex) == null ? 0 : double.Parse(Text(columnIndex), System.Globalization.CultureInfo.InvariantCulture);
        public string GetString(int columnIndex) => Cell(columnIndex) == null ? null : Text(columnIndex);
        public void Close() => IsClosed = true;
    }

    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }

    public class SQLException : Java.Lang.RuntimeException
    {
        public SQLException() { }
        public SQLException(string error) : base(error) { }
    }
}
