/*
 * Runs pre-upgrade checks on job definitions and shows the findings in a grid. The Check button
 * loads each job's XML from JobEntry.GetJobs and records flatten transforms, database writers and
 * duplicate field names as rows of a new DataTable. That table is then bound to the grid and
 * styled by ConfigureGrid. Export writes the bound table to a log file beside the executable, so
 * it always reflects the most recent check. The TLS button widens the process-wide protocol list
 * and asks a public TLS-check service whether TLS 1.2 was negotiated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Authentication;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace V4UpgradeChecker
{
    public partial class formMainForm : Form
    {
        /// <summary>
        /// Members reach the table and the export as their names through ToString, so renaming one
        /// changes the text users see.
        /// </summary>
        private enum Severity
        {
            Message = 1,
            Warning = 2,
            Error = 3
        }

        private const SslProtocols _Tls11 = SslProtocols.Tls11;
        private const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        private const SslProtocols _Tls12 = SslProtocols.Tls12;
        private const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;

        private const int READ_BUFFER_SIZE = 4096;
        /// <summary>
        /// These names serve as DataTable column names, grid column names and DataPropertyName
        /// bindings at once, so grid, table and export stay linked only while they match.
        /// </summary>
        const string COLUMN_ID = "Id";
        const string COLUMN_SEVERITY = "Severity";
        const string COLUMN_JOB_ID = "Job";
        const string COLUMN_MSG = "Message";
        /// <summary>
        /// The table never gets a column by this name, so ConfigureGrid fills these image cells by
        /// hand from the LinkHttp column.
        /// </summary>
        const string COLUMN_RSRC_IMG = "Link";
        const string COLUMN_RSRC = "LinkHttp";
        /// <summary>
        /// The file is written in the directory of the executing assembly, not the working
        /// directory.
        /// </summary>
        const string EXPORT_CHECK_COUNTS = "UpgradeJobCheck.log";

        public formMainForm()
        {
            InitializeComponent();

            // GetBuilder's result is discarded; the call runs once here, before any button handler
            // can run.
            InitialiseNhibernate();
        }

        private void InitialiseNhibernate()
        {
            SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp);
        }

        /// <summary>
        /// ConfigureGrid runs after each bind and rebuilds every column, because
        /// AutoGenerateColumns is off and Columns.Clear removes the previous set.
        /// </summary>
        private void ConfigureGrid()
        {
            resultsGridView.Columns.Clear();
            resultsGridView.AutoGenerateColumns = false;
            resultsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            
            resultsGridView.AllowUserToAddRows = false;
            resultsGridView.AllowUserToDeleteRows = false;
            resultsGridView.AllowUserToResizeColumns = false;
            resultsGridView.AllowUserToResizeRows = false;
            resultsGridView.RowHeadersVisible = false;
            resultsGridView.ReadOnly = true;


            resultsGridView.BorderStyle = BorderStyle.None;
            resultsGridView.ScrollBars = ScrollBars.Vertical;

            resultsGridView.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            resultsGridView.GridColor = Color.LightGray;

            // Widths are percentages of the grid's current width; with the designer's 999 pixels,
            // 5% gives 49.95, rounded to 50, and 60% gives 599.4, rounded to 599.
            ConfigureColumn(resultsGridView, COLUMN_ID, 5, DataGridViewContentAlignment.TopRight);
            ConfigureColumn(resultsGridView, COLUMN_SEVERITY, 10, DataGridViewContentAlignment.TopRight);
            ConfigureColumn(resultsGridView, COLUMN_JOB_ID, 15, DataGridViewContentAlignment.TopLeft);
            ConfigureColumn(resultsGridView, COLUMN_MSG, 60, DataGridViewContentAlignment.TopLeft);

            // Image button
            DataGridViewImageColumn imgColumn = new DataGridViewImageColumn();
            imgColumn.DataPropertyName = COLUMN_RSRC_IMG;
            imgColumn.Name = COLUMN_RSRC_IMG;
            imgColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            imgColumn.Width = Convert.ToInt32(resultsGridView.Width * 0.10f);
            imgColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // With a null NullValue, rows with no link show an empty cell instead of the image
            // column's default placeholder picture.
            imgColumn.DefaultCellStyle.NullValue = null;
            resultsGridView.Columns.Add(imgColumn); // 4

            // Link column
            DataGridViewLinkColumn lnkColumn = new DataGridViewLinkColumn();
            lnkColumn.DataPropertyName = COLUMN_RSRC;
            lnkColumn.Name = COLUMN_RSRC;
            // added before its link colours are set: Mono's colour setters repaint the column's grid
            resultsGridView.Columns.Add(lnkColumn); // 5
            lnkColumn.ActiveLinkColor = Color.Red;
            lnkColumn.LinkBehavior = LinkBehavior.SystemDefault;
            lnkColumn.LinkColor = Color.Blue;
            lnkColumn.VisitedLinkColor = Color.YellowGreen;
            lnkColumn.Width = Convert.ToInt32(resultsGridView.Width * 0.10f);
            lnkColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            // The URL column stays hidden; the visible image in column 4 is the click target, and
            // its handler reads the URL from column 5.
            lnkColumn.Visible = false;

            foreach (DataGridViewColumn col in resultsGridView.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                var pad = col.HeaderCell.Style.Padding;
                pad.Top = 1;
                pad.Bottom = 1;
                pad.Left = 2;
                pad.Right = 2;
                // Padding is a struct, so the edited copy has to be assigned back or the header
                // keeps its old padding.
                col.HeaderCell.Style.Padding = pad;
            }

            Image anchorSmall = Image.FromStream(ResourceHelper.GetEmbeddedResource(@"link.png", Assembly.GetExecutingAssembly()));

            // Rows exist only because DataSource was set before this method ran; a row gets the
            // link image only when column 5 holds a non-empty string.
            foreach (DataGridViewRow row in resultsGridView.Rows)
            {
                object val = row.Cells[5].Value;
                if (val != null)
                {
                    if (!string.IsNullOrEmpty(val.ToString()))
                    {
                        row.Cells[4].Value = anchorSmall;
                    }
                }
            }

            // ConfigureGrid runs on every check, so removing the handler first keeps one click
            // from opening the link several times.
            resultsGridView.CellContentClick -= resultsGridView_CellContentClick;
            resultsGridView.CellContentClick += resultsGridView_CellContentClick;

            // Rows are resized last, after wrap mode is on and all columns are in place, so long
            // messages grow their rows in height.
            resultsGridView.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders);
        }

        void resultsGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 4 is the image column; column 5 holds the URL, and Process.Start hands it to
            // the shell to open.
            if (e.ColumnIndex == 4)
            {
                object val = resultsGridView[5, e.RowIndex].Value;
                if (val != null)
                {
                    System.Diagnostics.Process.Start(val.ToString());
                }
            }
        }

        private void ConfigureColumn(DataGridView view, string columnName, int widthPct, DataGridViewContentAlignment align)
        {
            var column = new DataGridViewTextBoxColumn();
            column.Name = columnName;
            column.DataPropertyName = columnName;
            // The width comes from resultsGridView, not from the view argument; both are the same
            // grid at every call site.
            column.Width = Convert.ToInt32(resultsGridView.Width * (widthPct/100.0f));
            column.DefaultCellStyle.Alignment = align;
            resultsGridView.Columns.Add(column);
        }

        /// <summary>
        /// A new table replaces the old one on each click, so previous results are dropped rather
        /// than merged.
        /// </summary>
        private void CheckButton_Click(object sender, EventArgs e)
        {
            ClearTable();
            
            var newds = new DataTable();
            
            DataColumn dc = newds.Columns.Add(COLUMN_ID);
            // The Id column numbers rows 1, 2, 3 in the order AddEntryToGrid adds them, across all
            // jobs.
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            dc.AutoIncrementStep = 1;

            newds.Columns.Add(COLUMN_SEVERITY);
            newds.Columns.Add(COLUMN_JOB_ID);
            newds.Columns.Add(COLUMN_MSG);
            newds.Columns.Add(COLUMN_RSRC);

            try
            {
                Cursor = Cursors.WaitCursor;
                
                foreach (JobEntry job in JobEntry.GetJobs())
                {
                    // CheckSingleJob turns a failure in one job into an Error row, so only an
                    // exception from GetJobs itself reaches the catch below.
                    CheckSingleJob(newds, job);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The table is bound in finally, so any rows gathered before an exception still
                // appear.
                resultsGridView.DataSource = newds;
                ConfigureGrid();
                Cursor = Cursors.Default;
            }
        }

        private void ClearTable()
        {
            // "Clear" the grid
            try
            {
                resultsGridView.Rows.Clear();               
            }
            catch (Exception)
            {
              
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            string currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string logFile = Path.Combine(currentPath, EXPORT_CHECK_COUNTS);

            try
            {
                Cursor = Cursors.WaitCursor;
                
                // The file is deleted before it is opened in append mode, so a run normally starts
                // an empty file; if the delete fails, new lines follow the old content.
                DeleteExportFile(logFile);

                using (var fs = new FileStream(logFile, FileMode.Append, FileAccess.Write))
                using (var sr = new StreamWriter(fs))
                {
                    // When nothing has been checked yet, the file is still created but stays empty
                    // and no completion message appears.
                    if (resultsGridView.DataSource != null)
                    {
                        var dt = (DataTable)resultsGridView.DataSource;

                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each row becomes one line followed by a blank line, e.g. "3 -
                            // Message- JOB1 - text"; the link column is not exported.
                            sr.Write(dr[COLUMN_ID] + " - " + dr[COLUMN_SEVERITY] + "- " + dr[COLUMN_JOB_ID] + " - " +
                                     dr[COLUMN_MSG] + Environment.NewLine + Environment.NewLine);
                        }
                        MessageBox.Show(string.Format(Resource.EXPORT_COMPLETE, Environment.NewLine, logFile), "Complete",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resource.EXPORT_FAIL, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void DeleteExportFile(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch (Exception)
            {
                // Best effort
            }
        }

        /// <summary>
        /// Any exception from loading or parsing the job is recorded against that job's id as an
        /// Error row, so the caller's loop continues.
        /// </summary>
        private void CheckSingleJob(DataTable dt, JobEntry entry)
        {
            try
            {
                CheckJob(dt, entry);
            }
            catch (Exception ex)
            {
                AddEntryToGrid(dt, Severity.Error, entry.JobId, ex.Message, string.Empty);
            }
        }

        private void CheckJob(DataTable dt, JobEntry entry)
        {
            var xdoc = new XmlDocument();
            xdoc.Load(entry.Path);

            // The XPath selects every child element of the transforms parent directly under the
            // root element; each child is parsed as one transform.
            var transforms = xdoc.SelectNodes("/" + GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT + "/" +
                                              GlobalResources.XML_TRANSFORMS_PARENT + "/*");
            foreach (XmlNode transformNode in transforms)
            {
                // Check 1: Flag flatten transforms and database writers
                TransformDefinition transformDefinition = new TransformDefinition(transformNode.OuterXml);

                // Only eFlatten counts as a flatten transform, and that flag also changes the
                // duplicate key below.
                bool isFlatten = (transformDefinition.TransformType == TransformTypes.eFlatten);
              
                if (isFlatten)
                {
                    AddEntryToGrid(dt, Severity.Message, entry.JobId, Resource.HAS_FLATTEN, Resource.FLATTEN_LINK);
                } 
                // An eWrite transform is reported only when its subtype is exactly eDBWriter.
                if (transformDefinition.TransformType == TransformTypes.eWrite &&
                                                                 transformDefinition.TransformSubType == (int)eOutputWriterType.eDBWriter)
                {
                    AddEntryToGrid(dt, Severity.Message, entry.JobId, Resource.HAS_DB_WRITER, Resource.DB_WRITE);
                }

                // Check 2: Report duplicate field names within each record
                foreach (TransformRecordDefinition trDef in transformDefinition)
                {
                    // Only fields with a non-empty import name are compared. For a flatten
                    // transform the key puts the import id in front, so import id 2 and name
                    // Amount give "2-Amount"; the same name under two ids is then not a duplicate,
                    // while elsewhere the key is just "Amount".
                    string[] duplicates = trDef.Where(fldDef => !string.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)))
                                               .GroupBy(fldDef => (isFlatten? fldDef.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR) + "-" : string.Empty) + fldDef.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME))
                                               .Where(g => g.Count() > 1)
                                          .Select(y => y.Key).ToArray();

                    if (duplicates.Length != 0)
                    {
                        // Duplicate keys are joined with the current culture's list separator,
                        // such as a comma, and the message names the transform and record ids.
                        AddEntryToGrid(dt, Severity.Error, entry.JobId, string.Format(Resource.DUPLICATE_FLDS, transformDefinition.TransformId, trDef.RecordId, string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, duplicates)), Resource.DUPLICATE_LINK);
                    }
                }
            }
        }

        /// <summary>
        /// Rows go into the unbound DataTable, not the grid; Id is left empty so auto-increment
        /// fills it.
        /// </summary>
        private void AddEntryToGrid(DataTable dt, Severity severity, string jobId, string message, string link)
        {
            var dr = dt.NewRow();
            dr[COLUMN_SEVERITY] = severity.ToString();
            dr[COLUMN_JOB_ID] = jobId;
            dr[COLUMN_MSG] = message;
            dr[COLUMN_RSRC] = link;
            dt.Rows.Add(dr);
        }

        private bool IsCurrentVersion(JobEntry jobEntry)
        {
            var xdoc = new XmlDocument();
            xdoc.Load(jobEntry.Path);

            // The version attribute is read from the job's root element.
            var helper = new AttributeHelper(xdoc.SelectSingleNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
            string errHandling = helper.AttributeByName(GlobalResources.XML_JOB_DEF_VERSION_ATTR);

            // It may not have the attribute
            return Convert.ToDouble(errHandling, CultureInfo.InvariantCulture) == Convert.ToDouble(GlobalResources.XML_JOB_DEF_VERSION_CURRENT_VAL, CultureInfo.InvariantCulture);
        }

        private void RehashButton_Click(object sender, EventArgs e)
        {
            // The dialog is modal, so the main form waits until it closes.
            new RehashForm().ShowDialog();
        }

        private void TLSButton_Click(object sender, EventArgs e)
        {
            try
            {
                const SecurityProtocolType sslProtocolType = SecurityProtocolType.Tls
                                                             | SecurityProtocolType.Tls11
                                                             | SecurityProtocolType.Tls12;

                // This setting is process-wide and applies to every later HttpWebRequest, not only
                // the check below; if the runtime rejects it, the handler shows a message and
                // stops.
                ServicePointManager.SecurityProtocol = sslProtocolType;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resource.TLS_12_PROTOCOL_FAIL, Environment.NewLine, ex.Message),
                                string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            try
            {
                var req = (HttpWebRequest)WebRequest.Create("https://www.howsmyssl.com/a/check");
                req.Method = "GET";
                req.UserAgent = "";
                req.Accept = "application/json";

                string json = GetResponseString(req);

                // Success is decided by the substring "TLS 1.2" anywhere in the response body, not
                // by parsing the JSON.
                if (json.Contains("TLS 1.2"))
                {
                    MessageBox.Show(Resource.TLS_12_SUCCESS,
                                    string.Empty,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(Resource.TLS_12_NEGOTIATE_FAIL,
                                    string.Empty,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex2)
            {
                // A failed connection and a non-success HTTP status both land here, because
                // GetResponse throws for either.
                MessageBox.Show(string.Format(Resource.TLS_12_CONNECT_FAIL, Environment.NewLine, ex2.Message),
                                string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Get the response as a String.
        /// </summary>
        /// <param name="request">The HttpWebRequest</param>
        /// <returns>The reponse to the request as a string</returns>
        public String GetResponseString(HttpWebRequest request)
        {
            // The whole body is buffered as bytes first and then decoded as UTF-8, whatever
            // charset the response declares.
            using (var ms = new MemoryStream(GetResponseByte(request)))
            using (var reader = new StreamReader(ms, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Get the response as a byte array.
        /// </summary>
        /// <param name="request">The HttpWebRequest</param>
        /// <returns>The response body as bytes</returns>
        public byte[] GetResponseByte(HttpWebRequest request)
        {
            // The response is disposed as soon as its body has been copied, which releases the
            // connection.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return GetResponseByte(response);
            }
        }

        /// <summary>
        /// Get the response as a byte array.
        /// </summary>
        /// <param name="response">The HttpWebResponse</param>
        /// <returns>The response body as bytes</returns>
        public byte[] GetResponseByte(HttpWebResponse response)
        {
            Stream responseStream = response.GetResponseStream();
            MemoryStream ms = new MemoryStream();

            int count;
            Byte[] buff = new Byte[READ_BUFFER_SIZE];
            // Read may return fewer bytes than the buffer holds; only count bytes are copied each
            // time, so a 10000-byte body might arrive as 4096, 4096 and 1808 before Read returns
            // 0.
            while ((count = responseStream.Read(buff, 0, buff.Length)) > 0)
            {
                ms.Write(buff, 0, count);
            }
            return ms.ToArray();
        }
    }
}
