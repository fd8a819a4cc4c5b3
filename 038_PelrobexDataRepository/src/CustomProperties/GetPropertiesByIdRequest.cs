/*
 * Looks up one custom property by id through a MediatR request. It returns the property as a DTO,
 * or null when none exists.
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
public class GetPropertyByIdRequest : IRequest<CustomPropertyDto>
{
    public GetPropertyByIdRequest(int customPropertyId)
    {
        CustomPropertyId = customPropertyId;
    }

    public int CustomPropertyId { get; }
}

public class GetPropertiesByIdHandler : IRequestHandler<GetPropertyByIdRequest, CustomPropertyDto>
{
    private readonly HibernateRepository _repository;
    
    public GetPropertiesByIdHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    public async Task<CustomPropertyDto> Handle(GetPropertyByIdRequest request, CancellationToken cancellationToken)
    {
        // Uses NHibernate's async LINQ to fetch the first row whose id matches. Unlike
        // DeleteHandler, an id of 0 is not treated specially and still runs the query.
        var customProperty = await _repository.Query<CustomProperty>()
            .Where(c => c.CustomPropertyId == request.CustomPropertyId)
            .FirstOrDefaultAsync();

        // When no row matches, customProperty is null and null is returned.
        return customProperty == null ? null : CustomPropertyMapper.Build(customProperty);
    }
}
