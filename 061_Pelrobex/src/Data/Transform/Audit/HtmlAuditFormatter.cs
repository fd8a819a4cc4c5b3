/*
 * Renders audit rows as an HTML email body and passes it to the persister. Summary rows come
 * first, with their reason texts joined in id order. A captioned table follows, listing error,
 * warning and failed rows in id order under date, transform id, result, source and reason columns.
 * Rows of any other log type appear in neither part.
 */
using Pelrobex.Connectors.Jobs;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
    class HtmlAuditFormatter : IAuditReportFormatter
    {
        public void GenerateReport(IEnumerable<AuditLog> entries, ReportGroup reportGroup, IAuditReportPersister persister)
        {
            var sb = new StringBuilder();
            GenerateEmailSummary(sb, entries);
            GenerateEmailDetail(sb, entries);

            persister.PersistReport(sb, reportGroup);
        }

        private void GenerateEmailSummary(StringBuilder sb, IEnumerable<AuditLog> entries)
        {            
            // TrimEnd(null) strips trailing whitespace from each reason, and the pieces are joined
            // with an empty separator, so any spacing between them must come from the stored text.
            sb.Append(entries.Where(x => x.LogType == LogEntryType.Summary)
                .OrderBy(x => x.Id).Select(x => x.ErrorReason.TrimEnd(null)).Join(string.Empty));
        }

        private void GenerateEmailDetail(StringBuilder sb, IEnumerable<AuditLog> entries)
        {
            // Only these three log types become table rows; summary rows and any other types are
            // left out of the detail.
            var entryTypes = new List<LogEntryType> { LogEntryType.Error, LogEntryType.Warning, LogEntryType.Failed};

            sb.AppendLine(HtmlEmailBuilder.FormatText(GlobalResources.AUD_LOG_TRANSFORM_RESULTS_DTL_HDR, "caption"));
            sb.AppendLine(string.Format(@"<p></p><table class=""{0}"">", "caption"));

            sb.Append("<tr>");
            AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_PROC_DATE);
            AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_TFM_ID);
            AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_RESULT);
            AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_SOURCE);
            AppendColumnHeaderValue(sb, GlobalResources.AUD_LOG_ENTRY_REASON);
            sb.Append("</tr>");

            // Stripe counter: the post-increment tests the value before adding one, so rows 1, 3
            // and 5 (indexes 0, 2 and 4) get class odd and rows 2 and 4 get no class.
            int rndIndex = 0;
            foreach (AuditLog entry in entries.Where(x => entryTypes.Contains(x.LogType)).OrderBy(x => x.Id))
            {
                sb.Append("<tr");
                if ((rndIndex++) % 2 == 0)
                {
                    sb.Append(string.Format(@" class=""{0}""", "odd"));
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

        private void AppendColumnHeaderValue(StringBuilder sb, string columnName)
        {
            sb.Append(string.Format(@"<td class=""{0}"">{1}</td>", "hdr", columnName));
        }

        private void AppendTableValue(StringBuilder sb, object value)
        {
            sb.Append(@"<td class=""val"">");
            // value must be non-null because ToString is called on it. The replacements run after
            // encoding, so the inserted br tags and non-breaking spaces are not escaped. Each pair
            // of spaces becomes two non-breaking spaces to keep indentation, so "a   b" with three
            // spaces becomes "a&nbsp;&nbsp; b".
            sb.Append(WebUtility.HtmlEncode(value.ToString()).Replace("\n", "<br>").Replace("  ", "&nbsp;&nbsp;"));
            sb.Append(@"</td>");
        }
    }

}
