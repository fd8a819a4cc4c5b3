using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Pelrobex.Core.Model.Text;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Form for a hierarchical parent key or record type field mapping, showing the type and
    /// hierarchy record key, with an optionally editable field name.
    /// </summary>
    public partial class HierarchyFieldEditForm : ComponentBase
    {
        [Parameter]
        public FieldMappingRow Row { get; set; }

        /// <summary>
        /// Allows changing the field name.
        /// </summary>
        [Parameter]
        public bool NameEditable { get; set; }

        /// <summary>
        /// Field names already in use in this hierarchy. Used to reject a rename that would
        /// collide with an existing field.
        /// </summary>
        [Parameter]
        public IReadOnlyCollection<string> ExistingFieldNames { get; set; }

        /// <summary>
        /// Optional override for the field name validation. When null the alias rules apply.
        /// </summary>
        [Parameter]
        public Func<FieldMappingRow, string> Validator { get; set; }

        /// <summary>
        /// A supplied Validator replaces the alias rules entirely; ExistingFieldNames is then
        /// ignored by this check.
        /// </summary>
        private string NameError
            => Validator != null
                ? Validator.Invoke(Row)
                : FieldMappingGrid.ValidateFieldName(Row?.FieldName, ExistingFieldNames ?? []);

        /// <summary>
        /// A whole number from 0 to 99, with the key read as zero when no row is bound.
        /// </summary>
        private string KeyError => KeyValue is < 0 or > 99 ? "The key must be a whole number between 0 and 99." : null;

        private string TypeDescription => FieldMappingGrid.FieldTypeOptions.Find(o => o.Key.Equals(Row?.FieldType))?.Value ?? string.Empty;

        /// <summary>
        /// The hierarchy record key carried on the mapping. Zero when there is no row.
        /// </summary>
        private int KeyValue => Row?.LogKey ?? 0;
    }
}
