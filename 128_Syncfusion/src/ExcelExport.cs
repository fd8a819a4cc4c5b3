using System;
using Syncfusion.Grouping;
using Syncfusion.XlsIO;

/// <summary>
/// Represents arguments for the ExportCell event. 
/// </summary>
public class ExcelExportEventArgs : EventArgs
{
    /// <summary>
    /// Initializes an instance of ExcelExportEventArgs.
    /// </summary>
    public ExcelExportEventArgs(IRange cell, Element rowElem)
    {
        // The range is stored as given, with no null check. Handlers that write to ExcelCell
        // change the cell in the workbook being exported.
        this.ExcelCell = cell;
        // The row element lets a handler tell which grouped row, such as a record, caption or
        // summary, produced the cell.
        this.RowElement = rowElem;
    }
    /// <summary>
    /// Returns the row element for which the ExportCell event is fired 
    /// </summary>
    public Element RowElement { get; set; }
    /// <summary>
    /// Returns the cell element for which event is fired.
    /// </summary>
    public IRange ExcelCell { get; set; }
}

/// <summary>
/// Represents arguments for the Excel export event.
/// </summary>
public class OnExportExcelEventArgs : EventArgs
{
    /// <summary>
    /// Initializes an instance of OnExportExcelEventArgs.
    /// </summary>
    public OnExportExcelEventArgs(IWorkbook workbook)
    {
        // The property named workbook shares its name with the parameter, so the this qualifier is
        // needed to assign the property rather than the parameter.
        this.workbook = workbook;
    }

    /// <summary>
    /// Returns the current Workbook.
    /// </summary>
    public IWorkbook workbook { get; set; }
}
