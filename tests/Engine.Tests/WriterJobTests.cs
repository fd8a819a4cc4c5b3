// Jobs run by IntManEng whose CSV reader's records are written by the XML, JSON, fixed width, database and form URL writers.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;
using static Engine.Tests.ReadWriteJobTests;

namespace Engine.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class WriterJobTests
    {
        private readonly EngineFixture _fixture;

        public WriterJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>A job whose CSV reader reads two customers (Code, Name) from in.csv of its own folder and whose
        /// writer of the given type, returned for setting up, writes the file named out.</summary>
        private (JobDefinition Job, TransformDefinition Writer, string Folder) CustomerJob(string jobId, eOutputWriterType writerType, string output)
        {
            // Each job gets a folder under the fixture root named by its job id, so tests sharing
            // the fixture do not overwrite each other's in and out files.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brick" });
            var job = new JobDefinition { JobId = jobId };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            // The writer is a child of the reader and writes the named file into the same folder.
            // It is returned so each test can set its record and field attributes before RunJob.
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)writerType, folder, output);
            return (job, writer, folder);
        }

        private void RunJob(JobDefinition job)
        {
            var (exitCode, output) = _fixture.Run(job);
            // The engine's output is the failure message, so a failed run shows what the engine
            // wrote.
            Assert.True(exitCode == 0, output);
        }

        [Fact]
        public void XmlWriterWritesRecordsAsElementsWithAttributes()
        {
            var (job, writer, folder) = CustomerJob("XMLOUT", eOutputWriterType.eXMLWriter, "out.xml");
            // The initial path names the document's root element, which is checked below as
            // "Customers".
            writer.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "Customers");
            TransformRecordDefinition record = writer.TopRecordDefinition;
            // Each record becomes a "Customer" element.
            record.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, "Customer");
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
            // Code is exported as a "code" attribute and Name as a child "Name" element, so C001
            // becomes Customer code="C001" with a Name element of Acme, read back as "C001:Acme".
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME, "code");
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, "Name");

            RunJob(job);

            XElement root = XDocument.Load(Path.Combine(folder, "out.xml")).Root;
            Assert.Equal("Customers", root.Name.LocalName);
            Assert.Equal(new[] { "C001:Acme", "C002:Brick" },
                root.Elements("Customer").Select(c => (string)c.Attribute("code") + ":" + (string)c.Element("Name")));
        }

        [Fact]
        public void JsonWriterWritesRecordsAsAnArrayOfObjects()
        {
            var (job, writer, folder) = CustomerJob("JSONOUT", eOutputWriterType.eJSONWriter, "out.json");
            TransformRecordDefinition record = writer.TopRecordDefinition;
            // The record's path "customers" becomes the key of the array. The field paths "code"
            // and "name" become each object's properties.
            record.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, "customers");
            foreach (var (field, path) in new[] { ("Code", "code"), ("Name", "name") })
            {
                record.FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
                record.FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, path);
            }

            RunJob(job);

            var expected = JObject.Parse("{\"customers\":[{\"code\":\"C001\",\"name\":\"Acme\"},{\"code\":\"C002\",\"name\":\"Brick\"}]}");
            JToken written = JToken.Parse(File.ReadAllText(Path.Combine(folder, "out.json")));
            // DeepEquals compares the JSON structure, not its text layout. On failure, the written
            // JSON is shown.
            Assert.True(JToken.DeepEquals(expected, written), written.ToString());
        }

        [Fact]
        public void JsonWriterCommitsAnOrderWithoutLinesWhenALineFieldHasAnAbsolutePath()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "JSONABS")).FullName;
            // O1 has one line and O2 has none, so the last document committed comes from an order
            // without lines.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "H,O1", "L,Widget", "H,O2" });
            var job = new JobDefinition { JobId = "JSONABS" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            // As in the order reader, column 1 picks the record: "H" starts an Order and "L"
            // starts a Line under it.
            reader.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, "1");
            foreach (var (record, parent, type, field) in new[] { ("Order", null, "H", "OrderNo"), ("Line", "Order", "L", "Item") })
            {
                TransformRecordDefinition definition = reader.CreateTransformRecord(record, parent);
                AddField(definition, "Type", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1").SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, type);
                AddField(definition, field, GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            }
            // Each order is committed as a document of its own (to the same file); a line's item goes to /first/item.
            TransformDefinition writer = AddFileTransform(job, reader, TransformTypes.eWrite, (int)eOutputWriterType.eJSONWriter, folder, "out.json");
            writer.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, "Order");
            // Orders go to "orders" with their number as "no". Lines go to "lines", with their
            // item at "/first/item".
            foreach (var (record, field, path, fieldPath) in new[] { ("Order", "OrderNo", "orders", "no"), ("Line", "Item", "lines", "/first/item") })
            {
                writer[record].SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, path);
                writer[record].FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
                writer[record].FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, fieldPath);
            }
            // Setting the relative-path attribute to false makes the line's item path absolute,
            // which is the case this test covers.
            writer["Line"].FieldByName("Item").SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, false);

            RunJob(job);

            // The last document is O2's, which has no line and so no item.
            var expected = JObject.Parse("{\"orders\":[{\"no\":\"O2\"}]}");
            JToken written = JToken.Parse(File.ReadAllText(Path.Combine(folder, "out.json")));
            // Only O2's document is expected, so the file holds the last order committed.
            Assert.True(JToken.DeepEquals(expected, written), written.ToString());
        }

        [Fact]
        public void FixedWidthWriterPadsEachFieldToItsWidthUnderAHeader()
        {
            var (job, writer, folder) = CustomerJob("FIXOUT", eOutputWriterType.eFixedLengthWriter, "out.txt");
            TransformRecordDefinition record = writer.TopRecordDefinition;
            // Code: columns 1-5, right justified; Name: columns 6-11, left justified (the default for text).
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, 5);
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST, false);
            // Name starts at column 6 with width 6 and is left justified, so "Acme" is padded to
            // "Acme  " and "Brick" to "Brick ".
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, 6);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, 6);

            RunJob(job);

            // Headers are on by default and take the same widths; lines end in CRLF by default.
            Assert.Equal(" CodeName  \r\n C001Acme  \r\n C002Brick \r\n", File.ReadAllText(Path.Combine(folder, "out.txt")));
        }

        [Fact]
        public void DatabaseWriterUndoesTheBatchOfARejectedRecord()
        {
            var product = new SqlConnectionStringBuilder(_fixture.ConnectionString());
            string odbc = "Driver={FreeTDS};Server=127.0.0.1;Port=" + product.DataSource.Split(',')[1] + ";Database=" + product.InitialCatalog + ";Uid=sa;Pwd=unused;TDS_Version=7.4;";
            using (var connection = _fixture.Open())
            {
                // NAME holds at most 5 characters, so "Acme" and "Cog" fit but "Brickworks", at
                // 10, is rejected.
                new SqlCommand("CREATE TABLE BATCHCUST (CODE NVARCHAR(10) NOT NULL, NAME NVARCHAR(5) NOT NULL)", connection).ExecuteNonQuery();
                // The DBCONNECT row BATCHDB holds the encrypted ODBC string. The writer names this
                // row below through its own encrypted "ManagedId=BATCHDB" connect string.
                var store = new SqlCommand("INSERT INTO DBCONNECT (ID, TENANTID, CONDESC, CONNECTSTR) VALUES ('BATCHDB', 1, 'Batch database', @connect)", connection);
                store.Parameters.AddWithValue("@connect", Encryption.EncryptString(odbc));
                store.ExecuteNonQuery();
            }
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "DBBATCH")).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Acme", "C002,Brickworks", "C003,Cog" });
            // With reject-record as the error action, the rejected customer does not fail the job,
            // so the run can still end with exit code 0.
            var job = new JobDefinition { JobId = "DBBATCH", ErrorAction = eTransformErrorAction.eTransformErrorActionRejectRecord };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "CODE", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "NAME", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            TransformDefinition writer = job.CreateTransform(reader, "DBBATCH2", TransformTypes.eWrite, (int)eOutputWriterType.eDBWriter);
            writer.IOController.SetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, Encryption.EncryptString("ManagedId=BATCHDB"));
            // The write operation is an insert.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT, ((int)eDBWriteSqlOperation.eSQLBldrInsert).ToString());
            // Customers are committed two at a time: the second one's name is too long for its column, so its batch,
            // the first two, is rolled back, and the third is written in a batch of its own.
            writer.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, "Customer");
            // The option name "batchsize" is given as a literal. With 2, C001 and C002 share a
            // batch and C003 gets its own.
            writer.Options.SetProperty("batchsize", "2");
            TransformRecordDefinition written = writer["Customer"];
            written.SetAttribute(GlobalResources.XML_ATTR_DB_WRITE_TABLE, "BATCHCUST");
            // Each field's mapto names the BATCHCUST column it is written to.
            written.FieldByName("CODE").SetAttribute("mapto", "CODE");
            written.FieldByName("NAME").SetAttribute("mapto", "NAME");

            RunJob(job);

            var rows = new List<string>();
            using (var connection = _fixture.Open())
            using (var read = new SqlCommand("SELECT CODE, NAME FROM BATCHCUST ORDER BY CODE", connection).ExecuteReader())
                while (read.Read())
                    rows.Add(read.GetString(0) + "," + read.GetString(1));
            // Only C003 remains: C001 was rolled back with C002's rejected batch.
            Assert.Equal(new[] { "C003,Cog" }, rows);
        }

        [Fact]
        public void FixedWidthHeaderLeavesTheColumnOfAFieldWithoutAMaptoNameBlank()
        {
            // The layout is the same as the padding test: Code is right justified in width 5, and
            // Name takes columns 6 to 11.
            var (job, writer, folder) = CustomerJob("FIXNOMAP", eOutputWriterType.eFixedLengthWriter, "out.txt");
            TransformRecordDefinition record = writer.TopRecordDefinition;
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, 5);
            record.FieldByName("Code").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST, false);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, 6);
            record.FieldByName("Name").SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, 6);
            // Removing Name's mapto attribute leaves its header column blank.
            record.FieldByName("Name").DeleteAttribute("mapto");

            RunJob(job);

            // The header becomes " Code" followed by six spaces, while the data lines still carry
            // both fields.
            Assert.Equal(" Code      \r\n C001Acme  \r\n C002Brick \r\n", File.ReadAllText(Path.Combine(folder, "out.txt")));
        }

        [Fact]
        public void FormUrlWriterSendsEachValueWholeAsARequestParameter()
        {
            // The free loopback port is found as in the gateway test. The URL ends with "/", which
            // HttpListener prefixes require.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/customers/";
            port.Stop();
            using var service = new HttpListener();
            service.Prefixes.Add(url);
            service.Start();
            var names = new List<string>();
            // The listener serves exactly two requests, one per customer. Each time it takes the
            // query string from the raw URL, decodes it with ParseQueryString, keeps its Name
            // value and closes the response.
            Task serving = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = service.GetContext();
                    string query = context.Request.RawUrl.Substring(context.Request.RawUrl.IndexOf('?'));
                    names.Add(System.Web.HttpUtility.ParseQueryString(query)["Name"]);
                    context.Response.Close();
                }
            });
            using (var connection = _fixture.Open())
            {
                // The WSBEHAVIOUR row FORMURL gives the writer its URL, with no authentication,
                // throttling or paging.
                var behaviour = new SqlCommand("INSERT INTO WSBEHAVIOUR (BEHAVIOURID, TENANTID, URL, AUTHTYPE, THROTTLETYPE, PAGETYPE) VALUES ('FORMURL', 1, @url, @auth, @throttle, @paging)", connection);
                behaviour.Parameters.AddWithValue("@url", url);
                behaviour.Parameters.AddWithValue("@auth", (int)HttpAuthenticationType.eNone);
                behaviour.Parameters.AddWithValue("@throttle", (int)HttpThrottle.eNone);
                behaviour.Parameters.AddWithValue("@paging", (int)Paging.eNone);
                behaviour.ExecuteNonQuery();
            }
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, "FORMURL")).FullName;
            // The name "Fish & Chips" contains "&", which would split the parameter unless it is
            // sent whole. The assertion below expects it back intact.
            File.WriteAllLines(Path.Combine(folder, "in.csv"), new[] { "C001,Fish & Chips", "C002,Acme" });
            var job = new JobDefinition { JobId = "FORMURL" };
            TransformDefinition reader = AddFileTransform(job, null, TransformTypes.eRead, (int)eInputReaderType.eCSVReader, folder, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Customer");
            AddField(record, "Code", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "1");
            AddField(record, "Name", GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, "2");
            // Each customer is posted with its fields as the request's parameters, to the behaviour's URL.
            TransformDefinition writer = job.CreateTransform(reader, "FORMURL2", TransformTypes.eWrite, (int)eOutputWriterType.eFormURLWriter);
            // The writer finds its URL through the behaviour id of the row stored above.
            writer.IOController.SetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR, "FORMURL");
            writer.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, "Customer");
            // The post type is the parameterised URL, so the fields travel in the query string
            // read by the listener.
            writer.Options.SetProperty("posttype", ((int)PostURLType.ParameterisedUrl).ToString());
            foreach (string field in new[] { "Code", "Name" })
            {
                // Each field is exported under its own name, so the request parameters are named
                // "Code" and "Name".
                writer["Customer"].FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
                writer["Customer"].FieldByName(field).SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, field);
            }

            RunJob(job);

            // This waits up to 1000 ms for both requests to be served. If the task has not
            // finished by then, the assertion fails.
            Assert.True(serving.Wait(1000));
            // The names arrive in the order the customers were read, and each is decoded whole.
            Assert.Equal(new[] { "Fish & Chips", "Acme" }, names);
        }
    }
}
