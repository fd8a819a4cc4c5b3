/*
 * Serializable command that carries an endpoint id and the web users to save as permitted for it,
 * answered with a bool; it also implements IPersistableRequest. The user sequence is stored by
 * reference and is enumerated only when a handler reads it.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class SavePermittedWebUsersCommand : IRequest<bool>, IPersistableRequest
  {
    public SavePermittedWebUsersCommand(string httpEndpointId, IEnumerable<PermittedWebUserDto> permittedWebUsers)
    {
      HttpEndpointId = httpEndpointId;
      PermittedWebUsers = permittedWebUsers;
    }
    
    public string HttpEndpointId { get; set; }
    public IEnumerable<PermittedWebUserDto> PermittedWebUsers { get; }
  }
}
