/*
 * Answers GetAllWithViewModelRequest by loading every OAuth entity and mapping each one to an
 * OAuthViewModelDto with OAuthMapper.BuildViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    public class GetAllWithViewModelHandler : IRequestHandler<GetAllWithViewModelRequest, IEnumerable<OAuthViewModelDto>>
    {
        private readonly HibernateRepository _repository;
        
        public GetAllWithViewModelHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<OAuthViewModelDto>> Handle(GetAllWithViewModelRequest request, CancellationToken cancellationToken)
        {
            var item = await _repository.RetrieveAll<OAuth>();
            // The mapping is deferred: nothing is converted until the returned sequence is
            // enumerated, and each enumeration maps the loaded entities again.
            return item.Select(OAuthMapper.BuildViewModel);            
        }
        

    }
}
