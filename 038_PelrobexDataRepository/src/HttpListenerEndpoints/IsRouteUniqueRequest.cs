/*
 * Serializable request that wraps the DTO whose route, HTTP method and optional endpoint id the
 * uniqueness check reads.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class IsRouteUniqueRequest : IRequest<bool>
  {
    public IsRouteUniqueRequest(IsUniqueRouteDto requestDto)
    {
      RequestDto = requestDto;
    }

    public IsUniqueRouteDto RequestDto { get; }
  }
}
