using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Pelrobex.Core.Model.Text;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Field-alias form shown from the flatten nodes. Unlike the hierarchical alias form the
    /// type and key controls are omitted.
    /// </summary>
    public partial class FlattenFieldEditForm : ComponentBase
    {
        [Parameter]
        public FieldMappingRow Row { get; set; }

        /// <summary>
        /// Field names already in use in this hierarchy. Used to reject a renamed field that
        /// would collide with an existing one.
        /// </summary>
        [Parameter]
        public IReadOnlyCollection<string> ExistingFieldNames { get; set; }

        /// <summary>
        /// Recomputed on every read, so the error follows each edit of the name without extra
        /// state.
        /// </summary>
        private string NameError
            => FieldMappingGrid.ValidateFieldName(Row?.FieldName, ExistingFieldNames ?? []);

        /// <summary>
        /// Empty text when no row or type is bound.
        /// </summary>
        private string TypeDescription => FieldMappingGrid.FieldTypeOptions.Find(o => o.Key.Equals(Row?.FieldType))?.Value ?? string.Empty;
    }
}
