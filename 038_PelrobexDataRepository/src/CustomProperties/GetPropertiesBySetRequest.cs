/*
 * Returns the custom properties of one set as DTOs sorted by name. An unknown set id gives an
 * empty sequence.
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
public class GetPropertyBySetRequest : IRequest<IEnumerable<CustomPropertyDto>>
{
    public GetPropertyBySetRequest(int customPropertySetId)
    {
        CustomPropertySetId = customPropertySetId;
    }

    public int CustomPropertySetId { get; }
}

public class GetPropertiesBySetHandler : IRequestHandler<GetPropertyBySetRequest, IEnumerable<CustomPropertyDto>>
{
    private readonly HibernateRepository _repository;
    
    public GetPropertiesBySetHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    public async Task<IEnumerable<CustomPropertyDto>?> Handle(GetPropertyBySetRequest request, CancellationToken cancellationToken)
    {
        // Filters on the set's id through the reference, and ToListAsync loads the matching rows
        // before any mapping happens.
        var customProperties = await _repository.Query<CustomProperty>()
            .Where(c => c.CustomPropertySet.CustomPropertySetId == request.CustomPropertySetId)
            .ToListAsync();

        // Mapping and sorting happen in memory, and they are deferred until the caller enumerates
        // the result.
        var customPropertyDtos = customProperties.Select(CustomPropertyMapper.Build);
        // Sorts on the DTO name with the default string comparer. Equal names keep their loaded
        // order, because OrderBy is stable.
        return customPropertyDtos.OrderBy(c => c.Name);
    }
}
