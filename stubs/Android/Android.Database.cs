// Stand-in for the Android platform (Mono.Android): Android.Database, Android.Provider.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor
    {
        int GetColumnIndexOrThrow(string columnName);
        bool MoveToFirst();
        string GetString(int columnIndex);
    }

    /// <summary>Rows held in memory.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] _colunas;
        private readonly List<object[]> _linhas = new List<object[]>();
        private int _posicao = -1;

        public MatrixCursor(string[] columnNames)
        {
            _colunas = columnNames;
        }

        public void AddRow(object[] columnValues)
        {
            _linhas.Add(columnValues);
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = Array.IndexOf(_colunas, columnName);
            if (i < 0)
                throw new ArgumentException("column '" + columnName + "' does not exist");
            return i;
        }

        public bool MoveToFirst()
        {
            _posicao = 0;
            return _linhas.Count > 0;
        }

        /// <summary>
        /// Reading before MoveToFirst fails with the list's ArgumentOutOfRangeException, where
        /// Android's MatrixCursor throws CursorIndexOutOfBoundsException.
        /// </summary>
        public string GetString(int columnIndex)
        {
            var v = _linhas[_posicao][columnIndex];
            return v == null ? null : v.ToString();
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }
}
