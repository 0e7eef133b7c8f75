// Stand-in for Microsoft Excel and its interop assembly (Microsoft.Office.Interop.Excel): Excel is a
// host program that isn't here and no registry serves the interop assembly. It holds only the members
// Frm_PDF_Syori.ExcelWriter calls and hands the workbook to ClosedXML: values are written as text, a
// value starting with "=" as a formula, "@" as the text format, AutoFit and ColumnWidth are applied,
// and SaveAs writes the .xlsx file.
// Mono has no COM, so Marshal.ReleaseComObject throws on this Application after the workbook is
// saved, and ExcelWriter then reports the workbook as not made.
using System;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

    public class Application
    {
        internal readonly List<Workbook> Open = new List<Workbook>();

        public Application() { Workbooks = new Workbooks(this); }

        public bool DisplayAlerts { get; set; }

        public bool Visible { get; set; }

        public Workbooks Workbooks { get; private set; }

        /// <summary>Closes the workbooks still open, as quitting Excel does, without saving them.</summary>
        public void Quit()
        {
            foreach (var book in Open.ToArray())
            {
                book.Close(false, Type.Missing, Type.Missing);
            }
        }
    }

    public class Workbooks
    {
        readonly Application application;

        internal Workbooks(Application application) { this.application = application; }

        public Workbook Add()
        {
            var book = new Workbook(application);
            application.Open.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        readonly Application application;
        readonly XLWorkbook book = new XLWorkbook();

        internal Workbook(Application application)
        {
            this.application = application;
            book.AddWorksheet("Sheet1");
        }

        public Sheets Sheets { get { return new Sheets(book); } }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            book.SaveAs((string)Filename);
        }

        /// <summary>Closes the workbook; what SaveAs wrote stays.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            book.Dispose();
            application.Open.Remove(this);
        }
    }

    public class Sheets
    {
        readonly XLWorkbook book;

        internal Sheets(XLWorkbook book) { this.book = book; }

        public Worksheet this[object index] { get { return new Worksheet(book.Worksheet(Convert.ToInt32(index))); } }
    }

    public class Worksheet
    {
        readonly IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet) { this.sheet = sheet; }

        public void Select() { sheet.Select(); }

        /// <summary>The whole sheet; [row, column] picks one cell of it.</summary>
        public Range Cells { get { return new Range(sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, false); } }

        /// <summary>Range[cell1, cell2] spans the two cells.</summary>
        public RangeSpan Range { get { return new RangeSpan(sheet); } }
    }

    public class RangeSpan
    {
        readonly IXLWorksheet sheet;

        internal RangeSpan(IXLWorksheet sheet) { this.sheet = sheet; }

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                var a = (Range)Cell1;
                var b = (Range)Cell2;
                return new Range(sheet, Math.Min(a.Row1, b.Row1), Math.Min(a.Column1, b.Column1), Math.Max(a.Row2, b.Row2), Math.Max(a.Column2, b.Column2), false);
            }
        }
    }

    public class Range
    {
        readonly IXLWorksheet sheet;
        readonly bool columns;
        internal readonly int Row1, Column1, Row2, Column2;

        internal Range(IXLWorksheet sheet, int row1, int column1, int row2, int column2, bool columns)
        {
            this.sheet = sheet;
            Row1 = row1; Column1 = column1; Row2 = row2; Column2 = column2;
            this.columns = columns;
        }

        /// <summary>On Columns, [column] picks a column by letter or number; elsewhere [row, column] picks a cell.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                if (columns)
                {
                    int column = RowIndex is string ? XLHelper.GetColumnNumberFromLetter((string)RowIndex) : Column1 + Convert.ToInt32(RowIndex) - 1;
                    return new Range(sheet, Row1, column, Row2, column, true);
                }
                int row = Row1 + Convert.ToInt32(RowIndex) - 1;
                int col = Column1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, col, row, col, false);
            }
        }

        public Range Columns { get { return new Range(sheet, Row1, Column1, Row2, Column2, true); } }

        public void AutoFit()
        {
            sheet.ColumnsUsed(c => c.ColumnNumber() >= Column1 && c.ColumnNumber() <= Column2).AdjustToContents();
        }

        public double ColumnWidth { set { sheet.Columns(Column1, Column2).Width = value; } }

        public string NumberFormatLocal { set { sheet.Range(Row1, Column1, Row2, Column2).Style.NumberFormat.Format = value; } }

        public object Value2
        {
            set
            {
                var values = (object[,])value;
                for (int i = 0; i < values.GetLength(0) && Row1 + i <= Row2; i++)
                {
                    for (int j = 0; j < values.GetLength(1) && Column1 + j <= Column2; j++)
                    {
                        var cell = sheet.Cell(Row1 + i, Column1 + j);
                        string text = values[i, j] == null ? "" : values[i, j].ToString();
                        if (text.StartsWith("="))
                        {
                            cell.FormulaA1 = text.Substring(1);
                        }
                        else if (text.Length > 0)
                        {
                            cell.SetValue(text);
                        }
                    }
                }
            }
        }
    }
}
