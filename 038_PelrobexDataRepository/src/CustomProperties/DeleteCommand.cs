/*
 * Deletes a custom property by id through a MediatR command. It returns whether a matching
 * property was found and deleted.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.CustomProperties;

[Serializable]
public class DeleteCommand : IRequest<bool>, IPersistableRequest
{
    public DeleteCommand(int customPropertyId)
    {
        CustomPropertyId = customPropertyId;
    }
    public int CustomPropertyId { get; }

}

public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
{
    private readonly HibernateRepository _repository;

    public DeleteHandler(HibernateRepository repository)
    {
        _repository = repository;
    }
    
    public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
    {
        CustomProperty customProperty = null;

        // An id of 0 is treated as no property and returns false without querying.
        if (request.CustomPropertyId != 0)
        {
            // Runs the query synchronously with FirstOrDefault, so a missing row gives null.
            customProperty = _repository.Query<CustomProperty>()
                .Where(p => p.CustomPropertyId == request.CustomPropertyId).FirstOrDefault();
        }

        if (customProperty == null)
        {
            return false;
        }


        // Removing the property cascades to its values through the collection mapping, which uses
        // AllDeleteOrphan.
        await _repository.Delete(customProperty);

        return true;
    }
}
