/*
 * Parameterless, serializable request that asks for all endpoints together with their users and
 * custom property sets.
 */
using System;
using System.Collections.Generic;
using MediatR;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class GetAllWithPropertiesAndUsersRequest : IRequest<IEnumerable<Model.HttpListenerEndpoints.HttpListenerEndpointDto>>
  {
  }
}
