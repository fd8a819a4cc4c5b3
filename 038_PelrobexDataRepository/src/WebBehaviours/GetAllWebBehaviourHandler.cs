/*
 * Lists every stored web behaviour as DTOs. Each entity goes through the mapper with
 * authentication left out, so no extra lookups are made for credentials.
 */
using MediatR;

using Pelrobex.Data.Model.WebBehaviours;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    internal class GetAllWebBehaviourHandler : IRequestHandler<GetAllWebBehaviourRequest, IEnumerable<WebBehaviourDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllWebBehaviourHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<WebBehaviourDto>> Handle(GetAllWebBehaviourRequest request, CancellationToken cancellationToken)
        {
            var webBehaviours = await _repository.RetrieveAll<WebserviceBehaviour>();

            var webBehaviourDtos = new List<WebBehaviourDto>();

            // Entities are mapped one at a time, awaiting each, in the order RetrieveAll yields
            // them. An empty store gives an empty list, not null.
            foreach(var webBehaviour in webBehaviours)
                webBehaviourDtos.Add(await WebBehaviourMapper.Build(webBehaviour, _repository, includeAuth:false));

            return webBehaviourDtos;
        }
    }

    [Serializable]
    public class GetAllWebBehaviourRequest : IRequest<IEnumerable<WebBehaviourDto>>
    {
        public GetAllWebBehaviourRequest()
        {
        }
    }
}
