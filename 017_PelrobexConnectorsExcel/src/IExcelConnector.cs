/*
 * Contract for a cursor over the rows of one worksheet: set it up, load or write rows, move
 * through them, test for the end and export bytes.
 */
using System;

namespace Pelrobex.Connectors.Excel
{
    public interface IExcelConnector : IDisposable
    {
        void Initialise(int headerRows, int footerRows, int maxColumnCount, string worksheetId);
        void ReadStream(byte[] data);
        byte[] GetStream(int excelVersion);
        string[] ReadLine();
        void WriteLine(string[] fieldNames, string[] fieldValues);
        void MoveNext();
        bool EndOfFile();
        void CloseStream();
    }
}
