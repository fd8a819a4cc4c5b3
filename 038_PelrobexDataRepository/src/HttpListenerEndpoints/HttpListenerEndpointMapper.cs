/*
 * Converts between the endpoint entity and its DTO in both directions. Build(entity) copies the
 * scalar fields and the property set id, and BuildWithUsers extends that result with the full
 * property set and the mapped web users. Build(dto, set) creates a new entity, and BuildToUpdate
 * copies DTO fields onto an entity that is already loaded.
 */
using System.Linq;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public static class HttpListenerEndpointMapper
  {
    public static HttpListenerEndpointDto Build(HttpListenerEndpoint endpoint)
    {
      // Flat copy in which a null CustomPropertySet gives a null CustomPropertySetId through the
      // null-conditional operator.
      return new HttpListenerEndpointDto
      {
        HttpListenerEndpointId = endpoint.HttpListenerEndpointId,
        Description = endpoint.Description,
        HttpMethod = endpoint.HttpMethod,
        Route = endpoint.Route,
        SecondRoute = endpoint.SecondRoute,
        ErrorMessagePath = endpoint.ErrorMessagePath,
        HttpThrottleType = endpoint.HttpThrottleType,
        RequestPerSecond = endpoint.RequestPerSecond,
        ResultHttpStatusCode = endpoint.ResultHttpStatusCode,
        RequestTimeout = endpoint.RequestTimeout,
        AllowAnonymous = endpoint.AllowAnonymous,
        Trace = endpoint.Trace,
        DateCreated = endpoint.DateCreated,
        DateUpdated = endpoint.DateUpdated,
        DateDeleted = endpoint.DateDeleted,
        CustomPropertySetId = endpoint.CustomPropertySet?.CustomPropertySetId,
        JobId = endpoint.JobId
      };
    }
    
    /// <summary>
    /// Starts from the flat Build result, then adds the nested property set and the users, each
    /// user mapped with the given encryption provider.
    /// </summary>
    public static HttpListenerEndpointDto BuildWithUsers(HttpListenerEndpoint endpoint, IEncryptProvider encryptProvider)
    {
      var endpointDto = Build(endpoint);
      endpointDto.CustomPropertySet = 
        (endpoint.CustomPropertySet != null)
        ? CustomPropertySetMapper.Build(endpoint.CustomPropertySet, true)
        : null;
      
      // ToList runs the projection immediately, so every user is mapped before the DTO is
      // returned; an endpoint with no users yields an empty list.
      endpointDto.WebUsers = endpoint.WebUsers.Select(w => WebUserMapper.Build(w, encryptProvider)).ToList();
      return endpointDto;
    }

    /// <summary>
    /// Creates a new entity through the parameterless constructor, so the Initialise defaults apply
    /// first and the initializer then overwrites the listed fields. WebUsers stays the empty list
    /// and JobId stays empty, and the property set comes from the caller rather than from the DTO.
    /// </summary>
    public static HttpListenerEndpoint Build(HttpListenerEndpointDto endpoint, CustomPropertySet customPropertySet)
    {
      return new HttpListenerEndpoint
      {
        HttpListenerEndpointId = endpoint.HttpListenerEndpointId,
        Description = endpoint.Description,
        ErrorMessagePath = endpoint.ErrorMessagePath,
        Route = endpoint.Route,
        SecondRoute = endpoint.SecondRoute,
        HttpMethod = endpoint.HttpMethod,
        RequestTimeout = endpoint.RequestTimeout,
        ResultHttpStatusCode = endpoint.ResultHttpStatusCode,
        HttpThrottleType = endpoint.HttpThrottleType,
        RequestPerSecond = endpoint.RequestPerSecond,
        AllowAnonymous = endpoint.AllowAnonymous,
        Trace = endpoint.Trace,
        DateCreated = endpoint.DateCreated,
        DateUpdated = endpoint.DateUpdated,
        DateDeleted = endpoint.DateDeleted,
        CustomPropertySet = customPropertySet
      };
    }

    /// <summary>
    /// Mutates and returns the same entity instance rather than creating one. Fields not assigned
    /// here, such as the property set, JobId and users, keep their loaded values, and with
    /// DynamicUpdate only the columns whose values differ are written.
    /// </summary>
    public static HttpListenerEndpoint BuildToUpdate(HttpListenerEndpointDto endpointDto, HttpListenerEndpoint endpoint)
    {
      endpoint.HttpListenerEndpointId = endpointDto.HttpListenerEndpointId;
      endpoint.Description = endpointDto.Description;
      endpoint.ErrorMessagePath = endpointDto.ErrorMessagePath;
      endpoint.Route = endpointDto.Route;
      endpoint.SecondRoute = endpointDto.SecondRoute;
      endpoint.HttpMethod = endpointDto.HttpMethod;
      endpoint.RequestTimeout = endpointDto.RequestTimeout;
      endpoint.ResultHttpStatusCode = endpointDto.ResultHttpStatusCode;
      endpoint.HttpThrottleType = endpointDto.HttpThrottleType;
      endpoint.RequestPerSecond = endpointDto.RequestPerSecond;
      endpoint.AllowAnonymous = endpointDto.AllowAnonymous;
      endpoint.Trace = endpointDto.Trace;
      endpoint.DateCreated = endpointDto.DateCreated;
      endpoint.DateUpdated = endpointDto.DateUpdated;
      endpoint.DateDeleted = endpointDto.DateDeleted;
      return endpoint;
    }
  }
}
