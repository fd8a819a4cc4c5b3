/*
 * Backs the detail view of one integration run instance. It formats the run's duration and
 * supplies a grid detail template that lists per-record counts for a transform event.
 * RecordLevelsDetail builds that template by hand with a RenderTreeBuilder, writing one table row
 * per record metric and marking the rows that have errors.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class IntegrationRunDetail : ComponentBase
    {
        [Parameter]
        public string? InstanceId { get; set; }

        [Parameter]
        public DateTime? StartTime { get; set; }

        [Parameter]
        public DateTime? EndTime { get; set; }

        [Parameter]
        public List<TransformEventViewModel>? ViewModels { get; set; }

        [Parameter]
        public int TotalErrors { get; set; }

        private static string FormatCount(int count) => count.ToString("N0");

        private string DurationDisplay
        {
            get
            {
                // If either bound is missing, a dash is shown instead of a duration.
                if (StartTime == null || EndTime == null)
                    return "—";
                var duration = EndTime.Value - StartTime.Value;
                // Under one second the duration shows as milliseconds, e.g. 0.4567 s becomes
                // "457ms". Otherwise it shows minutes and seconds, e.g. 83 s becomes "01:23". The
                // mm part holds only the minutes component, so hours drop out: 1 h 2 min 5 s shows
                // as "02:05".
                return duration.TotalSeconds < 1
                    ? $"{duration.TotalMilliseconds:F0}ms"
                    : $"{duration:mm\\:ss}";
            }
        }

        /// <summary>
        /// The grid passes the row item as an object, and it is cast back to
        /// TransformEventViewModel here.
        /// </summary>
        private static RenderFragment RecordLevelsDetail(object context) => builder =>
        {
            var viewModel = context as TransformEventViewModel;
            // Events with a single level get an empty placeholder div instead of a table.
            if (!viewModel!.HasMultipleLevels)
            {
                builder.AddMarkupContent(0, "<div class=\"drilldown-detail-empty\"></div>");
                return;
            }

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "drilldown-detail-panel");
            builder.AddMarkupContent(3, "<span class=\"drilldown-detail-title\">Record Levels</span>");
            builder.OpenElement(4, "table");
            builder.AddAttribute(5, "class", "drilldown-detail-table");
            builder.AddMarkupContent(6,
                "<thead><tr><th>Record</th><th>Proc</th><th>Ins</th><th>Upd</th><th>Del</th><th>Err</th></tr></thead>");
            builder.OpenElement(7, "tbody");
            // Sequence numbers 8 to 15 repeat on every pass of the loop. Blazor diffs the tree by
            // these fixed code positions, not by loop index, so they must stay constant.
            foreach (var metrics in viewModel.RecordMetrics)
            {
                var hasErrors = metrics.Errors > 0;
                builder.OpenElement(8, "tr");
                builder.AddAttribute(9, "class", hasErrors ? "drilldown-detail-row-error" : "");
                builder.OpenElement(10, "td");
                builder.AddAttribute(11, "class", "drilldown-detail-record-name");
                builder.AddContent(12, metrics.RecordId);
                builder.CloseElement();

                // The cells follow the header order Proc, Ins, Upd, Del, Err. The error cell gets
                // its highlight class only when Errors is above zero; otherwise its class ends in
                // a trailing space.
                var countCells = new[]
                {
                    ("drilldown-detail-count", FormatCount(metrics.Processed)),
                    ("drilldown-detail-count drilldown-count-ins", FormatCount(metrics.Inserted)),
                    ("drilldown-detail-count drilldown-count-upd", FormatCount(metrics.Updated)),
                    ("drilldown-detail-count drilldown-count-del", FormatCount(metrics.Deleted)),
                    ("drilldown-detail-count " + (hasErrors ? "drilldown-count-err" : ""), FormatCount(metrics.Errors)),
                };
                foreach (var (cssClass, count) in countCells)
                {
                    builder.OpenElement(13, "td");
                    builder.AddAttribute(14, "class", cssClass);
                    builder.AddContent(15, count);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            // Closes tbody, table and the outer div, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        };

    }
}
