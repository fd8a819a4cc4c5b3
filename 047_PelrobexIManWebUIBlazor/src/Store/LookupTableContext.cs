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
    }
}
