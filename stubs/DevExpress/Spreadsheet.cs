// Stand-in for part of the DevExpress suite (DevExpress.Spreadsheet), written from this project's
// callers only. A Workbook loads and saves .xlsx files through ClosedXML; Range["C2"] reaches a
// cell (or range) of the active (first) worksheet, whose Value and NumberFormat can be set.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Xlsx }

    /// <summary>A cell value; the project assigns strings and decimals to it.</summary>
    public class CellValue
    {
        private CellValue(object value) { Value = value; }

        /// <summary>The plain value: null, string or decimal.</summary>
        public object Value { get; }
        public static readonly CellValue Empty = new CellValue(null);

        public static implicit operator CellValue(string value) => value == null ? Empty : new CellValue(value);
        public static implicit operator CellValue(decimal value) => new CellValue(value);
    }

    /// <summary>A cell or block of cells of a worksheet.</summary>
    public class CellRange
    {
        private readonly IXLRange _range;
        internal CellRange(IXLRange range) { _range = range; }

        /// <summary>The value set into every cell of the range.</summary>
        public CellValue Value
        {
            set
            {
                var v = value?.Value;
                foreach (var cell in _range.Cells())
                {
                    switch (v)
                    {
                        case null: cell.Clear(XLClearOptions.Contents); break;
                        case string s: cell.SetValue(s); break;
                        case decimal m: cell.SetValue(m); break;
                    }
                }
            }
        }

        /// <summary>The Excel number format of the range, e.g. "#,##0.######".</summary>
        public string NumberFormat
        {
            set { _range.Style.NumberFormat.Format = value; }
        }
    }

    /// <summary>Gives Range["A1"] / Range["A1:C3"] access on a sheet.</summary>
    public class RangeProvider
    {
        private readonly Func<IXLWorksheet> _sheet;
        internal RangeProvider(Func<IXLWorksheet> sheet) { _sheet = sheet; }
        public CellRange this[string reference] => new CellRange(_sheet().Range(reference));
    }

    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
        }
    }

    public class WorksheetCollection
    {
        private readonly Workbook _book;
        internal WorksheetCollection(Workbook book) { _book = book; }
        /// <summary>The sheet at a 0-based index.</summary>
        public Worksheet this[int index] => new Worksheet(_book.Book.Worksheet(index + 1));
    }

    public class WorkbookOptions
    {
        /// <summary>The culture the workbook formats numbers and dates with (kept; ClosedXML writes raw values).</summary>
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;
    }

    /// <summary>An Excel workbook backed by ClosedXML.</summary>
    public class Workbook
    {
        public Workbook()
        {
            Book = new XLWorkbook();
            Book.AddWorksheet("Sheet1");
            Worksheets = new WorksheetCollection(this);
            Range = new RangeProvider(() => Book.Worksheet(1));
        }

        internal XLWorkbook Book { get; private set; }
        public WorksheetCollection Worksheets { get; }
        public WorkbookOptions Options { get; } = new WorkbookOptions();
        /// <summary>Ranges of the first worksheet.</summary>
        public RangeProvider Range { get; }

        public bool LoadDocument(string fileName)
        {
            var old = Book;
            Book = new XLWorkbook(fileName);
            old?.Dispose();
            return true;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            Book.SaveAs(fileName);
        }
    }
}
