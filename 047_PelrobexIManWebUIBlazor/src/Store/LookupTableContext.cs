using System.Collections.Generic;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store
{
    public class LookupTableContext
    {
        /// <summary>
        /// Only this class can change the current lookup; outside code reads it.
        /// </summary>
        public LookupTableDto? CurrentLookup { get; private set; }

        public string? CurrentLookupId => CurrentLookup?.LookupId;

        /// <summary>The lookup tables the signed-in user may maintain, as the entity service lists them.</summary>
        public IEnumerable<LookupTableDto> FilteredLookupTables { get; set; } = new List<LookupTableDto>();

        public void SetCurrentLookup(LookupTableDto? lookupTable) => CurrentLookup = lookupTable;
    }
}
