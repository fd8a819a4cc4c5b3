using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using Pelrobex.Data.Model.Instances;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Experimental.Data.Services;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Microsoft.Extensions.Configuration;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// Code-behind class for the ValueFormControl component.
    /// </summary>
    public partial class ValueFormControl : ComponentBase
    {
        /// <summary>
        /// Gets or sets the key ID directly. 
        /// This is used if LookupKey is not provided.
        /// </summary>
        [Parameter] public int KeyId { get; set; }

        /// <summary>
        /// Gets or sets whether this control is for a Min key.
        /// </summary>
        [Parameter] public bool IsMinKey { get; set; }

        /// <summary>
        /// Gets or sets the complete LookupKey DTO.
        /// This can be bound directly from the parent component.
        /// </summary>
        [Parameter] public LookupKeyDto LookupKey
        {
            // The null-forgiving operator hides that this returns null until a key has been
            // assigned.
            get => _lookupKey!;
            set
            {
                // Assigning null keeps the earlier KeyId and definition, so a cleared key leaves
                // the last values in place.
                _lookupKey = value;
                if (_lookupKey != null)
                {
                    // Setting the key overwrites KeyId and the definition, so when both the key
                    // and these parameters are supplied, the final values depend on the order
                    // Blazor assigns them.
                    KeyId = _lookupKey.Id;
                    LookupKeyDefinition = _lookupKey.Definition;
                }
            }
        }

        /// <summary>
        /// Gets or sets the LookupKeyDefinition separately.
        /// Used when LookupKey is not available.
        /// </summary>
        [Parameter]
        public LookupKeyDefinitionDto LookupKeyDefinition
        {
            get;
            set;
        } = default!;

        private LookupKeyDto? _lookupKey;
    }
}
