/*
 * MediatR request carrying the OAuth id to fetch; its handler answers with a single OAuthDto.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class GetOAuthByIdRequest : IRequest<OAuthDto>
    {
        public GetOAuthByIdRequest(string oAuthId)
        {
            OAuthId = oAuthId;
        }

        public string OAuthId { get; }
    }
}
