/*
 * Query handlers that read web service lookups and map them to DTOs. The list handler maps every
 * lookup. The by-id handler may throw or return null for a missing id, depending on the request,
 * and refreshes the entity before mapping. Each mapping makes a further read for the linked web
 * behaviour, which is returned without its authentication object.
 */
using MediatR;
using Pelrobex.Data.Model.BasicAuth;

using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Repository.WebBehaviours;


using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    internal class GetAllWebserviceLookupHandler : IRequestHandler<GetAllWebserviceLookupRequest, IEnumerable<WebserviceLookupDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllWebserviceLookupHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<WebserviceLookupDto>> Handle(GetAllWebserviceLookupRequest request, CancellationToken cancellationToken)
        {
            var webserviceLookups = await _repository.RetrieveAll<WebserviceLookupEntity>();

            var lookups = new List<WebserviceLookupDto>();

            foreach(var lookup in webserviceLookups)
                lookups.Add(await WebserviceLookupMapper.Build(lookup, _repository));

            return lookups;
        }
    }

    [Serializable]
    public class GetAllWebserviceLookupRequest : IRequest<IEnumerable<WebserviceLookupDto>>
    {
        public GetAllWebserviceLookupRequest()
        {
        }
    }



    internal class GetWebserviceLookupByIdHandler : IRequestHandler<GetWebserviceLookupByIdRequest, WebserviceLookupDto>
    {
        private readonly HibernateRepository _repository;

        public GetWebserviceLookupByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<WebserviceLookupDto> Handle(GetWebserviceLookupByIdRequest request, CancellationToken cancellationToken)
        {
            // ThrowNoMatch is passed straight to the repository. When it is false an unknown id
            // yields null, which the next check returns to the caller.
            var lookup = await _repository.Retrieve<WebserviceLookupEntity>(request.WebserviceLookupId, request.ThrowNoMatch);

            if (lookup == null)
                return null;

            // The refresh runs before mapping, so the DTO is built from the entity after
            // RefreshObject has run rather than from the object as Retrieve returned it.
            await _repository.RefreshObject(lookup);

            return await WebserviceLookupMapper.Build(lookup, _repository);
        }
    }

    [Serializable]
    public class GetWebserviceLookupByIdRequest : IRequest<WebserviceLookupDto>
    {
        /// <summary>
        /// By default a missing id makes the repository call run with throwNoRetrieve true. Callers
        /// pass false to get null back instead.
        /// </summary>
        public GetWebserviceLookupByIdRequest(string webserviceLookupId, bool throwNoMatch = true, GetWebserviceLookupOptions options = GetWebserviceLookupOptions.None)
        {
            WebserviceLookupId = webserviceLookupId;
            ThrowNoMatch = throwNoMatch;
            Options = options;
        }

        public string WebserviceLookupId { get;}
        public bool ThrowNoMatch { get;}
        public GetWebserviceLookupOptions Options { get;}
    }
}
