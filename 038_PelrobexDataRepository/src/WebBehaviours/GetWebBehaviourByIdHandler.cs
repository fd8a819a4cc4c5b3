/*
 * Fetches one web behaviour by id and maps it to a DTO that includes its resolved authentication
 * object. An unknown id returns null instead of an error.
 */
using MediatR;

using Pelrobex.Data.Model.WebBehaviours;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    internal class GetByIdWebBehaviourHandler : IRequestHandler<GetByIdWebBehaviourRequest, WebBehaviourDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdWebBehaviourHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<WebBehaviourDto> Handle(GetByIdWebBehaviourRequest request, CancellationToken cancellationToken)
        {
            var webBehaviour = await _repository.Retrieve<WebserviceBehaviour>(request.WebserviceBehaviourId, throwNoRetrieve: false);

            if (webBehaviour == null)
                return null;

            // This is the one handler here that passes includeAuth true. The mapper then makes a
            // further repository read for the basic-auth or OAuth record, and throws for an
            // authentication type it has no case for.
            return await WebBehaviourMapper.Build(webBehaviour, _repository, includeAuth: true);
        }
    }

    [Serializable]
    public class GetByIdWebBehaviourRequest : IRequest<WebBehaviourDto>
    {
        public GetByIdWebBehaviourRequest(string webserviceBehaviourId, GetWebBehaviourOptions options = GetWebBehaviourOptions.None)
        {
            WebserviceBehaviourId = webserviceBehaviourId;
            Options = options;
        }

        public string WebserviceBehaviourId { get; }

        public GetWebBehaviourOptions Options { get; }
    }
}
