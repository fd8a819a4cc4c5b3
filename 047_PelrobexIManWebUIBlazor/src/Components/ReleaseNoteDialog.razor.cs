/*
 * Shows release notes the user has not yet acknowledged. After the first render it switches to a
 * loading state and fetches the notes from the service. The dialog becomes visible only when at
 * least one note comes back. RenderReleaseNotes builds each note's markup by hand: a version
 * heading, a date, then up to three categories (breaking changes, enhancements, fixes), each
 * written only when its list has items. Dismissing acknowledges through the service and then hides
 * the dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Services;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class ReleaseNoteDialog : ComponentBase
    {
        [Inject] protected ReleaseNoteService ReleaseNoteService { get; set; } = default!;

        /// <summary>
        /// Stays false unless the fetch returns notes. DismissAsync sets it back to false.
        /// </summary>
        protected bool IsVisible { get; set; }
        protected bool IsLoading { get; set; }
        protected List<ReleaseNote>? ReleaseNotes { get; set; }

        #region Start Render Methods

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Fetching happens once per component instance. Later renders do nothing here.
            if (!firstRender)
                return;

            IsLoading = true;
            // Changes made in OnAfterRenderAsync do not trigger a render by themselves. This call
            // shows the loading text while the fetch is awaited, and the one at the end shows the
            // result.
            StateHasChanged();

            ReleaseNotes = await ReleaseNoteService.GetUnacknowledgedReleasesAsync();
            IsLoading = false;

            // An empty list leaves the dialog hidden while ReleaseNotes is still set.
            if (ReleaseNotes.Count > 0)
                IsVisible = true;

            StateHasChanged();
        }

        private void RenderReleaseNotes(RenderTreeBuilder builder)
        {
            // While loading, only the spinner text is written, even if a previous list exists.
            if (IsLoading)
            {
                builder.AddMarkupContent(17, "<div class=\"rn-loading\"><i class=\"fa fa-circle-o-notch fa-spin\"></i>&ensp;Loading release notes…\r\n                </div>");
                return;
            }

            // Before the first fetch completes and before loading begins, there is nothing to
            // render.
            if (ReleaseNotes == null)
                return;

            foreach (var note in ReleaseNotes)
            {
                // The sequence numbers are constants tied to each call site, and each of the three
                // category blocks has its own range. The render diff matches frames by these
                // numbers, so they must not be computed or shared between call sites.
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "rn-section");

                builder.OpenElement(20, "h4");
                builder.AddAttribute(21, "class", "rn-version-heading");
                // Major and minor are written as separate content with a space between them. For
                // example, values 3 and 2 render as "3 2".
                builder.AddContent(22, note.MajorVersion);
                builder.AddContent(23, " ");
                builder.AddContent(24, note.MinorVersion);
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n                        ");

                builder.OpenElement(26, "p");
                builder.AddAttribute(27, "class", "rn-version-date");
                builder.AddContent(28, note.Date);
                builder.CloseElement();

                // A null or empty list skips the whole category, so no heading is shown without
                // items.
                if (note.BreakingChanges != null && note.BreakingChanges.Count > 0)
                {
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "rn-category");
                    builder.AddMarkupContent(31, "<h5 class=\"rn-category-title breaking\">Breaking Changes</h5>");
                    // Each item renders as a chevron, then the issue number, a dash separator and
                    // the description.
                    foreach (var item in note.BreakingChanges)
                    {
                        builder.OpenElement(32, "div");
                        builder.AddAttribute(33, "class", "rn-item breaking-item");
                        builder.AddMarkupContent(34, "<span class=\"rn-chevron\">&#xBB;</span>\r\n                                        ");
                        builder.OpenElement(35, "span");
                        builder.AddAttribute(36, "class", "rn-item-body");
                        builder.OpenElement(37, "span");
                        builder.AddAttribute(38, "class", "rn-issue");
                        builder.AddContent(39, item.IssueNo);
                        builder.CloseElement();
                        builder.AddMarkupContent(40, "\r\n                                            ");
                        builder.AddMarkupContent(41, "<span class=\"rn-separator\">&ndash;</span>\r\n                                            ");
                        builder.OpenElement(42, "span");
                        builder.AddAttribute(43, "class", "rn-desc");
                        // FormatDescription's result is wrapped in MarkupString, so it is inserted
                        // as raw HTML rather than escaped text.
                        builder.AddContent(44, new MarkupString(FormatDescription(item.Description)));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                // Same item layout as breaking changes, but with the plain rn-item class and an
                // untagged heading.
                if (note.Enhancements != null && note.Enhancements.Count > 0)
                {
                    builder.OpenElement(45, "div");
                    builder.AddAttribute(46, "class", "rn-category");
                    builder.AddMarkupContent(47, "<h5 class=\"rn-category-title\">Enhancements</h5>");
                    foreach (var item in note.Enhancements)
                    {
                        builder.OpenElement(48, "div");
                        builder.AddAttribute(49, "class", "rn-item");
                        builder.AddMarkupContent(50, "<span class=\"rn-chevron\">&#xBB;</span>\r\n                                        ");
                        builder.OpenElement(51, "span");
                        builder.AddAttribute(52, "class", "rn-item-body");
                        builder.OpenElement(53, "span");
                        builder.AddAttribute(54, "class", "rn-issue");
                        builder.AddContent(55, item.IssueNo);
                        builder.CloseElement();
                        builder.AddMarkupContent(56, "\r\n                                            ");
                        builder.AddMarkupContent(57, "<span class=\"rn-separator\">&ndash;</span>\r\n                                            ");
                        builder.OpenElement(58, "span");
                        builder.AddAttribute(59, "class", "rn-desc");
                        builder.AddContent(60, new MarkupString(FormatDescription(item.Description)));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                // Same layout as enhancements, under a Fixes heading.
                if (note.Fixes != null && note.Fixes.Count > 0)
                {
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "class", "rn-category");
                    builder.AddMarkupContent(63, "<h5 class=\"rn-category-title\">Fixes</h5>");
                    foreach (var item in note.Fixes)
                    {
                        builder.OpenElement(64, "div");
                        builder.AddAttribute(65, "class", "rn-item");
                        builder.AddMarkupContent(66, "<span class=\"rn-chevron\">&#xBB;</span>\r\n                                        ");
                        builder.OpenElement(67, "span");
                        builder.AddAttribute(68, "class", "rn-item-body");
                        builder.OpenElement(69, "span");
                        builder.AddAttribute(70, "class", "rn-issue");
                        builder.AddContent(71, item.IssueNo);
                        builder.CloseElement();
                        builder.AddMarkupContent(72, "\r\n                                            ");
                        builder.AddMarkupContent(73, "<span class=\"rn-separator\">&ndash;</span>\r\n                                            ");
                        builder.OpenElement(74, "span");
                        builder.AddAttribute(75, "class", "rn-desc");
                        builder.AddContent(76, new MarkupString(FormatDescription(item.Description)));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                // Closes the rn-section div opened for this note.
                builder.CloseElement();
            }
        }

        #endregion
        private async Task DismissAsync()
        {
            // The dialog is hidden only after the acknowledgement completes. If AcknowledgeAsync
            // throws, IsVisible stays true.
            await ReleaseNoteService.AcknowledgeAsync();
            IsVisible = false;
        }
    }
}
