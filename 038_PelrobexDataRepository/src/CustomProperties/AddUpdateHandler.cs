/*
 * Creates or updates one custom property from a DTO, but only after checking that the DTO's set
 * exists. Handle first resolves the set, then looks up the property, and chooses the create or
 * update path by whether that lookup found a row. Both paths save through the shared repository
 * and map the stored entity back to a DTO.
 */
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomProperties
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, CustomPropertyDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<CustomPropertyDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            CustomPropertySet customPropertySet = null;
            // A set id of 0 skips the query, so it reaches the check below as null and throws, for
            // example "Invalid CustomPropertySetId: 0".
            if (request.CustomPropertyDto.CustomPropertySetId != 0)
            {
                customPropertySet = _repository.Query<CustomPropertySet>().Where(p =>
                        p.CustomPropertySetId == request.CustomPropertyDto.CustomPropertySetId)
                    .FirstOrDefault();
            }

            if (customPropertySet == null)
            {
                throw new Exception($"Invalid {nameof(request.CustomPropertyDto.CustomPropertySetId)}: {request.CustomPropertyDto.CustomPropertySetId}");
            }
            
            CustomProperty customPropertyDb = null;
            // A property id of 0, or one that matches no row, leaves this null, so the request
            // becomes a create rather than an error.
            if (request.CustomPropertyDto.CustomPropertyId != 0)
            {
                customPropertyDb = _repository.Query<CustomProperty>()
                    .Where(p => p.CustomPropertyId == request.CustomPropertyDto.CustomPropertyId)
                    .FirstOrDefault();
            }

            CustomPropertyDto customPropertyDtoUpdated;
            if (customPropertyDb == null) // Create
            {
                customPropertyDtoUpdated = await CreateCustomProperty(customPropertySet, request.CustomPropertyDto);
            }
            else // Update
            {
                customPropertyDtoUpdated = await UpdateCustomProperty(customPropertyDb, request.CustomPropertyDto);
            }

            return customPropertyDtoUpdated;
        }

        private async Task<CustomPropertyDto> UpdateCustomProperty(CustomProperty customPropertyDb, CustomPropertyDto customPropertyDto)
        {
            // The loaded entity is refreshed through the repository before the DTO's values are
            // mapped onto it. The set validated in Handle is not passed on this path.
            await _repository.RefreshObject(customPropertyDb);
            
            var customProperty = CustomPropertyMapper.BuildToUpdate(customPropertyDb, customPropertyDto);
            await _repository.Update(customProperty);
            return CustomPropertyMapper.Build(customProperty);
        }

        private async Task<CustomPropertyDto> CreateCustomProperty(CustomPropertySet customPropertySet, CustomPropertyDto customPropertyDto)
        {
            // The new entity is built against the set resolved in Handle. The returned DTO is
            // mapped from the inserted entity, not copied from the request.
            var customProperty = CustomPropertyMapper.Build(customPropertySet, customPropertyDto);
            await _repository.Insert(customProperty);
            return CustomPropertyMapper.Build(customProperty);
        }
    }
}
