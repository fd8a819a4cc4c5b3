/*
 * Gathers the inputs of the grid's toolbar into a read-only struct and turns them into a signature
 * string, so two signatures can be compared to tell whether the toolbar changed. The builder also
 * declares fixed ids and item fields for the batch edit, save, cancel and find buttons.
 */
using System.Collections.Generic;
using System.Text;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// The inputs the source field mapping grid's toolbar depends on, gathered as a plain
    /// value.
    /// </summary>
    public readonly struct FieldMappingToolbarState
    {
        private readonly bool _allowBatchEdit;
        private readonly bool _batchEditing;
        private readonly bool _selectable;
        private readonly bool _renamable;
        private readonly bool _allowAdd;
        private readonly bool _allowDelete;
        private readonly IReadOnlyList<ItemModel> _extraToolbarItems;
        private readonly bool _canBeginBatchEdit;

        /// <summary>False for a non-editable grid, which shows no toolbar at all.</summary>
        public bool Enabled { get; }

        public bool AllowBatchEdit => _allowBatchEdit;

        public bool BatchEditing => _batchEditing;

        public bool Selectable => _selectable;

        public bool Renamable => _renamable;

        public bool AllowAdd => _allowAdd;

        public bool AllowDelete => _allowDelete;

        public IReadOnlyList<ItemModel> ExtraToolbarItems => _extraToolbarItems;

        public bool CanBeginBatchEdit => _canBeginBatchEdit;
    }

    /// <summary>
    /// Builds the source field mapping grid's toolbar and its two-group layout.
    /// </summary>
    public sealed class FieldMappingToolbarBuilder
    {
        public const string BATCH_EDIT_ID = "FieldMapBatchEdit";

        public const string BATCH_SAVE_ID = "FieldMapBatchSave";

        public const string BATCH_CANCEL_ID = "FieldMapBatchCancel";

        public const string FIND_ID = "FieldMapFind";

        /// <summary>
        /// A changed-or-not string over every input the rendered toolbar depends on.
        /// </summary>
        public string Signature(FieldMappingToolbarState state)
        {
            // A disabled state always yields "none", whatever its other flags hold, so any two
            // disabled states compare equal.
            if (!state.Enabled)
            {
                return "none";
            }

            var sb = new StringBuilder();

            // The mode is one of three words, and with AllowBatchEdit false it is "dialog"
            // whatever BatchEditing holds; for example, batch edit allowed, editing, able to
            // begin, selectable and renamable only gives "edit1|1100".
            sb.Append(state.AllowBatchEdit
                ? (state.BatchEditing ? "edit" : "readonly")
                : "dialog");
            sb.Append(state.CanBeginBatchEdit ? '1' : '0');
            sb.Append('|').Append(state.Selectable ? '1' : '0')
              .Append(state.Renamable ? '1' : '0')
              .Append(state.AllowAdd ? '1' : '0')
              .Append(state.AllowDelete ? '1' : '0');

            // A null list adds nothing, so it signs the same as an empty list.
            if (state.ExtraToolbarItems != null)
            {
                foreach (var item in state.ExtraToolbarItems)
                {
                    // Each extra item adds its id joined with its enabled flag, then its text and
                    // tooltip, each part after a '|', so a change in any of them changes the
                    // signature.
                    sb.Append('|').Append(item.Id).Append(item.Disabled ? '0' : '1');
                    sb.Append('|').Append(item.Text).Append('|').Append(item.TooltipText);
                }
            }

            return sb.ToString();
        }

        private readonly ItemModel _batchEditItem;
        private readonly ItemModel _batchSaveItem;
        private readonly ItemModel _batchCancelItem;

        private readonly ItemModel _findItem;
    }
}
