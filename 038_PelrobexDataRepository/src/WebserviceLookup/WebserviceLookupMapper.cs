/*
 * Converts web service lookups between entity and DTO. Entity to DTO is async because the linked
 * web behaviour is read by its id and nested in the DTO without authentication. DTO to entity
 * takes the behaviour id from that nested DTO, and the two directions treat nulls and headers
 * differently.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Model.WebserviceLookup;
using System.Threading.Tasks;
using Pelrobex.Utils;
using Pelrobex.Data.Repository.WebBehaviours;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    public static class WebserviceLookupMapper
    {
        public async static Task<WebserviceLookupDto> Build(WebserviceLookupEntity lookup, HibernateRepository repository)
        {
            // Headers are copied into a new dictionary, and null entity headers become empty.
            return new WebserviceLookupDto
            {
                LookupId = lookup.LookupId,
                Description = lookup.Description,
                ContentType = lookup.ContentType,
                QueryUrl = lookup.QueryUrl,
                ReturnPath = lookup.ReturnPath,
                CacheLookup = lookup.CacheLookup,
                Headers = new Dictionary<string, string>(lookup.Headers ?? new Dictionary<string, string>()),
                WebBehaviour = await GetWebBehaviourDto(lookup, repository)
            };
        }

        /// <summary>
        /// Unlike the behaviour mapper, null strings from the DTO are not replaced with empty
        /// strings here.
        /// </summary>
        public static WebserviceLookupEntity Build(WebserviceLookupDto lookupDto)
        {
            return new WebserviceLookupEntity
            {
                LookupId = lookupDto.LookupId,
                Description = lookupDto.Description,
                ContentType = lookupDto.ContentType,
                QueryUrl = lookupDto.QueryUrl,
                ReturnPath = lookupDto.ReturnPath,
                CacheLookup = lookupDto.CacheLookup,
                Headers = new Dictionary<string, string>(lookupDto.Headers ?? new Dictionary<string, string>()),
                WebserviceBehaviourId = lookupDto.WebBehaviour?.BehaviourId ?? string.Empty
            };
        }

        public static WebserviceLookupEntity Build(WebserviceLookupDto lookupDto, WebserviceLookupEntity lookupDb)
        {
            // LookupId is overwritten from the DTO here, unlike the behaviour update mapper, which
            // keeps the stored id.
            lookupDb.LookupId = lookupDto.LookupId;
            lookupDb.Description = lookupDto.Description;
            lookupDb.ContentType = lookupDto.ContentType;
            lookupDb.QueryUrl = lookupDto.QueryUrl;
            lookupDb.ReturnPath = lookupDto.ReturnPath;
            lookupDb.CacheLookup = lookupDto.CacheLookup;
            // The DTO's dictionary is assigned itself rather than copied, so a null there leaves
            // Headers null, and the entity and DTO then share one dictionary.
            lookupDb.Headers = lookupDto.Headers;
            lookupDb.WebserviceBehaviourId = lookupDto.WebBehaviour?.BehaviourId ?? string.Empty;

            return lookupDb;
        }

        private async static Task<WebBehaviourDto> GetWebBehaviourDto(WebserviceLookupEntity lookupEntity, HibernateRepository repository)
        {
            // A null entity or an empty behaviour id returns null without a repository read.
            if (lookupEntity == null || string.IsNullOrEmpty(lookupEntity.WebserviceBehaviourId))
                return null;

            var webBehave = await repository.Retrieve<WebBehaviours.WebserviceBehaviour>(lookupEntity.WebserviceBehaviourId, throwNoRetrieve:false);

            // A behaviour id that matches no stored behaviour also gives a null WebBehaviour
            // rather than an error.
            if (webBehave == null)
                return null;

            return await WebBehaviourMapper.Build(webBehave, repository, includeAuth: false);
        }
    }
}
