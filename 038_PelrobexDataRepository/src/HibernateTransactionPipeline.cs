/*
 * Runs each persistable MediatR request inside one transaction from HibernateRepository. The
 * handler runs through next, a normal return commits, and any exception rolls the transaction back
 * and is rethrown. The using statement disposes the wrapper on both paths.
 */
using MediatR;

namespace Pelrobex.Data.Repository;

public class HibernateTransactionPipeline<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse> 
    where TRequest : IPersistableRequest
{
    private readonly HibernateRepository _hibernateRepository;

    public HibernateTransactionPipeline(HibernateRepository hibernateRepository)
    {
        _hibernateRepository = hibernateRepository;
    }
    
    public async Task<TResponse> Handle(TRequest request, 
        CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
    {
        using var transaction = _hibernateRepository.CreateTransaction();
        try
        {
            var response = await next();
            transaction.Commit();
            return response;
        }
        catch (Exception)
        {
            transaction.Rollback();
            throw;
        }
    }
}
