/*
 * Round-trips workbooks through ExcelConnector. Write initialises a writer, writes each row and
 * returns the bytes in the requested version. Read initialises a reader with header and footer row
 * counts, loads the bytes, then repeatedly takes the current row with ReadLine and advances with
 * MoveNext until EndOfFile. The tests check row width padding, worksheet selection by position or
 * name, formula results, output format, and rejection of bytes that are not a workbook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;
using Pelrobex.Connectors.Excel;
using Xunit;

namespace Excel.Tests
{
    public class ExcelConnectorTests
    {
        /// <summary>
        /// Version codes passed to GetStream: 1 for xlsx and 0 for xls. Any other code, such as 9,
        /// throws InvalidCastException.
        /// </summary>
        private const int XLSX = 1;
        private const int XLS = 0;

        // Writes rows the way the Excel writer does: first row at 1, one cell per field name.
        private static byte[] Write(string worksheetId, int version, params string[][] rows)
        {
            using (IExcelConnector writer = new ExcelConnector())
            {
                writer.Initialise(1, 0, 0, worksheetId);
                foreach (string[] row in rows)
                {
                    writer.WriteLine(row, row);
                }

                return writer.GetStream(version);
            }
        }

        // Reads rows the way the reader's preview does: width taken from the sheet, row by row to the end.
        private static List<string[]> Read(byte[] data, int headerRows, int footerRows, string worksheetId)
        {
            var rows = new List<string[]>();
            using (IExcelConnector reader = new ExcelConnector())
            {
                reader.Initialise(headerRows, footerRows, -1, worksheetId);
                reader.ReadStream(data);
                while (!reader.EndOfFile())
                {
                    // ReadLine returns the current row, and MoveNext must follow it, or the loop
                    // never reaches EndOfFile.
                    rows.Add(reader.ReadLine());
                    reader.MoveNext();
                }
            }

            return rows;
        }

        [Fact]
        public void ReadsBackWrittenRowsSkippingHeaderAndFooterWithWidthFoundAcrossEmptyColumns()
        {
            byte[] data = Write("Sheet1", XLSX,
                new[] { "Id", "Name", "", "", "Note" },
                new[] { "1", "Anna", "", "", "first" },
                new[] { "2", "Ben" },
                new[] { "Total", "2" });

            // Skipping one header row and one footer row leaves the two data rows.
            List<string[]> rows = Read(data, 1, 1, "Sheet1");

            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "1", "Anna", "", "", "first" }, rows[0]);
            // "Ben"'s two-cell row comes back padded to five cells. The width comes from the
            // widest row, and the empty columns in the middle still count.
            Assert.Equal(new[] { "2", "Ben", "", "", "" }, rows[1]);
        }

        [Fact]
        public void NumericWorksheetIdSelectsByZeroBasedPositionAndNamesSelectByName()
        {
            byte[] data = Write("1", XLSX, new[] { "a", "b" });

            // Writing with id "1" puts the rows on the sheet that is read by the name "Sheet2",
            // while position "0" gives an empty sheet. So the numeric id chose the second sheet.
            Assert.Equal(new[] { new[] { "a", "b" } }, Read(data, 0, 0, "Sheet2"));
            Assert.Empty(Read(data, 0, 0, "0"));
            var missing = Assert.Throws<ExcelException>(() => Read(data, 0, 0, "Orders"));
            // An unknown name throws ExcelException, with the name quoted in the message.
            Assert.Contains("'Orders'", missing.Message);
        }

        [Fact]
        public void FormulaCellsYieldTheirResults()
        {
            byte[] data;
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Data");
                sheet.Cell(1, 1).Value = 2;
                sheet.Cell(1, 2).FormulaA1 = "A1*3";
                sheet.Cell(1, 3).FormulaA1 = "A1>1";
                sheet.Cell(1, 4).FormulaA1 = "\"x\"&A1";
                using (var ms = new MemoryStream())
                {
                    // Formulas are evaluated before saving, so the file stores their results for
                    // the reader to return.
                    book.SaveAs(ms, new SaveOptions { EvaluateFormulasBeforeSaving = true });
                    data = ms.ToArray();
                }
            }

            // With A1 = 2, the results are 2*3 = "6", 2>1 as bool.TrueString, and "x"&2 = "x2".
            Assert.Equal(new[] { new[] { "2", "6", bool.TrueString, "x2" } }, Read(data, 0, 0, "Data"));
        }

        [Fact]
        public void WritesTheRequestedExcelVersion()
        {
            byte[] xls = Write("Sheet1", XLS, new[] { "Id", "Name" }, new[] { "7", "Cy" });

            // The first four bytes of the xls output must match a fixed header, and the bytes must
            // still read back as the written data.
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, xls[..4]);
            Assert.Equal(new[] { new[] { "7", "Cy" } }, Read(xls, 1, 0, "Sheet1"));
            Assert.Throws<InvalidCastException>(() => Write("Sheet1", 9, new[] { "a" }));
        }

        [Fact]
        public void DataThatIsNoWorkbookCannotBeLoaded()
        {
            // Five arbitrary bytes cannot be loaded and raise ExcelException, whose message starts
            // with a fixed prefix.
            var error = Assert.Throws<ExcelException>(() => Read(new byte[] { 1, 2, 3, 4, 5 }, 0, 0, "Sheet1"));
            Assert.StartsWith("The Excel file could not be loaded", error.Message);
        }
    }
}
