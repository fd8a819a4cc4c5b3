using Syncfusion.Web.UI.WebControls.Grid.Grouping;

/// <summary>
/// Represents the method that draws the header and footer of an exported Word document.
/// </summary>
public delegate void DrawDocHeaderFooterEventHandler(object sender, DocHeaderFooterEventArgs e);

/// <summary>
/// Represents the method that draws the header and footer of an exported PDF document.
/// </summary>
public delegate void DrawPDFHeaderFooterEventHandler(object sender, PDFHeaderFooterEventArgs e);

/// <summary>
/// Represents the method that handles the export of a cell to Excel.
/// </summary>
public delegate void ExportExcelCellHandler(object sender, ExcelExportEventArgs e);

/// <summary>
/// Represents the method that handles the export of a cell to Word.
/// </summary>
public delegate void ExportGridCellHandler(object sender, ExportingToWordEventArgs e);

/// <summary>
/// Represents the method that handles the export of a cell to PDF.
/// </summary>
public delegate void GridCellExportHandler(object sender, ExportingToPdfEventArgs e);

/// <summary>
/// Represents the method that handles the completion of an Excel export.
/// </summary>
public delegate void OnExportExcelCompleteHandler(object sender, OnExportExcelEventArgs e);

/// <summary>
/// Represents the method that handles the completion of a PDF export.
/// </summary>
public delegate void OnExportPDFCompleteHandler(object sender, OnExportPDFEventArgs e);

/// <summary>
/// Represents the method that handles the completion of a Word export.
/// </summary>
public delegate void OnExportWordCompleteHandler(object sender, OnExportWordEventArgs e);
