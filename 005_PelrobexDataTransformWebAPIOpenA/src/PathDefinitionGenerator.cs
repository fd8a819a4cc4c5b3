/*
 * Builds an OpenAPI 3.0 document that describes HTTP listener endpoints, with one path per route.
 * GenerateDocument assembles the info block, a single "basicAuth" HTTP Basic scheme in components,
 * and the paths from GeneratePaths. GetSerializedDocument turns that document into JSON. For each
 * endpoint, CreatePath picks the operation type from the HTTP method, and CreateOperation loads
 * the endpoint's job definition, if it has one, through the injected loader. Request and response
 * schemas come from a read-body transform and a write-body transform found in the job's transform
 * tree, which are handed to RequestSchemaGenerator and ResponseSchemaGenerator. An exception while
 * building one path turns that path into an error entry instead of failing the whole document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.OpenApi;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Extensions;
using Microsoft.OpenApi.Models;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.WebAPI.OpenAPI
{
    public class PathDefinitionGenerator
    {
        /// <summary>
        /// Endpoints to document. They are enumerated afresh on every GeneratePaths call, so a lazy
        /// sequence is re-evaluated each time.
        /// </summary>
        private readonly IEnumerable<HttpListenerEndpointDto> _endpoints;
       
        /// <summary>
        /// Source of job definitions. It is consulted once per endpoint whose JobId is not empty,
        /// on every generation.
        /// </summary>
        private readonly IJobDefinitionLoader _jobDefinitionLoader;

        public PathDefinitionGenerator(
            IEnumerable<HttpListenerEndpointDto> endpoints,
            
            IJobDefinitionLoader jobDefinitionLoader)
        {
            _endpoints = endpoints;
            
            _jobDefinitionLoader = jobDefinitionLoader;
        }

        

        public async Task<string> GetSerializedDocument()
        {
            // The whole document is regenerated on every call, so each call reloads the job
            // definition of every endpoint.
            return (await GenerateDocument()).SerializeAsJson(OpenApiSpecVersion.OpenApi3_0);
        }

        public async Task<OpenApiDocument> GenerateDocument()
        {
            // Title is the only info field set. The "basicAuth" key must match the reference Id
            // used in CreateSecurityScheme; otherwise operation security entries point at a scheme
            // that does not exist.
            return new OpenApiDocument()
            {
                Info = new OpenApiInfo()
                {
                    Title = "Pelrobex WebAPI"
                },
                Paths = await GeneratePaths(),
                Components = new OpenApiComponents()
                {
                    SecuritySchemes = new Dictionary<string, OpenApiSecurityScheme>
                    {
                        ["basicAuth"] = new OpenApiSecurityScheme()
                        {
                            Name = "Authorization",
                            Type = SecuritySchemeType.Http,
                            Scheme = "Basic",
                            In = ParameterLocation.Header,
                        }
                    }
                }
            };
        }

        public async Task<OpenApiPaths> GeneratePaths()
        {
            var result = new OpenApiPaths();
            // Endpoints are ordered by route so the output is stable across runs. Two endpoints
            // sharing a route leave one error entry for that route.
            foreach (var endpoint in _endpoints.OrderBy(e => e.Route))
            {
                await AddSinglePath(result, endpoint);
            }

            return result;
        }


        private async Task AddSinglePath(OpenApiPaths result, HttpListenerEndpointDto endpoint)
        {
            try
            {
                // CreatePath is awaited before Add runs, so a failure inside it is caught below
                // and never leaves a half-built entry in the result.
                result.Add(endpoint.Route, await CreatePath(endpoint));
            }
            catch (Exception e)
            {
                // If the catch is reached because the route was already present, the error entry
                // replaces the existing entry for that route.
                var item = CreateErroneousPath(endpoint, e);
                result[endpoint.Route] = item;
            }
        }

        private static OpenApiPathItem CreateErroneousPath(HttpListenerEndpointDto endpoint, Exception ex)
        {
            // The error entry is reported as a GET operation whatever the endpoint's method. It
            // carries the exception message in both descriptions and the full exception text,
            // stack trace included, in the summary. For route "/orders" the operation id becomes
            // "Error_/orders".
            return new OpenApiPathItem()
            {
                Description = "Error generating path for " + endpoint.Route + " - " + ex.Message,
                Operations = new Dictionary<OperationType, OpenApiOperation>
                {
                    {OperationType.Get, new OpenApiOperation()
                        {
                            Description = "Error generating operation for " + endpoint.Route + " - " + ex.Message,
                            OperationId = "Error_" + endpoint.Route,
                            Summary = ex.ToString(),
                        }
                    }
                }
            };
        }

        public async Task<OpenApiPathItem> CreatePath(HttpListenerEndpointDto httpListenerEndpoint)
        {
            // GetOperationType is evaluated before CreateOperation in this initializer, so an
            // unsupported HTTP method throws before any job definition is loaded. Each path item
            // holds exactly one operation.
            OpenApiPathItem result = new OpenApiPathItem()
            {
                Description = httpListenerEndpoint.Description,

                Operations = new Dictionary<OperationType, OpenApiOperation>
                {
                    {GetOperationType(httpListenerEndpoint), await CreateOperation(httpListenerEndpoint)}
                }
            };
            return result;
        }

        public async Task<OpenApiOperation> CreateOperation(HttpListenerEndpointDto httpListenerEndpoint)
        {
            // An endpoint without a JobId gets no summary, no request body and an empty success
            // response.
            var jobDef = string.IsNullOrEmpty(httpListenerEndpoint.JobId)
                ? null
                : await _jobDefinitionLoader.OpenJobDefinition(httpListenerEndpoint.JobId);
            // Only one response is documented, keyed by the status code as text. A null
            // ResultHttpStatusCode gives "200", and a value of 201 gives "201".
            var successfulResponseCode = (httpListenerEndpoint.ResultHttpStatusCode ?? 200).ToString();
            var result = new OpenApiOperation()
            {
                Description = $"{httpListenerEndpoint.HttpMethod}-{httpListenerEndpoint.HttpListenerEndpointId}",
                OperationId = $"{httpListenerEndpoint.HttpMethod}-{httpListenerEndpoint.HttpListenerEndpointId}",
                Responses = new OpenApiResponses()
                {
                    [successfulResponseCode] = jobDef == null ? new OpenApiResponse() : CreateResponse(jobDef)
                },
                RequestBody = httpListenerEndpoint.HttpMethod == HttpMethod.GET ? null : CreateRequest(jobDef),
                Summary = jobDef?.Comment
            };
            // Anonymous endpoints carry no security requirement. All other endpoints require Basic
            // auth with an empty scope list, since Basic schemes have no scopes.
            if (!httpListenerEndpoint.AllowAnonymous)
            {
                var securityRequirement = new OpenApiSecurityRequirement();
                securityRequirement.Add(CreateSecurityScheme(httpListenerEndpoint), new List<string>());
                result.Security.Add(securityRequirement);
            }

            return result;
        }

        public OpenApiSecurityScheme CreateSecurityScheme(HttpListenerEndpointDto httpListenerEndpoint)
        {
            // Because Reference is set, the serializer writes a $ref to the "basicAuth" entry
            // under components instead of these inline fields.
            return new OpenApiSecurityScheme()
            {
                Name = "Authorization",
                Type = SecuritySchemeType.Http,
                Scheme = "Basic",
                In = ParameterLocation.Header,
                Reference = new OpenApiReference()
                {
                    Type = ReferenceType.SecurityScheme,
                    Id = "basicAuth"
                },
            };
        }

        

        public OpenApiRequestBody CreateRequest(JobDefinition.JobDefinition jobDef)
        {
            try
            {
                if (jobDef == null) return null;
                // The root transform is the first one whose parent is the empty string, and only
                // that tree is searched.
                var rootTransform = jobDef.TransformsByParent(string.Empty).FirstOrDefault();
                var readBodyTransform = GetTransformForBodyRead(rootTransform);
                if (readBodyTransform == null) return null;
                var generator = new RequestSchemaGenerator();
                return generator.CreateBody(readBodyTransform);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Matches a Processing transform on an HttpEndpoint IO controller whose subtype is
        /// REQUEST_READ_BODY. The current node is checked before its children.
        /// </summary>
        private TransformDefinition GetTransformForBodyRead(TransformDefinition currentDefinition)
        {
            if (currentDefinition == null) return null;
            if (currentDefinition.TransformType == TransformTypes.Processing
                && currentDefinition.IOController.Type == IOControllerType.HttpEndpoint
                && currentDefinition.TransformSubType == (int)HttpEndpointTransformType.REQUEST_READ_BODY)
            {
                return currentDefinition;
            }

            foreach (var childrenTransform in currentDefinition.ChildrenTransforms)
            {
                return GetTransformForBodyRead(childrenTransform);
            }

            return null;
        }

        public OpenApiResponse CreateResponse(JobDefinition.JobDefinition jobDef)
        {
            

            // Returns null both for a missing job and for a job without a write-body transform.
            // CreateOperation only calls this method with a non-null job.
            if (jobDef == null) return null;
            var rootTransform = jobDef.TransformsByParent(string.Empty).FirstOrDefault();
            var writeTransform = GetTransformForResponse(rootTransform);
            if (writeTransform == null) return null;
            var generator = new ResponseSchemaGenerator();
            return generator.CreateBody(writeTransform);
        }

        /// <summary>
        /// Counterpart of GetTransformForBodyRead for responses: it matches a DataWrite transform
        /// on an HttpEndpointResponse controller whose subtype is RESPONSE_WRITE_BODY.
        /// </summary>
        private TransformDefinition GetTransformForResponse(TransformDefinition currentDefinition)
        {
            if (currentDefinition == null) return null;
            if (currentDefinition.TransformType == TransformTypes.DataWrite
                && currentDefinition.IOController.Type == IOControllerType.HttpEndpointResponse
                && currentDefinition.TransformSubType == (int)HttpEndpointResponseTransformType.RESPONSE_WRITE_BODY)
            {
                return currentDefinition;
            }

            foreach (var childrenTransform in currentDefinition.ChildrenTransforms)
            {
                return GetTransformForResponse(childrenTransform);
            }

            return null;
        }

        /// <summary>
        /// Only GET, PUT and POST are supported. Any other method throws, and AddSinglePath turns
        /// that into an error entry for the route.
        /// </summary>
        private OperationType GetOperationType(HttpListenerEndpointDto httpListenerEndpoint)
        {
            switch (httpListenerEndpoint.HttpMethod)
            {
                case HttpMethod.GET:
                    return OperationType.Get;
                case HttpMethod.PUT:
                    return OperationType.Put;
                case HttpMethod.POST:
                    return OperationType.Post;
                default:
                    throw new Exception("GetOperationType");
            }
        }
    }
}
