// Part of the Syncfusion.XlsIO stand-in: the binary Excel 97-2003 (.xls) format, which ClosedXML does not
// handle. NPOI reads and writes it; cell values and formulas are copied to and from the ClosedXML workbook.
using System;
using System.IO;
using ClosedXML.Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Syncfusion.XlsIO
{
    internal static class XlsFormat
    {
        /// <summary>An .xls file is an OLE compound document, which starts D0 CF 11 E0.</summary>
        internal static bool IsXls(MemoryStream data)
        {
            byte[] bytes = data.GetBuffer();
            return data.Length >= 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0;
        }

        internal static XLWorkbook Read(Stream data)
        {
            var source = new HSSFWorkbook(data);
            var book = new XLWorkbook();
            for (int s = 0; s < source.NumberOfSheets; s++)
            {
                ISheet sheet = source.GetSheetAt(s);
                IXLWorksheet target = book.Worksheets.Add(sheet.SheetName);
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }

                    // Only cell values and formulas are copied. Unlike Syncfusion XlsIO, which
                    // keeps them, this stub drops the .xls file's cell formats, column widths,
                    // merged cells and other sheet content.
                    foreach (ICell cell in row.Cells)
                    {
                        IXLCell to = target.Cell(r + 1, cell.ColumnIndex + 1);
                        if (cell.CellType == CellType.Formula)
                        {
                            to.FormulaA1 = cell.CellFormula;
                        }
                        else
                        {
                            to.Value = ReadValue(cell, cell.CellType);
                        }
                    }
                }
            }

            return book;
        }

        private static XLCellValue ReadValue(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? (XLCellValue)DateTime.FromOADate(cell.NumericCellValue) : cell.NumericCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                // Error cells become blank here, while XlsIO keeps the error value.
                default:
                    return Blank.Value;
            }
        }

        internal static void Write(XLWorkbook book, Stream stream)
        {
            var target = new HSSFWorkbook();
            ICellStyle dateStyle = target.CreateCellStyle();
            dateStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("m/d/yy h:mm");
            foreach (IXLWorksheet sheet in book.Worksheets)
            {
                ISheet to = target.CreateSheet(sheet.Name);
                // Only values and formulas are written, and every date gets this one fixed format.
                // Unlike XlsIO's .xls save, other formats and styles are not carried over.
                foreach (IXLCell cell in sheet.CellsUsed())
                {
                    IRow row = to.GetRow(cell.Address.RowNumber - 1) ?? to.CreateRow(cell.Address.RowNumber - 1);
                    ICell toCell = row.CreateCell(cell.Address.ColumnNumber - 1);
                    if (cell.HasFormula)
                    {
                        toCell.SetCellFormula(cell.FormulaA1);
                        continue;
                    }

                    XLCellValue value = cell.Value;
                    switch (value.Type)
                    {
                        case XLDataType.Number:
                            toCell.SetCellValue(value.GetNumber());
                            break;
                        case XLDataType.Boolean:
                            toCell.SetCellValue(value.GetBoolean());
                            break;
                        case XLDataType.DateTime:
                            toCell.SetCellValue(value.GetDateTime());
                            toCell.CellStyle = dateStyle;
                            break;
                        case XLDataType.TimeSpan:
                            toCell.SetCellValue(value.GetUnifiedNumber());
                            break;
                        default:
                            toCell.SetCellValue(value.ToString());
                            break;
                    }
                }
            }

            target.Write(stream, true);
        }
    }
}
