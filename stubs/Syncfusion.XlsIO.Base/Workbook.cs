// Stand-in for the Syncfusion.XlsIO workbook, worksheet and cell classes, over a ClosedXML workbook.
using System;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    internal class Workbook : IWorkbook, IWorksheets
    {
        private XLWorkbook _book;

        internal event Action Closed;

        internal Workbook(XLWorkbook book, ExcelVersion version)
        {
            _book = book;
            Version = version;
        }

        public ExcelVersion Version { get; set; }

        public IWorksheets Worksheets => this;

        public IWorksheet this[int index] =>
            index >= 0 && index < _book.Worksheets.Count ? new Worksheet(_book.Worksheet(index + 1)) : null;

        public IWorksheet this[string sheetName] =>
            sheetName != null && _book.Worksheets.TryGetWorksheet(sheetName, out IXLWorksheet sheet) ? new Worksheet(sheet) : null;

        public void SaveAs(Stream stream)
        {
            if (Version == ExcelVersion.Excel97to2003)
            {
                XlsFormat.Write(_book, stream);
            }
            else
            {
                _book.SaveAs(stream);
            }
        }

        public void Close()
        {
            if (_book != null)
            {
                _book.Dispose();
                _book = null;
                Closed?.Invoke();
            }
        }
    }

    internal class Worksheet : IWorksheet
    {
        private readonly IXLWorksheet _sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public IRange this[int row, int column] => new Range(_sheet.Cell(row, column));
    }

    internal class Range : IRange
    {
        private readonly IXLCell _cell;

        internal Range(IXLCell cell)
        {
            _cell = cell;
        }

        public string Value
        {
            get
            {
                if (_cell.HasFormula)
                {
                    return "=" + _cell.FormulaA1;
                }

                XLCellValue value = _cell.Value;
                switch (value.Type)
                {
                    case XLDataType.Blank: return string.Empty;
                    case XLDataType.Boolean: return value.GetBoolean() ? "TRUE" : "FALSE";
                    case XLDataType.Number: return value.GetNumber().ToString(CultureInfo.CurrentCulture);
                    case XLDataType.DateTime: return value.GetDateTime().ToString(CultureInfo.CurrentCulture);
                    case XLDataType.TimeSpan: return value.GetTimeSpan().ToString();
                    default: return value.ToString(CultureInfo.CurrentCulture);
                }
            }
            set
            {
                _cell.Value = Parse(value);
            }
        }

        /// <summary>Reads text the way a typed entry is read: number, then TRUE/FALSE, then date, else text.</summary>
        private static XLCellValue Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Blank.Value;
            }

            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
            {
                return number;
            }

            if (bool.TryParse(text, out bool flag))
            {
                return flag;
            }

            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }

            return text;
        }

        public bool HasFormula => _cell.HasFormula;

        public bool HasFormulaNumberValue => _cell.HasFormula && _cell.Value.IsNumber;

        public bool HasFormulaBoolValue => _cell.HasFormula && _cell.Value.IsBoolean;

        public bool HasFormulaDateTime => _cell.HasFormula && _cell.Value.IsDateTime;

        public double FormulaNumberValue => _cell.Value.GetNumber();

        public bool FormulaBoolValue => _cell.Value.GetBoolean();

        public DateTime FormulaDateTime => _cell.Value.GetDateTime();

        public string FormulaStringValue => _cell.Value.ToString(CultureInfo.CurrentCulture);
    }
}
