namespace Pelrobex.IManWebUI.Blazor.Helper
{
    using Pelrobex.Data.Model.AuditLogs;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static partial class AuditReportHtmlGenerator
    {
        /// <summary>The report of one run's audit entries: the summary, then the detail table.</summary>
        public static string GenerateHtml(IEnumerable<AuditLogDto> entries)
        {
            var list = entries.ToList();
            var sb = new StringBuilder();
            sb.AppendLine("<div class=\"audit-report\">");
            GenerateSummary(sb, list);
            GenerateDetailTable(sb, list);
            sb.AppendLine("</div>");
            return sb.ToString();
        }

        private static string HtmlEncode(string text) => System.Net.WebUtility.HtmlEncode(text ?? string.Empty);

        private static void GenerateSummary(StringBuilder sb, IEnumerable<AuditLogDto> entries)
        {
            // A TransformId is cut to its first ten characters; a shorter or null one is kept as it
            // is, and the empty check drops a null or empty one.
            var processedEntries = entries.Where(entry => entry.ResultCode != "ignored").OrderBy(entry => entry.Id).Select(entry => entry.TransformId?.Length > 10 ? entry.TransformId.Substring(0, 10) : entry.TransformId).Where(summary => !string.IsNullOrEmpty(summary)).ToList();

            // With no processed entries the summary block is left out entirely, with no
            // placeholder text.
            if (processedEntries.Any())
            {
                sb.AppendLine("<div class=\"audit-report-summary\">");
                sb.AppendLine("<h4>Summary</h4>");
                foreach (var entry in processedEntries)
                {
                    sb.AppendLine($"<div class=\"summary-entry\">{HtmlEncode(entry)}</div>");
                }
                sb.AppendLine("</div>");
            }
        }

        private static void GenerateDetailTable(StringBuilder sb, IEnumerable<AuditLogDto> entries)
        {
            // Entries with result code "ignored" are dropped and the rest ordered by
            // Id (the order they were logged in), the same selection the summary uses.
            var processedEntries = entries.Where(entry => entry.ResultCode != "ignored").OrderBy(entry => entry.Id).ToList();

            if (!processedEntries.Any())
            {
                sb.AppendLine("<p class=\"no-entries\">No entries found for this instance.</p>");
                return;
            }

            sb.AppendLine("<h4>Detail Processing Results</h4>");
            sb.AppendLine("<table class=\"audit-report-table\">");
            sb.AppendLine("<thead><tr>");
            sb.AppendLine("<th>Process Date</th>");
            sb.AppendLine("<th>Transform Id</th>");
            sb.AppendLine("<th>Result</th>");
            sb.AppendLine("<th>Source</th>");
            sb.AppendLine("<th>Reason</th>");
            sb.AppendLine("</tr></thead>");
            sb.AppendLine("<tbody>");

            var rowIndex = 0;
            foreach (var entry in processedEntries)
            {
                // Rows alternate between even-row and odd-row, starting with even-row for the
                // first row.
                var rowClass = (rowIndex % 2 == 0) ? "even-row" : "odd-row";
                sb.AppendLine($"<tr class=\"{rowClass}\">");
                // The date is formatted, not encoded, because a fixed date pattern yields no
                // markup characters; every text field goes through HtmlEncode.
                sb.AppendLine($"<td>{entry.ProcessDate:yyyy-MM-dd HH:mm:ss}</td>");
                sb.AppendLine($"<td>{HtmlEncode(entry.TransformId)}</td>");
                sb.AppendLine($"<td>{HtmlEncode(entry.ResultCode)}</td>");
                sb.AppendLine($"<td>{HtmlEncode(entry.Source)}</td>");
                sb.AppendLine($"<td>{HtmlEncode(entry.ErrorReason)}</td>");
                sb.AppendLine("</tr>");
                rowIndex++;
            }

            sb.AppendLine("</tbody></table>");
        }
    }
}
