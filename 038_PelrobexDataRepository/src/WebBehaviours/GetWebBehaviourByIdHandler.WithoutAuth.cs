namespace Pelrobex.Data.Repository.WebBehaviours
{
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Data.Model.WebBehaviours;
    
    /// <summary>
    /// Resolved by MediatR for GetWebBehaviourByIdRequest; the Options on the request are not read
    /// here.
    /// </summary>
    internal class GetWebBehaviourByIdHandler : IRequestHandler<GetWebBehaviourByIdRequest, WebBehaviourDto>
    {
        private readonly HibernateRepository _repository;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GetWebBehaviourByIdHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository<see cref="HibernateRepository"/>.</param>
        public GetWebBehaviourByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        
        public async Task<WebBehaviourDto> Handle(GetWebBehaviourByIdRequest request, CancellationToken cancellationToken)
        {
            // The id is passed straight through; an unknown id gives null.
            WebserviceBehaviour behaviour = await _repository.Retrieve<WebserviceBehaviour>(request.WebserviceBehaviourId);
            return behaviour == null ? null : await WebBehaviourMapper.Build(behaviour, _repository, includeAuth: false);
        }
    }
}
