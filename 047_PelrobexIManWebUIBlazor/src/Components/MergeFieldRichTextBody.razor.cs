/*
 * Code-behind for a rich text editor whose body holds merge-field chips, while its bound Value
 * holds the token form of that text. RememberEditorHtmlAsync stores the editor HTML and converts
 * chips to tokens. It raises ValueChanged only when the token text differs from the last value it
 * emitted, tracked in _lastAppliedValue. OnActionBeginAsync blocks ClearFormat over a selection
 * that contains a chip and sets _formatWarning, which a real content change clears again.
 * InitializeEditorEnhancementsAsync loads a JavaScript module and asks it to set up idle saving
 * and to expand the toolbar for this editor's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.RichTextEditor;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class MergeFieldRichTextBody : ComponentBase
    {
        private const string DEFAULT_HEIGHT = "350px";
        private const double SAVE_INTERVAL_MILLISECONDS = 2000;
        /// <summary>
        /// Appended to the effective id: Id "body" gives the mention target "body_rte-editable".
        /// </summary>
        private const string EDITABLE_REGION_SUFFIX = "_rte-editable";
        private const string FONT_COMMAND = "Font";
        private const string FONT_NAME_SUB_COMMAND = "FontName";
        private const string CLEAR_FORMAT_REQUEST = "ClearFormat";
        private const string TOOLBAR_MODULE_PATH = "./js/rich-text-toolbar.js";

        private static readonly List<ToolbarItemModel> _toolbarItems;

        private readonly List<DropDownItemModel> _fontFamilyItems;
        private readonly ShortcutKeys _shortcutKeys;
        private readonly string _generatedId;
        private SfRichTextEditor _editor;
        private List<MergeFieldMentionItem> _mentionItems;
        private List<MergeFieldRecord> _lastRecords;
        private string _editorHtml;
        private string _lastAppliedValue;
        private string _formatWarning;
        private int _contentVersion;

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public List<MergeFieldRecord> Records { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public string Height { get; set; }

        /// <summary>
        /// A null or whitespace Id falls back to _generatedId, so the JS calls and the mention
        /// target always get a usable id.
        /// </summary>
        private string EffectiveId => string.IsNullOrWhiteSpace(Id) ? _generatedId : Id;

        private string MentionTarget => $"{EffectiveId}{EDITABLE_REGION_SUFFIX}";

        /// <summary>
        /// Changes whenever the content version or Disabled changes; version 3 while disabled gives
        /// "3|True".
        /// </summary>
        private string EditorSignature => $"{_contentVersion}|{Disabled}";

        internal int SuggestionCount => _mentionItems?.Count ?? 0;

        internal string EditorHtml => _editorHtml;

        internal string FormatWarning => _formatWarning;

        private async Task OnActionBeginAsync(ActionBeginEventArgs args)
        {
            // Only ClearFormat requests are inspected; every other action passes through
            // untouched.
            if (args.RequestType != CLEAR_FORMAT_REQUEST)
            {
                return;
            }

            string selectedHtml = await _editor.GetSelectedHtmlAsync();
            // The action is cancelled only when the selected HTML contains a chip; otherwise the
            // warning is reset to null.
            args.Cancel = MergeFieldHtmlConverter.ContainsChip(selectedHtml);
            _formatWarning = args.Cancel ? BlazorUIRsrc.RICH_TEXT_CLEAR_FORMAT_MERGE_FIELDS : null;
        }

        private async Task RememberEditorHtmlAsync(string editorHtml)
        {
            // Null HTML is ignored, so the stored HTML and the bound value stay as they were.
            if (editorHtml == null)
            {
                return;
            }

            _editorHtml = editorHtml;

            string tokenText = MergeFieldHtmlConverter.ChipsToTokens(_editorHtml);

            // Ordinal comparison with the last emitted token text; an equal result raises no
            // event, although _editorHtml has already been updated.
            if (string.Equals(tokenText, _lastAppliedValue, StringComparison.Ordinal))
            {
                return;
            }

            // Stored before awaiting the callback, so a repeat call with the same text during the
            // await returns early.
            _lastAppliedValue = tokenText;
            _formatWarning = null;
            Value = tokenText;
            await ValueChanged.InvokeAsync(tokenText);
        }

        private async Task InitializeEditorEnhancementsAsync()
        {
            try
            {
                // The module is imported on every call and disposed in the finally block, even
                // when one of its calls throws.
                IJSObjectReference module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", TOOLBAR_MODULE_PATH);

                try
                {
                    await module.InvokeVoidAsync("restartIdleSaveOnInput", EffectiveId);
                    await module.InvokeVoidAsync("expandToolbar", EffectiveId);
                }
                finally
                {
                    if (module != null)
                    {
                        await module.DisposeAsync();
                    }
                }
            }
            catch (JSException ex)
            {
                // JavaScript failures are written to the console and swallowed, and the component
                // carries on without the enhancements.
                Console.WriteLine("Failed to set up the rich text editor: " + ex.Message);
            }
        }
    }
}
