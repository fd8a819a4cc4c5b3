/*
 * Converts web behaviours between the stored entity and the DTO. Entity to DTO is async because it
 * can read the linked authentication record from the repository. DTO to entity comes in two forms:
 * one builds a fresh entity for insert, the other overwrites an existing record for update.
 * Headers are copied into a new dictionary in every direction, so the DTO and the entity never
 * share one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Pelrobex.Resources;
using Pelrobex.Data.Repository.BasicAuth;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    public static class WebBehaviourMapper
    {
        /// <summary>
        /// Copies each field across. AuthenticationId is always copied, but the id is resolved to
        /// an object only when includeAuth is true.
        /// </summary>
        public async static Task<WebBehaviourDto> Build(WebserviceBehaviour webBehaviour, HibernateRepository repository, bool includeAuth) 
        {
            return new WebBehaviourDto
            {
                BehaviourId = webBehaviour.BehaviourId,
                Description = webBehaviour.Description,
                BaseUrl = webBehaviour.BaseUrl,
                AuthenticationType = webBehaviour.AuthenticationType,
                AuthenticationId = webBehaviour.AuthenticationId,
                AuthenticationObject = includeAuth == true ? await GetAuthObject(webBehaviour, repository) : null,
                HttpThrottleType = webBehaviour.HttpThrottleType,
                HttpThrottleSettings = webBehaviour.HttpThrottleSettings,
                PagingType = webBehaviour.PagingType,
                PageSettings = webBehaviour.PageSettings,
                ErrorIDPath = webBehaviour.ErrorIDPath,
                ErrorMessagePath = webBehaviour.ErrorMessagePath,
                Trace = webBehaviour.Trace,
                Headers = new Dictionary<string, string>(webBehaviour.Headers ?? new Dictionary<string, string>()),
                TestUrl = webBehaviour.TestUrl
            };
        }

        /// <summary>
        /// Null strings from the DTO become empty strings, except BehaviourId, which is copied as
        /// given.
        /// </summary>
        public static WebserviceBehaviour Build(WebBehaviourDto webBehaviour)
        {
            // BehaviourId may be null or empty here. The create path reaches this overload with
            // exactly such a DTO.
            return new WebserviceBehaviour
            {
                BehaviourId = webBehaviour.BehaviourId,
                Description = webBehaviour.Description ?? string.Empty,
                BaseUrl = webBehaviour.BaseUrl ?? string.Empty,
                AuthenticationType = webBehaviour.AuthenticationType,
                AuthenticationId = webBehaviour.AuthenticationId ?? string.Empty,
                HttpThrottleType = webBehaviour.HttpThrottleType,
                HttpThrottleSettings = webBehaviour.HttpThrottleSettings ?? string.Empty,
                PagingType = webBehaviour.PagingType,
                PageSettings = webBehaviour.PageSettings ?? string.Empty,
                ErrorIDPath = webBehaviour.ErrorIDPath ?? string.Empty,
                ErrorMessagePath = webBehaviour.ErrorMessagePath ?? string.Empty,
                Trace = webBehaviour.Trace,
                Headers = new Dictionary<string, string>(webBehaviour.Headers ?? new Dictionary<string, string>()),
                TestUrl = webBehaviour.TestUrl ?? string.Empty
            };
        }

        /// <summary>
        /// BehaviourId is not copied, so the record keeps its stored id. Null strings from the DTO
        /// become empty strings.
        /// </summary>
        public static WebserviceBehaviour Build(WebBehaviourDto webBehaviour, WebserviceBehaviour webserviceBehaviourDb)
        {
            webserviceBehaviourDb.Description = webBehaviour.Description ?? string.Empty;
            webserviceBehaviourDb.BaseUrl = webBehaviour.BaseUrl ?? string.Empty;
            // The enum fields and Trace are value types, so they are copied as they are, with no
            // defaulting.
            webserviceBehaviourDb.AuthenticationType = webBehaviour.AuthenticationType;
            webserviceBehaviourDb.AuthenticationId = webBehaviour.AuthenticationId ?? string.Empty;
            webserviceBehaviourDb.HttpThrottleType = webBehaviour.HttpThrottleType;
            webserviceBehaviourDb.HttpThrottleSettings = webBehaviour.HttpThrottleSettings ?? string.Empty;
            webserviceBehaviourDb.PagingType = webBehaviour.PagingType;
            webserviceBehaviourDb.PageSettings = webBehaviour.PageSettings ?? string.Empty;
            webserviceBehaviourDb.ErrorIDPath = webBehaviour.ErrorIDPath ?? string.Empty;
            webserviceBehaviourDb.ErrorMessagePath = webBehaviour.ErrorMessagePath ?? string.Empty;
            webserviceBehaviourDb.Trace = webBehaviour.Trace;
            // The stored headers are replaced wholesale rather than merged, so any header missing
            // from the DTO is dropped from the record.
            webserviceBehaviourDb.Headers = new Dictionary<string, string>(webBehaviour.Headers ?? new Dictionary<string, string>());
            webserviceBehaviourDb.TestUrl = webBehaviour.TestUrl ?? string.Empty;

            // Returns the same instance it was given, already changed, so the caller may use
            // either reference.
            return webserviceBehaviourDb;
        }

        /// <summary>
        /// Resolves AuthenticationId according to AuthenticationType. For example,
        /// eBasicAuthentication with id "X" reads BasicHttpAuthEntity "X" and maps it, while eNone
        /// returns null without a read.
        /// </summary>
        private async static Task<object> GetAuthObject(WebserviceBehaviour webBehaviour, HibernateRepository repository)
        {
            switch (webBehaviour.AuthenticationType)
            {
                case HttpAuthenticationType.eNone:
                    return null;

                case HttpAuthenticationType.eBasicAuthentication:
                    {
                        var basicAuth = await repository.Retrieve<BasicHttpAuthEntity>(webBehaviour.AuthenticationId, throwNoRetrieve: false);
                        // A dangling AuthenticationId, meaning an id with no stored auth record,
                        // gives a null auth object rather than an error.
                        return basicAuth == null ? null : BasicAuthMapper.Build(basicAuth);
                    }
                case HttpAuthenticationType.eOAuth20:
                    {
                        var oAuth = await repository.Retrieve<OAuth.OAuth>(webBehaviour.AuthenticationId, throwNoRetrieve: false);
                        return oAuth == null ? null : OAuthMapper.Build(oAuth);
                    }
                default:
                    // Any other enum value throws, and that fails the whole includeAuth Build
                    // call, for example in the get-by-id handler.
                    throw new NotImplementedException($"Error mapping Authentication object. HttpAuthenticationType [{webBehaviour.AuthenticationType}] not implemented.");
            }
        }

    }
}
