/*
 * Returns every custom property as a DTO through a MediatR request that takes no parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using Pelrobex.Data.Model.CustomProperties;

namespace Pelrobex.Data.Repository.CustomProperties;

[Serializable]
public class GetAllRequest : IRequest<IEnumerable<CustomPropertyDto>>
{
    public GetAllRequest()
    {

    }
}

internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<CustomPropertyDto>>
{
    private readonly HibernateRepository _repository;
    
    public GetAllHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    public async Task<IEnumerable<CustomPropertyDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
    {
        // Fetches all CustomProperty entities through the repository.
        var customProperties = await _repository.RetrieveAll<CustomProperty>();

        // Select is deferred, so the mapping runs only when the caller enumerates the result. Each
        // item needs its CustomPropertySet loaded, because the mapper reads the set's id.
        return customProperties
            .Select(grp =>
            {
                return CustomPropertyMapper.Build(grp);
            });
    }
}
