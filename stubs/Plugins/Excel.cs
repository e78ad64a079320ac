// Stands in for the host program's spreadsheet export classes (ExcelExporter, Helpers,
// ExcelExportItemNames of NationalInstruments.SignalExpress.Plugins). No spreadsheet program is
// present here: nothing is really sent, but every request is kept where tests can read it.
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public static class ExcelExporter
    {
        /// <summary>Rows of one worksheet (the classic 65536-row, 256-column sheet).</summary>
        public const int RowLimit = 65536;
        /// <summary>Columns of one worksheet: A ... IV.</summary>
        public const int ColumnLimit = 256;

        private static readonly Regex Cell = new Regex(@"^\$?([A-Za-z]{1,3})\$?([0-9]+)$");

        /// <summary>No spreadsheet program is installed on this machine.</summary>
        public static bool IsExcelInstalled()
        {
            return false;
        }

        public static int GetRowLimit()
        {
            return RowLimit;
        }

        /// <summary>
        /// True for one A1-style cell ("A1", "$B$2") or a range of two ("B2:C10", "$A$1:$B$3") whose
        /// columns and rows lie inside the worksheet.
        /// </summary>
        public static bool IsCellRangeValid(string range)
        {
            if (string.IsNullOrEmpty(range))
                return false;
            string[] cells = range.Split(':');
            if (cells.Length > 2)
                return false;
            foreach (string cell in cells)
            {
                if (!IsCellValid(cell))
                    return false;
            }
            return true;
        }

        private static bool IsCellValid(string cell)
        {
            Match m = Cell.Match(cell);
            if (!m.Success)
                return false;
            int column = 0;
            foreach (char c in m.Groups[1].Value.ToUpperInvariant())
                column = column * 26 + (c - 'A' + 1);
            string digits = m.Groups[2].Value.TrimStart('0');
            if (column > ColumnLimit || digits.Length == 0 || digits.Length > 6)
                return false;
            int row = int.Parse(digits);
            return row <= RowLimit;
        }
    }

    public static class Helpers
    {
        /// <summary>The sheet name of the last CopyToExcel call (null before the first).</summary>
        public static string LastSheetName;
        /// <summary>The owner window of the last CopyToExcel call.</summary>
        public static IWin32Window LastOwner;
        /// <summary>How many times CopyToExcel was called.</summary>
        public static int CopyCount;

        /// <summary>Copies the current data to the named worksheet: recorded only, as no spreadsheet program is here.</summary>
        public static void CopyToExcel(IWin32Window owner, string sheetName)
        {
            LastOwner = owner;
            LastSheetName = sheetName;
            CopyCount++;
        }
    }

    /// <summary>The labels the export writes for each part of an exported item.</summary>
    public struct ExcelExportItemNames
    {
        public string date;
        public string time;
        public string unitLabel;
        public string xDimension;
        public string x0;
        public string deltaX;
        public string name;
        public string value;
        public string xValue;
    }
}
