/*
 * Immutable request carrying the id of one basic-auth record to fetch; the id can be set only in
 * the constructor.
 */
using MediatR;
using Pelrobex.Data.Model.BasicAuth;

namespace Pelrobex.Data.Repository.BasicAuth
{
    [System.Serializable]
    // ReSharper disable once UnusedType.Global
    public class GetBasicAuthByIdRequest : IRequest<BasicAuthDto>
    {
        public GetBasicAuthByIdRequest(string basicAuthId)
        {
            BasicAuthId = basicAuthId;
        }

        public string BasicAuthId { get; }
    }
}
