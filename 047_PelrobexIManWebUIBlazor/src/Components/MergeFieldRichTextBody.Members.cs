using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.RichTextEditor;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>
    /// The rest of MergeFieldRichTextBody (was missing): its toolbar and fonts, and the stored token text shown as
    /// chips: a new value or new records give the editor new content, and its toolbar helpers start after the
    /// first render.
    /// </summary>
    public partial class MergeFieldRichTextBody
    {
        static MergeFieldRichTextBody()
        {
            _toolbarItems = new List<ToolbarItemModel>();
            foreach (var command in new[]
                     {
                         ToolbarCommand.Bold, ToolbarCommand.Italic, ToolbarCommand.Underline, ToolbarCommand.StrikeThrough,
                         ToolbarCommand.Separator, ToolbarCommand.FontName, ToolbarCommand.FontSize, ToolbarCommand.FontColor,
                         ToolbarCommand.BackgroundColor, ToolbarCommand.Separator, ToolbarCommand.Formats, ToolbarCommand.Alignments,
                         ToolbarCommand.OrderedList, ToolbarCommand.UnorderedList, ToolbarCommand.Outdent, ToolbarCommand.Indent,
                         ToolbarCommand.Separator, ToolbarCommand.CreateLink, ToolbarCommand.Image, ToolbarCommand.CreateTable,
                         ToolbarCommand.ClearFormat, ToolbarCommand.Separator, ToolbarCommand.Undo, ToolbarCommand.Redo
                     })
            {
                _toolbarItems.Add(new ToolbarItemModel { Command = command });
            }
        }

        public MergeFieldRichTextBody()
        {
            _generatedId = "rte_" + Guid.NewGuid().ToString("N");
            _fontFamilyItems = new List<DropDownItemModel>();
            // Arial is the body's default font (the e-mail engine wraps the body in it).
            foreach (var font in new[] { "Arial, Helvetica, sans-serif", "Georgia, serif", "Tahoma, Geneva, sans-serif",
                         "Times New Roman, Times, serif", "Verdana, Geneva, sans-serif", "Courier New, Courier, monospace" })
            {
                _fontFamilyItems.Add(new DropDownItemModel
                {
                    Text = font.Split(',')[0], Value = font, Command = FONT_COMMAND, SubCommand = FONT_NAME_SUB_COMMAND
                });
            }
        }

        protected override void OnParametersSet()
        {
            bool recordsChanged = !ReferenceEquals(Records, _lastRecords);
            if (recordsChanged)
            {
                _lastRecords = Records;
                _mentionItems = MergeFieldTextBox.BuildMentionItems(Records);
            }

            // The value this editor last sent coming back changes nothing; another value (or other records, which
            // change how its chips resolve) is shown afresh.
            if (recordsChanged || !string.Equals(Value ?? string.Empty, _lastAppliedValue ?? string.Empty, StringComparison.Ordinal))
            {
                _lastAppliedValue = Value;
                _editorHtml = MergeFieldHtmlConverter.TokensToChips(Value, Records);
                _contentVersion++;
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await InitializeEditorEnhancementsAsync();
            }
        }
    }
}
