/*
 * Builds an HTML audit report in a StringBuilder and hands it to the persister. The report starts
 * with summary text taken from Summary entries, followed by a captioned table with one row per
 * Error, Summary or Detail entry; both sections are ordered by Id. The entries sequence is
 * enumerated twice, once for each section. Table cell values are HTML-encoded, while the summary
 * text is appended as it stands.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Mail;

internal class HtmlAuditFormatter : IAuditReportFormatter
{
    public void GenerateReport(IEnumerable<AuditLog> entries, ReportGroup reportGroup, IAuditReportPersister persister)
    {
        var report = new StringBuilder();
        GenerateEmailSummary(report, entries);
        GenerateEmailDetail(report, entries);

        persister.PersistReport(report, reportGroup);
    }

    private void GenerateEmailSummary(StringBuilder sb, IEnumerable<AuditLog> entries)
    {
        // ErrorReason values are trimmed only at the end and joined with no separator, so any
        // spacing between them has to be inside the values themselves.
        sb.Append(entries.Where(x => x.LogType == LogEntryType.Summary).OrderBy(x => x.Id).Select(x =>
            x.ErrorReason.TrimEnd()).Join(string.Empty));
    }

    private void GenerateEmailDetail(StringBuilder sb, IEnumerable<AuditLog> entries)
    {
        // Summary entries are listed here as well, so they appear both above the table and within
        // it.
        var entryTypes = new List<LogEntryType>
        {
            LogEntryType.Error,
            LogEntryType.Summary,
            LogEntryType.Detail
        };

        sb.AppendLine(HtmlEmailBuilder.FormatText(GlobalResources.AUD_LOG_TRANSFORM_RESULTS_DTL_HDR, "caption"));
        sb.AppendLine("<p></p><table class=\"caption\">");

        // Start of header row
        sb.Append("<tr>");
        AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_PROC_DATE);
        AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_TFM_ID);
        AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_RESULT);
        AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_SOURCE);
        AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_REASON);
        sb.Append("</tr>");

        var rowCount = 0;

        foreach (var entry in
            from entry in entries
            where entryTypes.Contains(entry.LogType)
            orderby entry.Id
            select entry)
        {
            sb.Append("<tr");

            // The count is tested before it increments, so the first, third and fifth rows (counts
            // 0, 2 and 4) get the odd class.
            if (rowCount++ % 2 == 0)
            {
                sb.Append(" class=\"odd\"");
            }

            sb.Append(">");

            AppendTableValue(sb, entry.ProcessDate);
            AppendTableValue(sb, entry.TransformId);
            AppendTableValue(sb, entry.ResultCode);
            AppendTableValue(sb, entry.Source);
            AppendTableValue(sb, entry.ErrorReason);

            sb.Append("</tr>");
        }

        sb.AppendLine("</table>");
    }

    /// <summary>
    /// Header text is inserted without encoding, unlike the cell values.
    /// </summary>
    private void AppendColumnHeaderValue(StringBuilder sb, string columnName)
    {
        sb.Append(
            $"<td class=\"hdr\">{columnName}</td>");
    }

    private void AppendTableValue(StringBuilder sb, object value)
    {
        sb.Append("<td class=\"val\">");
        // Values are HTML-encoded first, then newlines become <br> and double spaces become
        // &nbsp;&nbsp;, so the markup added is not escaped. A null value gives an empty cell.
        sb.Append(WebUtility.HtmlEncode(value?.ToString() ?? string.Empty).Replace("\n", "<br>").Replace("  ", "&nbsp;&nbsp;"));
        sb.Append("</td>");
    }
}
