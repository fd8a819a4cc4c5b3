// Stand-in for Syncfusion.XlsIO.ExcelEngine and its application and workbook collection: workbooks are
// ClosedXML workbooks; disposing the engine closes the workbooks it opened.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public class ExcelEngine : IDisposable
    {
        private readonly ExcelApplication _application = new ExcelApplication();

        public IApplication Excel => _application;

        public void Dispose()
        {
            _application.CloseAll();
        }
    }

    internal class ExcelApplication : IApplication, IWorkbooks
    {
        private readonly List<Workbook> _open = new List<Workbook>();

        public IWorkbooks Workbooks => this;

        public IWorkbook Create()
        {
            var book = new XLWorkbook();
            for (int i = 1; i <= 3; i++)
            {
                book.Worksheets.Add("Sheet" + i);
            }

            return Track(new Workbook(book, ExcelVersion.Excel2007));
        }

        /// <summary>
        /// openType is ignored, unlike XlsIO. Only .xls and .xlsx bytes open here.
        /// </summary>
        public IWorkbook Open(Stream stream, ExcelOpenType openType)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            if (XlsFormat.IsXls(data))
            {
                return Track(new Workbook(XlsFormat.Read(data), ExcelVersion.Excel97to2003));
            }

            return Track(new Workbook(new XLWorkbook(data), ExcelVersion.Excel2007));
        }

        internal void CloseAll()
        {
            foreach (var book in _open.ToArray())
            {
                book.Close();
            }
        }

        private Workbook Track(Workbook book)
        {
            _open.Add(book);
            book.Closed += () => _open.Remove(book);
            return book;
        }
    }
}
