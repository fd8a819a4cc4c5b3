/*
 * Answers a GetBasicAuthByIdRequest dispatched through MediatR: it loads the BasicHttpAuthEntity
 * with the request's BasicAuthId from the injected HibernateRepository, then turns it into a
 * BasicAuthDto with BasicAuthMapper.
 */
namespace Pelrobex.Data.Repository.BasicAuth
{
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Data.Model.BasicAuth;
    
    internal class GetOAuthByIdHandler : IRequestHandler<GetBasicAuthByIdRequest, BasicAuthDto>
    {
        private readonly HibernateRepository _repository;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GetOAuthByIdHandler"/> class.
        /// </summary>
        public GetOAuthByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        
        public async Task<BasicAuthDto> Handle(GetBasicAuthByIdRequest request, CancellationToken cancellationToken)
        {
            // The loaded entity goes straight to BasicAuthMapper.Build, with no null check in this
            // method.
            BasicHttpAuthEntity basicAuth = await _repository.Retrieve<BasicHttpAuthEntity>(request.BasicAuthId, true);
            return BasicAuthMapper.Build(basicAuth);
        }
    }
}
