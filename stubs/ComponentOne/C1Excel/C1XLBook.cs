// Stand-in for ComponentOne C1.C1Excel, written from the project's callers (parts 002, 013, 014): it keeps the
// workbook in memory and hands the writing of the .xls/.xlsx file to the NuGet package NPOI (see XLWriter.cs).
using System;
using System.Collections.Generic;

namespace C1.C1Excel
{
    /// <summary>A workbook: a list of sheets, written to a file by <see cref="Save"/>. A new book has one sheet.</summary>
    public class C1XLBook : IDisposable
    {
        private readonly XLSheetCollection m_sheets;

        public C1XLBook()
        {
            m_sheets = new XLSheetCollection(this);
            m_sheets.Add();
        }

        public XLSheetCollection Sheets
        {
            get { return m_sheets; }
        }

        /// <summary>Writes the book; the file type follows the extension (.xlsx = Office Open XML, anything else = BIFF .xls).</summary>
        public void Save(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            XLWriter.Write(this, fileName);
        }

        public void Dispose()
        {
            m_sheets.Clear();
        }
    }

    public class XLSheetCollection
    {
        private readonly C1XLBook m_book;
        private readonly List<XLSheet> m_list = new List<XLSheet>();

        internal XLSheetCollection(C1XLBook book)
        {
            m_book = book;
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        public XLSheet this[int index]
        {
            get { return m_list[index]; }
        }

        /// <summary>Appends a sheet named "SheetN" (N = first free number).</summary>
        public XLSheet Add()
        {
            int n = m_list.Count + 1;
            while (m_list.Exists(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase)))
                n++;
            XLSheet sheet = new XLSheet(m_book, "Sheet" + n);
            m_list.Add(sheet);
            return sheet;
        }

        public void RemoveAt(int index)
        {
            m_list.RemoveAt(index);
        }

        internal void Clear()
        {
            m_list.Clear();
        }
    }
}
