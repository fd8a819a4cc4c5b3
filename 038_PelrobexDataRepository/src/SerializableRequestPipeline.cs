using MediatR;

using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository;

public class SerializableRequestPipeline<TRequest,TResponse> : IPipelineBehavior<TRequest,TResponse>
    where TRequest : ISerializableRequest
{
    private const int MAX_RETRIES = 10;

    private readonly ISessionBuilder _sessionBuilder;
    private readonly HibernateRepository _hibernateRepository;

    public SerializableRequestPipeline(ISessionBuilder sessionBuilder, HibernateRepository hibernateRepository)
    {
        _sessionBuilder = sessionBuilder;
        _hibernateRepository = hibernateRepository;
    }

    public async Task<TResponse> Handle(TRequest request, 
        CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
    {
        var retries = 0;
        // Retries the whole request in a fresh session on a uniqueness conflict; it makes up to 11
        // attempts, the first plus MAX_RETRIES retries.
        while (true)
        {
            try
            {
                //we're wrapping the whole thing in a session, instead of just the transaction; 
                //that means we don't access any data prior to requesting the transaction, but that's the nature of the request anyway 
                using(_sessionBuilder.OpenSession())
                {
                    // The transaction is disposed before the session on each attempt, so a failed
                    // attempt leaves no state behind for the next.
                    using var transaction = _hibernateRepository.CreateTransaction();
                    var response = await next();
                    transaction.Commit();
                    return response;
                }
            }
            catch (UniquenessViolationException)
            {
                retries++;

                // Once retries run out, the last UniquenessViolationException propagates; other
                // exceptions are never retried.
                if (retries > MAX_RETRIES)
                {
                    throw;
                }
            }
        }
    }
}
