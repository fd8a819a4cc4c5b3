/*
 * MediatR request carrying the values to add or update one lookup entry; it is answered with a
 * LookupEntryDto and is also marked as an IPersistableRequest.
 */
using Pelrobex.Data.Model.Lookups;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupTableEntryAddUpdateAggregateCommand: IRequest<LookupEntryDto>, IPersistableRequest
    {
        /// <summary>
        /// LookupId, LookupName and LookupKey have no initialiser and stay null unless set; every
        /// other string starts empty.
        /// </summary>
        public string LookupId { get; set;}
        public string LookupName { get; set; }
        public string LookupKey { get; set; }
        public string LookupResult { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Fld01 to Fld20 hold one value per numbered slot and share their numbering with the slot
        /// definitions on LookupTableEntity.
        /// </summary>
        public string Fld01 { get; set; } = string.Empty;
        public string Fld02 { get; set; } = string.Empty;
        public string Fld03 { get; set; } = string.Empty;
        public string Fld04 { get; set; } = string.Empty;
        public string Fld05 { get; set; } = string.Empty;
        public string Fld06 { get; set; } = string.Empty;
        public string Fld07 { get; set; } = string.Empty;
        public string Fld08 { get; set; } = string.Empty;
        public string Fld09 { get; set; } = string.Empty;
        public string Fld10 { get; set; } = string.Empty;
        public string Fld11 { get; set; } = string.Empty;
        public string Fld12 { get; set; } = string.Empty;
        public string Fld13 { get; set; } = string.Empty;
        public string Fld14 { get; set; } = string.Empty;
        public string Fld15 { get; set; } = string.Empty;
        public string Fld16 { get; set; } = string.Empty;
        public string Fld17 { get; set; } = string.Empty;
        public string Fld18 { get; set; } = string.Empty;
        public string Fld19 { get; set; } = string.Empty;
        public string Fld20 { get; set; } = string.Empty;
    }
}
