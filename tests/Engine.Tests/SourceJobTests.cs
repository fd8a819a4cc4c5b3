// Jobs run by IntManEng against other sources and targets than text files: Excel workbooks, tables of a database and a
// web service answering over HTTP.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    /// <summary>
    /// Shares the collection's EngineFixture: the database test uses its product database, and the
    /// web service test listens on a port of its own.
    /// </summary>
    [Collection(nameof(EngineFixture))]
    public sealed class SourceJobTests
    {
        private readonly EngineFixture _fixture;

        public SourceJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ExcelWorkbookIsReadAndWrittenByTheJob()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "excel")).FullName;
            // The input workbook has one sheet holding two rows of two cells, with no header row.
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Customers");
                sheet.Cell(1, 1).Value = "C001";
                sheet.Cell(1, 2).Value = "Acme";
                sheet.Cell(2, 1).Value = "C002";
                sheet.Cell(2, 2).Value = "Brick";
                book.SaveAs(Path.Combine(folder, "in.xlsx"));
            }
            var job = new JobDefinition { JobId = "XLJOB" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eXLReader, folder, "in.xlsx");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // The record length and the two field positions use CSV reader attribute names, here
            // for the Excel reader.
            record.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, "2");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eXLWriter, folder, "out.xlsx");
            // The worksheet id is 0 and the version option is the eVersion2007 value as a string,
            // and the written out.xlsx is then read back with ClosedXML.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID, "0");
            writer.Options.SetProperty(GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT, ((int)ExcelVersionType.eVersion2007).ToString());

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // Worksheet(1) is one-based in ClosedXML, and the check that row 3 is empty shows that
            // the job wrote no extra row.
            using (var written = new XLWorkbook(Path.Combine(folder, "out.xlsx")))
            {
                IXLWorksheet sheet = written.Worksheet(1);
                Assert.Equal(new[] { "C001", "Acme", "C002", "Brick" },
                    new[] { sheet.Cell(1, 1).GetString(), sheet.Cell(1, 2).GetString(), sheet.Cell(2, 1).GetString(), sheet.Cell(2, 2).GetString() });
                Assert.True(sheet.Cell(3, 1).IsEmpty());
            }
        }

        [Fact]
        public void DatabaseTableIsReadAndWrittenByTheJob()
        {
            // The job names a database connection kept in the product database (DBCONNECT, its string encrypted), an
            // ODBC connection through FreeTDS to the same database.
            var product = new SqlConnectionStringBuilder(_fixture.ConnectionString());
            string odbc = "Driver={FreeTDS};Server=127.0.0.1;Port=" + product.DataSource.Split(',')[1] + ";Database=" + product.InitialCatalog + ";Uid=sa;Pwd=unused;TDS_Version=7.4;";
            using (var connection = _fixture.Open())
            {
                // Both tables are created fresh, so DSTCUST starts empty and the rows read back
                // afterwards are exactly those the job inserted.
                new SqlCommand("CREATE TABLE SRCCUST (CODE NVARCHAR(10) NOT NULL, NAME NVARCHAR(40) NOT NULL); CREATE TABLE DSTCUST (CODE NVARCHAR(10) NOT NULL, NAME NVARCHAR(40) NOT NULL);" +
                    "INSERT INTO SRCCUST (CODE, NAME) VALUES ('C001', 'Acme'), ('C002', 'Brick')", connection).ExecuteNonQuery();
                var store = new SqlCommand("INSERT INTO DBCONNECT (ID, TENANTID, CONDESC, CONNECTSTR) VALUES ('TESTDB', 1, 'Test database', @connect)", connection);
                store.Parameters.AddWithValue("@connect", Encryption.EncryptString(odbc));
                store.ExecuteNonQuery();
            }
            var job = new JobDefinition { JobId = "DBJOB" };
            TransformDefinition reader = job.CreateTransform(null, "DBJOB1", TransformTypes.eRead, (int)eInputReaderType.eDBReader);
            // Reader and writer both name the stored connection as ManagedId=TESTDB, encrypted in
            // the same way as the string kept in DBCONNECT.
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, Encryption.EncryptString("ManagedId=TESTDB"));
            // The ORDER BY fixes the order in which the records are read and inserted.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT, "SELECT CODE, NAME FROM SRCCUST ORDER BY CODE");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            // The field names match the selected columns CODE and NAME.
            record.CreateField("CODE").Type = IntManFieldTypeEnum.eString;
            record.CreateField("NAME").Type = IntManFieldTypeEnum.eString;
            TransformDefinition writer = job.CreateTransform(reader, "DBJOB2", TransformTypes.eWrite, (int)eOutputWriterType.eDBWriter);
            writer.IOController.SetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, Encryption.EncryptString("ManagedId=TESTDB"));
            // The write operation is the SQL builder insert, passed as its numeric value in string
            // form.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT, ((int)eDBWriteSqlOperation.eSQLBldrInsert).ToString());
            TransformRecordDefinition written = writer["Customer"];
            written.SetAttribute(GlobalResources.XML_ATTR_DB_WRITE_TABLE, "DSTCUST");
            // Each record field is mapped by mapto to the DSTCUST column of the same name.
            written.FieldByName("CODE").SetAttribute("mapto", "CODE");
            written.FieldByName("NAME").SetAttribute("mapto", "NAME");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            var rows = new List<string>();
            using (var connection = _fixture.Open())
            using (var read = new SqlCommand("SELECT CODE, NAME FROM DSTCUST ORDER BY CODE", connection).ExecuteReader())
                while (read.Read())
                    rows.Add(read.GetString(0) + "," + read.GetString(1));
            Assert.Equal(new[] { "C001,Acme", "C002,Brick" }, rows);
        }

        [Fact]
        public void WebServiceIsReadByTheJob()
        {
            // Binding to port 0 lets the system pick a free port, and the listener is stopped at
            // once so that HttpListener can take that port for the URL.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/customers/";
            port.Stop();
            // HttpListener requires each prefix to end with a slash, which /customers/ does.
            using var service = new HttpListener();
            service.Prefixes.Add(url);
            service.Start();
            string requested = null;
            // A background task serves a single request: it records the method and path, answers
            // with a JSON body holding two customers and closes the response.
            Task serving = Task.Run(() =>
            {
                // GetContext blocks until a request arrives, so the task finishes only if the job
                // calls the service.
                HttpListenerContext context = service.GetContext();
                requested = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                byte[] body = Encoding.UTF8.GetBytes("{\"Customers\":[{\"Code\":\"C001\",\"Name\":\"Acme\"},{\"Code\":\"C002\",\"Name\":\"Brick\"}]}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "http")).FullName;
            var job = new JobDefinition { JobId = "HTTPJOB" };
            TransformDefinition reader = job.CreateTransform(null, "HTTPJOB1", TransformTypes.eRead, (int)eInputReaderType.eJSONReader);
            // The reader's IO controller is switched to HTTP and given the URL, and no folder or
            // file is set on it.
            reader.IOController.Type = IOControllerType.eHttpController;
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, url);
            reader.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "Customers");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_XML_READ_XPATH, "Code").SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
            AddField(record, "Name", GlobalResources.XML_ATTR_XML_READ_XPATH, "Name").SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
            AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter, folder, "out.csv");

            var (exitCode, output) = _fixture.Run(job);

            Assert.True(exitCode == 0, output);
            // The wait is limited to one second, so the test fails rather than hangs when the task
            // has not finished.
            Assert.True(serving.Wait(1000));
            // The job must have sent a GET to the URL's path.
            Assert.Equal("GET /customers/", requested);
            Assert.Equal(new[] { "\"C001\",\"Acme\"", "\"C002\",\"Brick\"" }, File.ReadAllLines(Path.Combine(folder, "out.csv")));
        }
    }
}
