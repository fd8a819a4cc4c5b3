/*
 * Renders the list of runs currently executing, read from the injected monitoring manager's
 * RunningRuns each time the component renders. The component subscribes to the manager's
 * RunningChanged event when initialized and re-renders on each raise. It removes that handler in
 * Dispose. A click on a row goes to the parent through OnRunSelected, and a click on the row's
 * instance number goes through OnInstanceSelected. The header count and the list body both come
 * from the same RunningRuns collection, so they agree within a render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

/// <summary>
/// Running-now strip: lists the runs currently executing, each with its integration,
/// instance number and start time. Clicking a row or its instance number opens the
/// corresponding view.
/// </summary>
public partial class RunningNowStrip : ComponentBase, IDisposable
{
    [Inject] private IMonitoringManager MonitoringManager { get; set; } = null!;

    [Parameter] public EventCallback<IntegrationRunViewModel> OnRunSelected { get; set; }
    [Parameter] public EventCallback<IntegrationRunViewModel> OnInstanceSelected { get; set; }

    protected override void OnInitialized()
    {
        // This subscription is paired with the unsubscribe in Dispose, so the manager drops this
        // handler once the component is disposed.
        MonitoringManager.RunningChanged += OnRunningChanged;
    }

    private void OnRunningChanged()
    {
        // InvokeAsync runs StateHasChanged on the component's dispatcher, so re-rendering works
        // even if the event is raised off that context.
        InvokeAsync(StateHasChanged);
    }

    private Task OpenReport(IntegrationRunViewModel run) => OnRunSelected.InvokeAsync(run);

    private Task OpenInstance(IntegrationRunViewModel run) => OnInstanceSelected.InvokeAsync(run);

    public void Dispose()
    {
        MonitoringManager.RunningChanged -= OnRunningChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "monitoring-running-section");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "monitoring-section-header");
        __builder.AddContent(4, "Running Now (");
        // The count is read at render time, so it only updates when a RunningChanged raise
        // triggers a new render.
        __builder.AddContent(5, MonitoringManager.RunningRuns.Count);
        __builder.AddContent(6, ")");
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n    ");
        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "class", "monitoring-running-list");
        // With no running runs, a single static placeholder row replaces the list.
        if (MonitoringManager.RunningRuns.Count == 0)
        {
            __builder.AddMarkupContent(10, "<div class=\"monitoring-running-empty\"><span class=\"monitoring-status-dot monitoring-status-dot--empty\"></span>\r\n                <span>Nothing running right now</span></div>");
        }
        else
        {
            // Rows are emitted in the collection's own order with fixed sequence numbers and no
            // key, so Blazor matches rows between renders by position.
            foreach (var run in MonitoringManager.RunningRuns)
            {
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "monitoring-running-item");
                // The lambda captures this iteration's run, so each row opens its own run rather
                // than the last one in the loop.
                __builder.AddAttribute(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create < Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenReport(run)));
                __builder.AddMarkupContent(14, "<span class=\"monitoring-status-dot monitoring-status-dot--running\"></span>\r\n                    ");
                __builder.OpenElement(15, "strong");
                __builder.AddContent(16, run.IntegrationId);
                __builder.CloseElement();
                __builder.AddMarkupContent(17, "\r\n                    ");
                __builder.OpenElement(18, "span");
                __builder.AddAttribute(19, "class", "monitoring-instance monitoring-instance-link");
                __builder.AddAttribute(20, "title", "View audit report");
                __builder.AddAttribute(21, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create < Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenInstance(run)));
                // Stopping propagation keeps a click on the instance number from also reaching the
                // row's handler, so only OpenInstance runs, not OpenReport.
                Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 22, "onclick", true);
                __builder.AddContent(23, "#");
                __builder.AddContent(24, run.InstanceId);
                __builder.CloseElement();
                __builder.AddMarkupContent(25, "\r\n                    ");
                __builder.OpenElement(26, "span");
                __builder.AddAttribute(27, "class", "monitoring-muted");
                __builder.AddContent(28, "Started ");
                __builder.AddContent(29, run.StartTimeDisplay);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
