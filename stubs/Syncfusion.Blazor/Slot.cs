// Stand-in for Syncfusion.Blazor: a helper of the stand-in components (no Syncfusion type). Renders a fragment that a
// child settings component (DialogTemplates, DialogButtons...) registered with its parent, and re-renders alone
// when that child gets new parameters, so the parent is not re-rendered in a loop.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor
{
    internal sealed class TemplateSlot : ComponentBase, IDisposable
    {
        [Parameter] public Func<RenderFragment> Source { get; set; }

        [Parameter] public List<TemplateSlot> Registry { get; set; }

        protected override void OnInitialized()
        {
            Registry?.Add(this);
        }

        public void Refresh()
        {
            InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Source?.Invoke());
        }

        public void Dispose()
        {
            Registry?.Remove(this);
        }

        internal static void Render(RenderTreeBuilder builder, int sequence, List<TemplateSlot> registry, Func<RenderFragment> source)
        {
            builder.OpenComponent<TemplateSlot>(sequence);
            builder.AddComponentParameter(sequence + 1, "Source", source);
            builder.AddComponentParameter(sequence + 2, "Registry", registry);
            builder.CloseComponent();
        }

        internal static void RefreshAll(List<TemplateSlot> registry)
        {
            foreach (var slot in registry.ToList())
            {
                slot.Refresh();
            }
        }
    }
}
