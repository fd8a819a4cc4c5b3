using System;
using Syncfusion.Pdf.Grid;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.DocIO.DLS;

/// <summary>
/// Base class for exporting the grid as excel, word and pdf documents.
/// </summary>
public class GridExportBase
{

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridTableCellStyleInfo style, int colIdx, PdfGridRow row)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="styleInfo">CellInfoStyle</param>
    /// <param name="style">CellStyleInfoType</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridStyleInfo styleInfo, CellStyleInfoType style, int colIdx, PdfGridRow row)
    {
    }

    /// <summary>
    /// Sets the table table options such as TableRange.
    /// </summary>
    /// <param name="tableOptions">Tableoption</param>
    /// <param name="index">Represents the index value of the table.</param>
    /// <param name="value">Represents the Visibility value of the table.</param>
    protected virtual void SetTableOptions(TableOptions tableOptions, int index, int value, PdfGridRow row)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="Idx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyBorders(GridTableCellType style, int Idx, BorderStyles borderStyle, PdfGridRow row)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellStyleInfoType</param>
    /// <param name="Idx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyBorders(CellStyleInfoType style, int Idx, BorderStyles borderStyle, PdfGridRow row)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    /// <param name="isDateField">Represents the bool value corresponding to the position of the table.</param>
    protected virtual void ExportRecordRow(int colIdx, object value, bool isDateField, PdfGridRow row)
    {
    }


    /// <summary>
    /// PDF overload for a header cell whose value is any object. A call whose value argument is
    /// typed string, or is a null literal, binds at compile time to the string overload below,
    /// because string is more specific than object. An override placed here alone is then skipped
    /// for those calls. Exporters that format both kinds of value the same way must override both
    /// overloads. Every virtual in this class has an empty body, so any step a derived exporter
    /// leaves alone writes nothing. The PDF members take a PdfGridRow, the word-processing members
    /// take an IWTable or WTableRow, and the spreadsheet members take neither. Overrides must match
    /// the full parameter list of the intended target to replace it.
    /// </summary>
    protected virtual void ExportRecordRow(GridTableCellStyleInfo style, int colIdx, GridRangeInfo gridRange, object value, int i, PdfGridRow row)
    {
    }


    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="style">The grid header style information.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="gridRange">The grid header range information.</param>
    /// <param name="value">Represents the column value of the row.</param>
    /// <param name="i">An integer value points the current record.</param>
    protected virtual void ExportRecordRow(GridTableCellStyleInfo style, int colIdx, GridRangeInfo gridRange, string value, int i, PdfGridRow row)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    protected virtual void ExportRecordRow(int colIdx, string value, PdfGridRow row)
    {
    }

    /// <summary>
    /// Merge table cells.
    /// </summary>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="lastColIdx">Represents the last index of column.</param>
    protected virtual void MergeCells(int colIdx, int lastColIdx, PdfGridRow row)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridTableCellStyleInfo style, int rowIdx, int colIdx, IWTable wTable)
    {
     }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="styleInfo">CellInfoStyle</param>
    /// <param name="style">CellStyleInfoType</param>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridStyleInfo styleInfo, CellStyleInfoType style, int rowIdx, int colIdx, IWTable wTable)
    {
    }
   
    /// <summary>
    /// Sets the table table options such as TableRange.
    /// </summary>
    /// <param name="tableOptions">Tableoption</param>
    /// <param name="Idx">Represents the index value of the table.</param>
    /// <param name="value">Represents the Visibility value of the table.</param>
    protected virtual void SetTableOptions(TableOptions tableOptions, int Idx, int value, WTableRow row)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    protected virtual void ExportRecordRow(int rowIdx, int colIdx, string value, IWTable wTable)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyBorders(GridTableCellType style, int rowIdx, int colIdx, IWTable wTable)
    {
    }

    /// <summary>
    /// Merge table cells.
    /// </summary>
    /// <param name="index">Represents the index position of the column header.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="lastindex">Represent the Last Index .</param>
    /// <param name="lastColIdx">Represents the last index of column.</param>
    protected virtual void MergeCells(int index, int colIdx, int lastindex, int lastColIdx, IWTable iwordTable)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridTableCellStyleInfo style, int rowIdx, int colIdx)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="styleInfo">CellInfoStyle</param>
    /// <param name="style">CellStyleInfoType</param>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyStyles(GridStyleInfo styleInfo, CellStyleInfoType style, int rowIdx, int colIdx)
    {
    }


    /// <summary>
    /// Sets the table table options such as TableRange.
    /// </summary>
    /// <param name="tableOptions">Tableoption</param>
    /// <param name="Idx">Represents the index value of the table.</param>
    /// <param name="value">Represents the Visibility value of the table.</param>
    protected virtual void SetTableOptions(TableOptions tableOptions, int Idx, int value)
    {
    }

    /// <summary>
    /// Apply the styles of CellInfoStyle to table style.
    /// </summary>
    /// <param name="style">CellInfoStyle</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    protected virtual void CopyBorders(GridTableCellType style, int rowIdx, int colIdx)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="index">Represents the index position of the column header.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    protected virtual void ExportRecordRow(int index, int colIdx, object value)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="index">Represents the index position of the column header.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    protected virtual void ExportRecordRow(int index, int colIdx, string value)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="style">The grid header style information.</param>
    /// <param name="index">Represents the index position of the column header.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="gridRange">The grid header range information.</param>
    /// <param name="value">Represents the column value of the row.</param>
    /// <param name="i">An integer value points the current record.</param>
    protected virtual void ExportRecordRow(GridTableCellStyleInfo style, int index, int colIdx, GridRangeInfo gridRange, object value, int i)
    {
    }

    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="style">The grid header style information.</param>
    /// <param name="index">Represents the index position of the column header.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="gridRange">The grid header range information.</param>
    /// <param name="value">Represents the column value of the row.</param>
    /// <param name="i">An integer value points the current record.</param>
    protected virtual void ExportRecordRow(GridTableCellStyleInfo style, int index, int colIdx, GridRangeInfo gridRange, string value, int i)
    {
    }


    /// <summary>
    /// Exports the record.
    /// </summary>
    /// <param name="rowIdx">Represent the row index position.</param>
    /// <param name="colIdx">Represent the column header based on indexing pattern.</param>
    /// <param name="value">Represents the column value of the row.</param>
    /// <param name="isDateField">Represents the bool value corresponding to the position of the table.</param>
    protected virtual void ExportRecordRow(int rowIdx, int colIdx, object value, bool isDateField)
    {
    }
}
