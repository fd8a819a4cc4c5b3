/*
 * Creates or renames a tiered lookup definition. The command's Id chooses the path: zero inserts a
 * new LookupKeyDefinition after checking that no definition with the same LookupId exists. Any
 * other value loads that definition and changes only its name. Both paths return the saved entity
 * mapped through LookupKeyDefinitionMapper and report failure with InvalidOperationException.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Data.Model;
    using Pelrobex.Data.Model.Lookups;

    public class CreateUpdateTieredLookupCommand : IRequest<LookupKeyDefinitionDto>, IPersistableRequest
    {
        /// <summary>
        /// Zero means a new lookup; any other value is the key of an existing LookupKeyDefinition.
        /// </summary>
        public int Id { get; set; }

        public string LookupId { get; set; }

        public string LookupName { get; set; }

        /// <summary>
        /// Read only on insert. When true, the first level is created as Tiered and takes
        /// FirstLevelTieredKeyName as its key name.
        /// </summary>
        public bool FirstLevelIsTiered { get; set; }

        public string FirstLevelTieredKeyName { get; set; }
    }

    public class CreateTieredLookupCommandHandler : IRequestHandler<CreateUpdateTieredLookupCommand, LookupKeyDefinitionDto>
    {
        private readonly HibernateRepository _repository;

        public CreateTieredLookupCommandHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDefinitionDto> Handle(CreateUpdateTieredLookupCommand command, CancellationToken cancellationToken)
        {
            return command.Id != 0 ? await UpdateLookup(command) : await AddLookup(command);
        }

        private async Task<LookupKeyDefinitionDto> UpdateLookup(CreateUpdateTieredLookupCommand command)
        {
            var existingLookup = await _repository.Retrieve<LookupKeyDefinition>(command.Id);

            // Only a missing record fails here. The command's LookupId appears in the message but
            // is neither compared nor written on update.
            if (!ValidateUpdate(existingLookup))
            {
                throw new InvalidOperationException($"A tiered lookup with LookupId '{command.LookupId}' already exists.");
            }

            existingLookup.LookupValue = (VariantObject)command.LookupName;

            await _repository.Update(existingLookup);

            return LookupKeyDefinitionMapper.Build(existingLookup);
        }

        private async Task<LookupKeyDefinitionDto> AddLookup(CreateUpdateTieredLookupCommand command)
        {
            if (!ValidateAdd(command))
            {
                throw new InvalidOperationException($"A tiered lookup with LookupId '{command.LookupId}' already exists.");
            }

            // With FirstLevelIsTiered true and key name "Region", the result has KeyName "Region"
            // and type Tiered. With false, KeyName is empty and the type is Single, whatever key
            // name was sent. No Parent is assigned.
            var lookup = new LookupKeyDefinition
            {
                LookupId = command.LookupId,
                LookupValue = (VariantObject)command.LookupName,
                KeyName = command.FirstLevelIsTiered ? command.FirstLevelTieredKeyName : string.Empty,
                AllowCatchAll = false,
                HasFurtherTier = false,
                ValueBasedLookup = false,
                LookupKeyType = command.FirstLevelIsTiered ? LookupKeyType.Tiered : LookupKeyType.Single,
                LookupKeyValueType = Resources.IntManFieldTypeEnum.eString,
                MatchType = LookupKeyMatchType.Equals
            };

            await _repository.Insert(lookup);

            return LookupKeyDefinitionMapper.Build(lookup);
        }

        /// <summary>
        /// True only when no LookupKeyDefinition at any level carries this LookupId.
        /// </summary>
        private bool ValidateAdd(CreateUpdateTieredLookupCommand command) => !_repository.Query<LookupKeyDefinition>().Where(x => x.LookupId == command.LookupId).Any();

        private bool ValidateUpdate(LookupKeyDefinition existingLookup) => existingLookup != null;
    }
}
