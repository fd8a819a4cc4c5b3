/*
 * Adds configured headers to outgoing requests as a link in the execute chain, using credentials
 * given inline or looked up by id through MediatR. OnRequest requires one of the two and refreshes
 * the credentials from the store when an id was given. It then writes every header onto the
 * request and passes the request to NextHandler. The Authorization header value is re-serialised
 * through HttpBasicAuthCredentialSerializer before it is set.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Repository.BasicAuth;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    public class HttpBasicAuthentication : IHttpAuthorisation, IHttpExecuteHandler
    {
        public const string AuthenticationHeader = "Authorization";

        private readonly IMediator _mediator;
        private string _authenticationId;
        /// <summary>
        /// Holds the inline credentials, or the last ones fetched by id; when an id is set it is
        /// replaced on each request.
        /// </summary>
        private BasicAuthDto _authEntity;

        public HttpBasicAuthentication(IMediator mediator)
        {
            _mediator = mediator;
        }

        public void Initialise(string authenticationId)
        {
            _authenticationId = authenticationId;
        }

        public void Initialise(object authorisationObject)
        {
            var entity = authorisationObject as BasicHttpAuthEntity;
            if (entity != null)
            {
                _authEntity = BasicAuthMapper.Build(entity);
                return;
            }

            ExceptionExtensions.Check<ArgumentException>(authorisationObject is BasicAuthDto,
                WebservicesRsrc.BASIC_AUTH_NOT_BAS_HTTP_AUTH_OBJECT);

            _authEntity = (BasicAuthDto) authorisationObject;
        }

        /// <summary>
        /// Always true, so AuthorisationFactory never evicts a cached basic handler on version
        /// grounds.
        /// </summary>
        public bool IsCurrentAuthVersion
        {
            get
            {
                return true;
            }
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            ExceptionExtensions.Check<HttpBasicAuthenticationException>(
                !string.IsNullOrEmpty(_authenticationId) || _authEntity != null, WebservicesRsrc.BASIC_AUTH_NO_AUTHENTICATION);

            if (!string.IsNullOrEmpty(_authenticationId))
            {
                // The lookup runs on every request, so changes in the store apply without
                // rebuilding the handler, and the id takes precedence over any inline entity. The
                // call blocks the thread until the mediator answers.
                _authEntity = AsyncHelpers.RunSync<BasicAuthDto>(async () => await GetAuthorisation(_authenticationId));
            }

            // Gets the ready to execute BaseRequest that describes how to execute this request
            SetHeaders(request, _authEntity);

            return NextHandler.OnRequest(request, transformId);
        }

        public static void Authenticate<R, W>(BasicAuthDto authorisationSettings, ResettableHttpRequest<R, W> request)
        {
            SetHeaders(request, authorisationSettings);
        }

        /// <summary>
        /// Each Authorization value is normalised. "Bearer abc" splits into prefix "Bearer" and
        /// user "abc" and is written back as "Bearer abc". A value with no space gets an empty
        /// prefix and is written unchanged.
        /// </summary>
        private static void SetHeaders<R, W>(ResettableHttpRequest<R, W> request, BasicAuthDto authSettings)
        {
            foreach (var eachKey in authSettings.Headers.Keys)
            {
                if (eachKey == AuthenticationHeader)
                {
                    request.SetHeader(eachKey, new HttpBasicAuthCredentialSerializer(authSettings.Headers[eachKey]).EncodedToken);
                }
                else
                {
                    request.SetHeader(eachKey, authSettings.Headers[eachKey]);
                }
            }
        }

        private async Task<BasicAuthDto> GetAuthorisation(string authenticationId)
        {
            return await _mediator.Send(new GetBasicAuthByIdRequest(authenticationId));
        }
    }
}
