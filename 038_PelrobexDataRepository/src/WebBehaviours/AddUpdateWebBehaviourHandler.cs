/*
 * Adds or updates one web behaviour from a DTO. A non-empty BehaviourId that matches a stored
 * record sends the DTO down the update path: the record is refreshed, overwritten in place by the
 * mapper and saved. A missing or unmatched id sends it down the create path, which builds a new
 * entity and inserts it. Both paths map the saved entity back to a DTO with AuthenticationObject
 * left null.
 */
using MediatR;

using Pelrobex.Data.Model.WebBehaviours;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    [Serializable]
    public class AddUpdateWebBehaviourCommand : IRequest<WebBehaviourDto>, IPersistableRequest, IValidatorRequest
    {
        public AddUpdateWebBehaviourCommand(WebBehaviourDto webBehaviourDto)
        {
            WebBehaviourDto = webBehaviourDto;
        }

        public WebBehaviourDto WebBehaviourDto { get; }
    }

    public class AddUpdateWebBehaviourHandler : IRequestHandler<AddUpdateWebBehaviourCommand, WebBehaviourDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateWebBehaviourHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<WebBehaviourDto> Handle(AddUpdateWebBehaviourCommand request, CancellationToken cancellationToken)
        {
            WebserviceBehaviour webBehaviourDb = null;

            // A null or empty id skips the lookup and always creates. A non-empty id with no
            // stored match also creates, and the new record keeps the DTO's id.
            if (!string.IsNullOrEmpty(request.WebBehaviourDto.BehaviourId))
                webBehaviourDb = await _repository.Retrieve<WebserviceBehaviour>(request.WebBehaviourDto.BehaviourId, throwNoRetrieve: false);

            // No record found so create new WebBehaviour record
            if (webBehaviourDb == null)
                return await CreateWebBehaviour(request.WebBehaviourDto);

            else // Found an existing record so apply changes to the record 
                return await UpdateWebBehaviour(webBehaviourDb, request.WebBehaviourDto);
        }

        private async Task<WebBehaviourDto> UpdateWebBehaviour(WebserviceBehaviour webBehaviourDb, WebBehaviourDto webBehaviourDto)
        {
            await _repository.RefreshObject(webBehaviourDb);

            // This overload writes onto webBehaviourDb and returns that same instance without
            // copying BehaviourId, so the stored id survives whatever id the DTO carries.
            var webBehaviour = WebBehaviourMapper.Build(webBehaviourDto, webBehaviourDb);
            await _repository.Update(webBehaviour);

            return await WebBehaviourMapper.Build(webBehaviour, _repository, includeAuth: false);
        }

        private async Task<WebBehaviourDto> CreateWebBehaviour(WebBehaviourDto webBehaviourDto)
        {
            var webBehaviour = WebBehaviourMapper.Build(webBehaviourDto);
            await _repository.Insert(webBehaviour);
            return await WebBehaviourMapper.Build(webBehaviour, _repository, includeAuth: false);
        }
    }

}
