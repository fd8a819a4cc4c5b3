/*
 * Defines the add-or-update and delete commands for web users, with MediatR handlers that work
 * through the Hibernate repository. Add/update looks up the user by id. It either inserts a new
 * entity built from the DTO, or copies the DTO onto the loaded entity and updates it. It then
 * returns a DTO rebuilt from the saved entity. Delete reports whether a matching user was found
 * and removed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.WebUsers
{
    #region Add/Update
    [Serializable]
    public class AddUpdateCommand : IRequest<WebUserDto>, IPersistableRequest
    {
        public AddUpdateCommand(WebUserDto webuserDto)
        {
            WebUserDto = webuserDto;
        }

        public WebUserDto WebUserDto { get; }
    }

    public class AddUpdateHandler :
        IRequestHandler<AddUpdateCommand, WebUserDto>
    {
        #region Constructors

        public AddUpdateHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
        }

        #endregion

        #region Methods

        public async Task<WebUserDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            WebUser webUserDb = null;
            // An empty id skips the lookup and creates a user; a non-empty id that matches no
            // stored user also creates one, keeping that id.
            if(!string.IsNullOrEmpty(request.WebUserDto.WebUserId))
            {
                webUserDb = await _repository.Retrieve<WebUser>(request.WebUserDto.WebUserId);
            }
            return webUserDb == null ? await CreateWebUser(request.WebUserDto) 
                : await UpdateWebUser(webUserDb, request.WebUserDto);
        }

        private async Task<WebUserDto> UpdateWebUser(WebUser webUserDb, WebUserDto webUser)
        {
            var result = WebUserMapper.Build(webUser, webUserDb, _encryptProvider);
            await _repository.Update(result);            
            // Maps back from the saved entity, so the returned DTO reflects decrypting what was
            // just encrypted rather than echoing the input.
            return WebUserMapper.Build(result, _encryptProvider);
        }

        private async Task<WebUserDto> CreateWebUser(WebUserDto webUser)
        {
            var result = WebUserMapper.Build(webUser, _encryptProvider);
            await _repository.Insert(result);
            // On create, the returned UserToken is the one the mapper settled on, which is a new
            // Guid when the DTO's token did not parse.
            return WebUserMapper.Build(result, _encryptProvider);
        }

        #endregion
        
        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;
    }
    #endregion

    #region Delete
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string webuserId)
        {
            WebUserId = webuserId;
        }

        public string WebUserId { get; }
    }

    public class DeleteHandler :
        IRequestHandler<DeleteCommand, bool>
    {
        #region Constructors

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        #endregion

        #region Methods

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            var webUserDb = await _repository.Retrieve<WebUser>(request.WebUserId);
            // A missing user gives false instead of an error; true follows a completed delete.
            if(webUserDb == null) return false;
            await _repository.Delete(webUserDb);
            return true;
        }

        #endregion

        private readonly HibernateRepository _repository;
    }
    #endregion
}
