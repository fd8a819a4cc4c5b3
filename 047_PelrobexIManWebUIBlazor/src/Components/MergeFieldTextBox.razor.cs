/*
 * Lets a user edit text containing merge-field tokens, with suggestions built from record fields
 * and static items, and pushes edits back through a two-way bound Value. Static builders turn the
 * Records and StaticItems parameters into suggestion entries and ordinal lookup sets. The change
 * and input handlers store the new text, recompute diagnostics and then notify the parent. A
 * non-empty diagnostic list switches the input to its invalid CSS class.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Utils;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class MergeFieldTextBox
    {
        /// <summary>
        /// Placed between the record id and the field name in suggestion labels, for example "Order
        /// ▸ Total".
        /// </summary>
        private const string DISPLAY_SEPARATOR = " ▸ ";
        private const string DEFAULT_CSS_CLASS = "mft-field";
        /// <summary>
        /// Group id used for a static item whose GroupId is null or empty.
        /// </summary>
        private const string STATIC_GROUP_FALLBACK = "Token";
        private const string INVALID_INPUT_CSS_CLASS = "mft-input-invalid";

        /// <summary>
        /// Fixed for the lifetime of the instance, so the fallback id stays stable across renders.
        /// </summary>
        private readonly string _generatedId = System.Guid.NewGuid().ToString();
        /// <summary>
        /// The builders return empty collections for null input, so these start empty rather than
        /// null.
        /// </summary>
        private List<MergeFieldMentionItem> _mentionItems = BuildMentionItems(null);
        private List<MergeFieldRecord> _lastRecords;
        private List<MergeFieldStaticItem> _lastStaticItems;
        private List<ExpandoDiagnostic> _diagnostics = new();
        private HashSet<string> _knownFieldReferences = BuildFieldReferences(null);
        private HashSet<string> _staticInserts = BuildStaticInserts(null);

        [Parameter] public string Label { get; set; }
        [Parameter] public string Help { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string Value { get; set; }
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public List<MergeFieldRecord> Records { get; set; }
        [Parameter] public List<MergeFieldStaticItem> StaticItems { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool Multiline { get; set; }
        [Parameter] public bool SuppressValidation { get; set; }
        [Parameter] public bool CommitOnInput { get; set; }

        /// <summary>
        /// Without an Id, a component gets "mft_" plus its GUID. MentionTarget adds "#" in front
        /// and "_input" at the end to form an id selector.
        /// </summary>
        private string EffectiveId => string.IsNullOrEmpty(Id) ? "mft_" + _generatedId : Id;
        private string MentionTarget => "#" + EffectiveId + "_input";
        /// <summary>
        /// Trim drops the trailing space when CssClass is null or empty, leaving just "mft-field".
        /// </summary>
        private string RootCssClass => $"{DEFAULT_CSS_CLASS} {CssClass}".Trim();
        internal int SuggestionCount => _mentionItems.Count;
        /// <summary>
        /// Null means the text box gets no extra class while there are no diagnostics.
        /// </summary>
        private string TextBoxCssClass => _diagnostics.Count > 0 ? INVALID_INPUT_CSS_CLASS : null;

        /// <summary>
        /// Collects "RecordId.FieldName" keys, without the brackets used in InsertText. The ordinal
        /// comparer makes them case-sensitive, and repeated pairs collapse to one entry. Null
        /// records and records with no Fields are skipped.
        /// </summary>
        internal static HashSet<string> BuildFieldReferences(List<MergeFieldRecord> records)
        {
            HashSet<string> references = new HashSet<string>(System.StringComparer.Ordinal);
            if (records == null)
            {
                return references;
            }

            foreach (MergeFieldRecord record in records)
            {
                if (record?.Fields == null)
                {
                    continue;
                }

                foreach (MergeField field in record.Fields)
                {
                    references.Add(record.RecordId + "." + field.Name);
                }
            }

            return references;
        }

        /// <summary>
        /// Keeps only non-empty InsertText values, compared ordinally, so duplicates collapse.
        /// </summary>
        internal static HashSet<string> BuildStaticInserts(List<MergeFieldStaticItem> staticItems)
        {
            HashSet<string> inserts = new HashSet<string>(System.StringComparer.Ordinal);
            if (staticItems == null)
            {
                return inserts;
            }

            foreach (MergeFieldStaticItem item in staticItems)
            {
                if (item != null && !string.IsNullOrEmpty(item.InsertText))
                {
                    inserts.Add(item.InsertText);
                }
            }

            return inserts;
        }

        /// <summary>
        /// Record fields come first, in record and field order, followed by static items. For
        /// example, a field Total on record Order yields insert text "[Order.Total]" and display
        /// text "Order ▸ Total".
        /// </summary>
        internal static List<MergeFieldMentionItem> BuildMentionItems(
           List<MergeFieldRecord> records,
           List<MergeFieldStaticItem> staticItems =null
            )
        {
            List<MergeFieldMentionItem> items = new();
            if (records != null)
            {
                foreach (MergeFieldRecord record in records)
                {
                    if (record?.Fields == null)
                    {
                        continue;
                    }

                    foreach (MergeField field in record.Fields)
                    {
                        items.Add(new MergeFieldMentionItem
                        {
                            RecordId = record.RecordId,
                            FieldName = field.Name,
                            DataType = field.DataType,
                            InsertText = $"[{record.RecordId}.{field.Name}]",
                            DisplayText = record.RecordId + DISPLAY_SEPARATOR + field.Name
                        });
                    }
                }
            }
            // Static items with empty InsertText are dropped. FieldName takes DisplayText as
            // given, even when it is empty, while DisplayText falls back to InsertText.
            if (staticItems != null)
            {
                foreach (MergeFieldStaticItem item in staticItems)
                {
                    if (item != null && !string.IsNullOrEmpty(item.InsertText))
                    {
                        items.Add(new MergeFieldMentionItem
                        {
                            RecordId = string.IsNullOrEmpty(item.GroupId) ? STATIC_GROUP_FALLBACK : item.GroupId,
                            FieldName = item.DisplayText,
                            DataType = item.DataType,
                            InsertText = item.InsertText,
                            DisplayText = string.IsNullOrEmpty(item.DisplayText) ? item.InsertText : item.DisplayText
                        });
                    }
                }
            }
            return items;
        }

        private async Task OnValueChange(ChangedEventArgs args)
        {
            // Returning early on an unchanged value avoids a redundant ValueChanged notification.
            if (args.Value == Value)
            {
                return;
            }

            // Value and diagnostics are updated before the parent is notified, so the component's
            // own state already matches the new text when the callback runs.
            Value = args.Value;
            _diagnostics = ComputeDiagnostics(Value);
            await ValueChanged.InvokeAsync(args.Value);
        }

        private async Task OnInput(InputEventArgs args)
        {
            // Without CommitOnInput, only the change event commits the text.
            if (!CommitOnInput)
            {
                return;
            }

            // Unlike the change handler, this has no equality check, so every input event raises
            // ValueChanged.
            Value = args.Value;
            _diagnostics = ComputeDiagnostics(Value);
            await ValueChanged.InvokeAsync(args.Value);
        }

    }
}
