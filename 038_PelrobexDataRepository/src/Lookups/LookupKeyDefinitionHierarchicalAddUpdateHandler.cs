/*
 * Saves a chain of lookup key definitions linked through Parent, from the root ancestor down to
 * the definition in the command, and returns the saved form of that definition. Handle passes the
 * lookup id and definition to ProcessRecursive. ProcessRecursive first recurses up the Parent
 * chain, so every ancestor is inserted or updated before its child. Each level then inserts itself
 * when its Id is zero or below, or loads and updates the stored row otherwise. Before saving, it
 * relinks itself to the DTO returned for its parent. LookupKeyDefinitionMapper converts between
 * DTOs and entities on both paths.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Lookups
{
    public class  LookupKeyDefinitionHierarchicalAddUpdateHandler : IRequestHandler<LookupKeyDefinitionHierarchicalAddUpdateCommand, LookupKeyDefinitionDto>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDefinitionHierarchicalAddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDefinitionDto> Handle(LookupKeyDefinitionHierarchicalAddUpdateCommand request, CancellationToken cancellationToken)
        {
            return await ProcessRecursive(request.LookupId, request.LookupKeyDefinitionDto);
        }

        private async Task<LookupKeyDefinitionDto> ProcessRecursive(string lookupId, LookupKeyDefinitionDto currentLookupKeyDefinition)
        {
            LookupKeyDefinitionDto parent = null;

            if (currentLookupKeyDefinition.Parent != null)
            {
                // Every definition that has a child in this chain is flagged before it is saved,
                // so ancestors are stored with HasFurtherTier true while the leaf keeps the value
                // it came with.
                currentLookupKeyDefinition.Parent.HasFurtherTier = true;

                // The recursion reaches the root before anything is written. For root <- A <- B,
                // root is saved first, then A with root's saved DTO as Parent, then B with A's.
                parent = await ProcessRecursive(lookupId, currentLookupKeyDefinition.Parent);
            }

            // An Id of zero or below marks a definition that has not been stored yet.
            if (currentLookupKeyDefinition.Id <= 0)
            {
                if (parent != null)
                {
                    // New definitions are relinked to the parent returned by the recursive save.
                    currentLookupKeyDefinition.Parent = parent;
                }

                // Only new definitions take the command's LookupId. Existing ones are instead
                // checked below against the LookupId of their stored row.
                currentLookupKeyDefinition.LookupId = lookupId;

                return await CreateLookup(currentLookupKeyDefinition);
            }
            else
            {
                if (parent != null)
                {
                    // Existing definitions are also linked to the saved parent.
                    currentLookupKeyDefinition.Parent = parent;
                }

                var lookupKeyDefinitionDb = await _repository.Retrieve<LookupKeyDefinition>(currentLookupKeyDefinition.Id);

                // Compares the stored row's LookupId, not the incoming DTO's, with the command's,
                // so an update cannot reach a definition that belongs to another lookup.
                Utils.ExceptionExtensions.Check<Exception>((lookupKeyDefinitionDb.LookupId == lookupId), "Lookup Key Definitions Ids Not Same for update");

                return await UpdateLookupEntity(lookupKeyDefinitionDb, currentLookupKeyDefinition);
            }
        }

        /// <summary>
        /// Copies the DTO onto the loaded entity, updates it, and maps the entity back, so the
        /// caller gets the state held after Update.
        /// </summary>
        private async Task<LookupKeyDefinitionDto> UpdateLookupEntity(LookupKeyDefinition lookupKeyDefinitionDb, LookupKeyDefinitionDto lookupKeyDefinitionDto)
        {
            var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto, lookupKeyDefinitionDb);

            await _repository.Update(lookupKeyDefinition);

            return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
        }

        /// <summary>
        /// The returned DTO is built from the entity after Insert, so a child linked to it sees
        /// whatever Insert left on the entity, such as its Id.
        /// </summary>
        private async Task<LookupKeyDefinitionDto> CreateLookup(LookupKeyDefinitionDto lookupKeyDefinitionDto)
        {
            var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto);

            await _repository.Insert(lookupKeyDefinition);

            return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
        }
    }
}
