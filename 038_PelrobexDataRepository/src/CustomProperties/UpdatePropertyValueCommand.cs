/*
 * Changes the stored text of an existing custom property value through a MediatR command and
 * returns the updated DTO. It never creates a value: a missing id or an unknown id throws.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.CustomProperties;

namespace Pelrobex.Data.Repository.CustomProperties;

[Serializable]
public class UpdatePropertyValueCommand : IRequest<CustomPropertyValueDto>, IPersistableRequest
{
    public UpdatePropertyValueCommand(CustomPropertyValueDto customPropertyValueDto)
    {
        CustomPropertyValueDto = customPropertyValueDto;
    }

    public CustomPropertyValueDto CustomPropertyValueDto { get; }
}

public class UpdatePropertyValueHandler : IRequestHandler<UpdatePropertyValueCommand, CustomPropertyValueDto>
{
    private readonly HibernateRepository _repository;

    public UpdatePropertyValueHandler(HibernateRepository repository)
    {
        _repository = repository;
    }

    public async Task<CustomPropertyValueDto> Handle(UpdatePropertyValueCommand request,
        CancellationToken cancellationToken)
    {
        CustomPropertyValue dbCustomPropertyValue = null;

        // An id of 0 skips the lookup, so it ends in the not-found exception below.
        if (request.CustomPropertyValueDto.CustomPropertyValueId != 0)
        {
            dbCustomPropertyValue = await _repository.Query<CustomPropertyValue>()
                .Where(c => c.CustomPropertyValueId == request.CustomPropertyValueDto.CustomPropertyValueId)
                .FirstOrDefaultAsync();
        }

        if (dbCustomPropertyValue == null)
        {
            // Throws a plain Exception instead of returning null, so callers must handle the case
            // of a value that is not found.
            throw new Exception("Custom Property Value is not found.");
        }

        // Only Value is copied from the DTO. The name, configuration and links in the request are
        // ignored.
        dbCustomPropertyValue.Value = request.CustomPropertyValueDto.Value;
        await _repository.Update(dbCustomPropertyValue);

        // Builds the DTO from the updated entity, so the name and configuration come from the
        // stored property.
        return CustomPropertyValueMapper.Build(dbCustomPropertyValue);

    }
}
