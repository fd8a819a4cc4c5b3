/*
 * Turns an ASP.NET Core HttpContext into the ConcreteHttpListenerContext that is handed on for
 * transformation. BuildAsync looks up the endpoint and the web user through IHttpRequestService,
 * copies four endpoint fields into a DTO and builds the custom property set. It then awaits
 * BuildRequestContextAsync, which reads the body, maps the HTTP method and collects headers and
 * parameters, with a few names filtered out. The correlation id is read once and stored in the
 * request context. The request body is read to its end and consumed here.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Builders
{
    public class ListenerContextBuilder : IListenerContextBuilder
    {
        private readonly IHttpRequestService _httpRequestService;

        public ListenerContextBuilder(IHttpRequestService httpRequestService)
        {
            _httpRequestService = httpRequestService;
        }

        public async Task<ConcreteHttpListenerContext> BuildAsync(HttpContext httpContext)
        {
            var listenerEndpoint = _httpRequestService.GetHttpListenerEndpoint(httpContext);
            // The user may be null; WebUserId is then null, and the property set carries names
            // only.
            var endpointUser = _httpRequestService.GetWebUser(httpContext);

            var listenerEndpointDto = new HttpListenerEndpointDto {
                JobId = listenerEndpoint.JobId,
                Description = listenerEndpoint.Description,
                HttpListenerEndpointId = listenerEndpoint.HttpListenerEndpointId,
                Route = listenerEndpoint.Route
            };

            var customPropertySet = BuildCustomPropertySet(listenerEndpoint, endpointUser);

            var correlationId = CorrelationIdAccessor.Get(httpContext);

            var context = new ConcreteHttpListenerContext {
                HttpListenerEndpoint = listenerEndpointDto,
                CustomPropertySet = customPropertySet,
                RequestContext = await BuildRequestContextAsync(httpContext, correlationId).ConfigureAwait(false),
                WebUserId = endpointUser?.WebUserId
            };

            return context;
        }

        private CustomPropertySetDto BuildCustomPropertySet(Pelrobex.Data.Model.HttpListenerEndpoints.HttpListenerEndpointDto endPoint, WebUser endpointUser)
        {
            if (endPoint.CustomPropertySet == null)
            {
                return null;
            }

            // With no user there are no values to report, so each property name appears once,
            // grouped by name, with an empty value; properties named A, A and B give two entries,
            // A and B.
            if (endpointUser == null)
            {
                return new CustomPropertySetDto {
                    Name = endPoint.CustomPropertySet.Name,
                    // Only return name and set Value to string.Empty
                    CustomProperties = endPoint.CustomPropertySet.Properties.GroupBy(i => i.Name).Select(x =>
                        new CustomPropertyDto {
                            Name = x.FirstOrDefault()?.Name,
                            Value = string.Empty
                        }).ToList()
                };
            }

            // With a user, the entries come from the user's own CustomPropertyValues, not from the
            // endpoint's property list; only the set's name is taken from the endpoint.
            return new CustomPropertySetDto {
                Name = endPoint.CustomPropertySet.Name,
                CustomProperties = endpointUser.CustomPropertyValues.Select(i =>
                    new CustomPropertyDto {
                        Name = i.CustomProperty.Name,
                        Value = i.Value
                    }).ToList()
            };
        }

        private async Task<RequestContext<string>> BuildRequestContextAsync(HttpContext context,
            Guid correlationId
        )
        {
            var request = context.Request;
            var content = await BuildStringContentAsync(request)
                .ConfigureAwait(false);
            
            var httpMethod = (Pelrobex.Resources.HttpMethod)ResourceEnumConverter.ConvertDescriptionToEnum(typeof(Pelrobex.Resources.HttpMethod),
                request.Method);

            return new RequestContext<string> {
                IsDebug = _httpRequestService.IsDesign(context),
                Content = content,
                Method = httpMethod,
                Route = request.GetDisplayUrl(),
                CorrelationId = correlationId,
                Headers = BuildHeaders(request),
                Parameters = BuildParameters(request)
            };
        }

        private static async Task<string> BuildStringContentAsync(HttpRequest request)
        {
            // The using declaration disposes the reader when the method ends, and a StreamReader
            // built this way closes the request body with it, so the body cannot be read again
            // afterwards.
            using var reader = new StreamReader(request.Body);
            var content = await reader.ReadToEndAsync()
                .ConfigureAwait(false);

            return content;
        }

        /// <summary>
        /// Compared against lower-cased header names, so Authorization is dropped whatever its case
        /// and credentials never reach the request context.
        /// </summary>
        private static readonly IEnumerable<string> _headersToIgnore = new[]{"authorization"};

        private static IDictionary<string, IEnumerable<string>> BuildHeaders(HttpRequest request)
        {
            // Each header keeps all its values as an array, so a header sent twice keeps both
            // values.
            return request.Headers
                .Where(hdr => !_headersToIgnore.Contains(hdr.Key.ToLowerInvariant()))
                .ToDictionary(h => h.Key, h => (IEnumerable<string>)h.Value.ToArray());
        }

        /// <summary>
        /// Matched exactly, so only a lowercase "debug" query key is dropped.
        /// </summary>
        private static readonly IEnumerable<string> _queryParametersToIgnore = new[]{ "debug" };

        /// <summary>
        /// Route values for controller and action are dropped, so only the route's own parameters
        /// remain.
        /// </summary>
        private static readonly IEnumerable<string> _routeParametersToIgnore = new []{"controller", "action"};

        private static IDictionary<string, string> BuildParameters(HttpRequest request)
        {
            // A repeated query name gives its values joined by commas, so "?a=1&a=2" gives "1,2".
            var queryStringParameters = request.Query
                .Where(p => !_queryParametersToIgnore.Contains(p.Key))
                .ToDictionary(kv => kv.Key, kv => kv.Value.ToString());

            var routeParameters = request.RouteValues
                .Where(p => !_routeParametersToIgnore.Contains(p.Key))
                .ToDictionary(kv => kv.Key, kv => kv.Value.ToString());

            // Route parameters are added to the query dictionary; a name present in both is
            // handled by the IgnoreWithNotification option rather than by the dictionary's plain
            // Add.
            queryStringParameters.AddRange(routeParameters,
                DictionaryExtensions.DuplicateItemHandling.IgnoreWithNotification);

            return queryStringParameters;
        }
    }
}
