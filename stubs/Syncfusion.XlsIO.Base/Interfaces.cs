// Stand-in for the Syncfusion.XlsIO object model that the Excel connector and reader use:
// application -> workbooks -> workbook -> worksheets -> worksheet -> cell range.
using System;
using System.IO;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel97to2003 = 0,
        Excel2007 = 1
    }

    public enum ExcelOpenType
    {
        Automatic
    }

    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        /// <summary>Creates a workbook with three empty worksheets, Sheet1 to Sheet3.</summary>
        IWorkbook Create();

        /// <summary>Reads a whole .xlsx or .xls workbook from the stream; the format is found from its content.</summary>
        IWorkbook Open(Stream stream, ExcelOpenType openType);
    }

    public interface IWorkbook
    {
        /// <summary>The format SaveAs writes.</summary>
        ExcelVersion Version { get; set; }

        IWorksheets Worksheets { get; }

        void SaveAs(Stream stream);

        void Close();
    }

    public interface IWorksheets
    {
        /// <summary>Zero-based position; null where there is no such sheet.</summary>
        IWorksheet this[int index] { get; }

        /// <summary>Null where no sheet has that name.</summary>
        IWorksheet this[string sheetName] { get; }
    }

    public interface IWorksheet
    {
        /// <summary>One cell; row and column are 1-based.</summary>
        IRange this[int row, int column] { get; }
    }

    public interface IRange
    {
        /// <summary>
        /// Get: the cell's value as text ("" when empty, the formula with a leading '=' for a formula cell).
        /// Set: the text is read as a number, boolean or date where it is one, else kept as text.
        /// </summary>
        string Value { get; set; }

        bool HasFormula { get; }
        bool HasFormulaNumberValue { get; }
        bool HasFormulaBoolValue { get; }
        bool HasFormulaDateTime { get; }
        double FormulaNumberValue { get; }
        bool FormulaBoolValue { get; }
        DateTime FormulaDateTime { get; }
        string FormulaStringValue { get; }
    }
}
