/*
 * Serializable request naming an endpoint and whether to list its linked users (true) or the users
 * not linked to it (false). Only the endpoint id can be reassigned after construction.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class PermittedWebUsersRequest : IRequest<IEnumerable<PermittedWebUserDto>>
  {
    public PermittedWebUsersRequest(string httpEndpointId, bool selectedUsers)
    {
      HttpEndpointId = httpEndpointId;
      SelectedUsers = selectedUsers;
    }

    public string HttpEndpointId { get; set; }
    public bool SelectedUsers { get; }    
  }
}
