using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.WebUsers
{
    #region Request
    [Serializable]
    public class GetByIdRequest : IRequest<WebUserDto>
    {
        #region Constructors

        public GetByIdRequest(string webuserId)
        {
            WebUserId = webuserId;
        }
        #endregion

        #region Properties

        public string WebUserId { get; }

        #endregion
    }

    #endregion

    /// <summary>
    /// Looks up a single web user by WebUserId and returns it as a DTO.
    /// </summary>
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, WebUserDto>
    {
        #region Constructors

        /// <summary>
        /// The encrypt provider decrypts the stored credentials for the returned DTO.
        /// </summary>
        public GetByIdHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     This handler retrieves a Web User entity from the repository, by the primary key
        ///     held in the 'WebUserId' property of the inbound request, and maps it to a WebUserDto.       
        /// </summary>
        /// <param name="request"> The Request </param>
        /// <param name="cancellationToken"> Standard cancellation token </param>
        /// <returns> Task that represents a Web User dao object </returns>
        public async Task<WebUserDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            // Only WebUserId is passed to Retrieve, even though the mapping keys the user by
            // WebUserId and tenant.
            var webUser = await _repository.Retrieve<WebUser>(request.WebUserId);
            // Returns null, rather than throwing, when no user matches. Callers must check for
            // null.
            if(webUser == null) return null;            
            // The DTO carries the plain username and password, taken from the decrypted
            // credentials.
            return WebUserMapper.Build(webUser, _encryptProvider);
        }

        #endregion
        
        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;

    }
}
