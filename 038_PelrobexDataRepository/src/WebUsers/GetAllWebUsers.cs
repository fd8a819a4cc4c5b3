using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.WebUsers
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<WebUserDto>>
    {
    }

    /// <summary>
    /// Returns every web user that RetrieveAll yields, with credentials decrypted.
    /// </summary>
    internal class GetAllHandler :
        IRequestHandler<GetAllRequest, IEnumerable<WebUserDto>>
    {
            #region Constructors

        /// <summary>
        /// The encrypt provider is needed to decrypt stored credentials when building DTOs.
        /// </summary>
        public GetAllHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     This handler retrieves all Web User entities from the repository and maps them to WebUserDto objects.       
        /// </summary>
        /// <param name="request"> The Request (which is void) </param>
        /// <param name="cancellationToken"> Standard cancellation token </param>
        /// <returns> Task that represents a Web User dao object enumerable. </returns>
        public async Task<IEnumerable<WebUserDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            // All users are loaded before mapping, so memory grows with the number of users.
            var webUsers = await _repository.RetrieveAll<WebUser>();
            // Select is deferred, so decryption runs when the caller enumerates the result, and
            // again on each new enumeration.
            return webUsers.Select(w => WebUserMapper.Build(w, _encryptProvider));
        }

        #endregion

        #region Fields

        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;

        #endregion
    }
}
