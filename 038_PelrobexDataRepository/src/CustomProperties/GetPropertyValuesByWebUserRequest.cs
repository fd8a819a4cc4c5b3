/*
 * Returns all custom property values of one web user as DTOs, sorted by the name of each value's
 * property. A user with no values gives an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.CustomProperties;

namespace Pelrobex.Data.Repository.CustomProperties;

[Serializable]
public class GetPropertyValuesByWebUserRequest : IRequest<IEnumerable<CustomPropertyValueDto>>
{
    public GetPropertyValuesByWebUserRequest(string webUserId)
    {
        WebUserId = webUserId;
    }

    public string WebUserId { get; }
}

public class GetPropertyValuesByWebUserHandler : IRequestHandler<GetPropertyValuesByWebUserRequest, IEnumerable<CustomPropertyValueDto>>
{
    private readonly HibernateRepository _repository;
    
    public GetPropertyValuesByWebUserHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    public async Task<IEnumerable<CustomPropertyValueDto>?> Handle(GetPropertyValuesByWebUserRequest request, CancellationToken cancellationToken)
    {
        // Filters on the web user's id through the WebUser reference and loads the rows into a
        // list.
        var customPropertyValues = await _repository.Query<CustomPropertyValue>()
            .Where(cv => cv.WebUser.WebUserId == request.WebUserId)
            .ToListAsync();
        
        // Each mapped value reads its CustomProperty for the name and configuration. Mapping is
        // deferred until enumeration.
        var customPropertyValuesDto = customPropertyValues.Select(CustomPropertyValueMapper.Build);
        // Sorts by CustomPropertyName, which the mapper takes from the linked property, not from
        // the value row.
        return customPropertyValuesDto.OrderBy(cv => cv.CustomPropertyName);
    }
}
