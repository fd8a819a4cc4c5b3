/*
 * Names a lookup and the parent definition whose subtree of key definitions is to be removed.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDefinitionDeleteFromParentCommand : IRequest<bool>, IPersistableRequest
    {
        public string LookupId { get; set; }

        public LookupKeyDefinitionDto ParentDefinition { get; set; }
    }
}
