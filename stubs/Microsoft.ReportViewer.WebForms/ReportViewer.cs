// Stand-in for Microsoft.Reporting.WebForms (the ReportViewer control, not served): a report renderer is not rebuilt.
// The control keeps the local report's path and data sources that the page sets, and renders the report's name and
// the rows of each data source as plain HTML tables, so the workflow form viewer shows the document's data.
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        public bool AsyncRendering { get; set; }

        public bool ShowCredentialPrompts { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div>" + HttpUtility.HtmlEncode(Path.GetFileNameWithoutExtension(LocalReport.ReportPath ?? string.Empty)) + "</div>");
            foreach (ReportDataSource source in LocalReport.DataSources)
            {
                DataTable table = source.Value as DataTable;
                if (table == null) continue;
                writer.Write("<table><tr>");
                foreach (DataColumn column in table.Columns)
                    writer.Write("<th>" + HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
                writer.Write("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    writer.Write("<tr>");
                    foreach (object value in row.ItemArray)
                        writer.Write("<td>" + HttpUtility.HtmlEncode(value?.ToString()) + "</td>");
                    writer.Write("</tr>");
                }
                writer.Write("</table>");
            }
        }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }

        public bool EnableHyperlinks { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        /// <summary>The data sources are read when the control renders, so there is nothing to reload here.</summary>
        public void Refresh()
        {
        }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
