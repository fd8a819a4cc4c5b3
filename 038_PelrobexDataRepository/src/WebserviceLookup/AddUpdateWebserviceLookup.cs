using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.WebserviceLookup;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    /// <summary>
    /// Add update webservice lookup
    /// </summary>
    [Serializable]
    public class AddUpdateWebserviceLookupCommand : IRequest<WebserviceLookupDto>, IPersistableRequest, IValidatorRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddUpdateWebserviceLookupCommand"/> class.
        /// </summary>
        /// <param name="webserviceLookupDto">The webservice lookup dto.</param>
        public AddUpdateWebserviceLookupCommand(WebserviceLookupDto webserviceLookupDto)
        {
            WebserviceLookupDto = webserviceLookupDto;
        }
        /// <summary>
        /// Gets the webservice lookup dto.
        /// </summary>
        /// <value>
        /// The webservice lookup dto.
        /// </value>
        public WebserviceLookupDto WebserviceLookupDto { get; }
    }

    /// <summary>
    /// Add Update Webservice Lookup Handler
    /// </summary>
    public class AddUpdateWebserviceLookupHandler :
        IRequestHandler<AddUpdateWebserviceLookupCommand, WebserviceLookupDto>
    {
        private readonly HibernateRepository _repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddUpdateWebserviceLookupHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        public AddUpdateWebserviceLookupHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<WebserviceLookupDto> Handle(AddUpdateWebserviceLookupCommand request, CancellationToken cancellationToken)
        {
            // Only LookupId is used to find the row. When none is found, the lookup is inserted as
            // new.
            var webserviceLookupDb = await _repository.Retrieve<WebserviceLookupEntity>(request.WebserviceLookupDto.LookupId);
            return webserviceLookupDb == null ? await CreateWebBehaviour(request.WebserviceLookupDto)
                : await UpdateWebBehaviour(webserviceLookupDb, request.WebserviceLookupDto);
        }

        /// <summary>
        /// The refresh reloads the database state before the DTO fields are applied, so stale
        /// session values are not written back.
        /// </summary>
        private async Task<WebserviceLookupDto> UpdateWebBehaviour(WebserviceLookupEntity webserviceLookupDb, WebserviceLookupDto webserviceLookupDto)
        {
            await _repository.RefreshObject(webserviceLookupDb);
            var webserviceLookup = WebserviceLookupMapper.Build(webserviceLookupDto, webserviceLookupDb);
            await _repository.Update(webserviceLookup);
            // The repository is passed to Build, which uses it to produce the result DTO.
            return await WebserviceLookupMapper.Build(webserviceLookup, _repository);
        }

        /// <summary>
        /// Builds a new entity from the DTO, inserts it, then maps it back for the caller.
        /// </summary>
        private async Task<WebserviceLookupDto> CreateWebBehaviour(WebserviceLookupDto webBehaviourDto)
        {
            var webserviceLookup = WebserviceLookupMapper.Build(webBehaviourDto);
            await _repository.Insert(webserviceLookup);
            return await WebserviceLookupMapper.Build(webserviceLookup, _repository);
        }
    }
}
