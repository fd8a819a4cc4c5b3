/*
 * Request for the definitions below ParentDefintion within LookupId; a null parent makes the
 * handler load the starting parent itself.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using MediatR;
    using Pelrobex.Data.Model.Lookups;

    public class GetNextLookupKeyDefinitionsRequest : IRequest<GetNextLookupKeyDefinitionsResult>
    {
        public string LookupId { get; set; }

        public LookupKeyDefinitionDto ParentDefintion { get; set; }
    }
}
