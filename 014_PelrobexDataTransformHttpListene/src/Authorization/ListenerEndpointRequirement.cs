using Microsoft.AspNetCore.Authorization;

namespace Pelrobex.Data.Transform.HttpListener.Authorization;

/*
 *  Marker requirement, the real decision is made in the handler.
 */
public class ListenerEndpointRequirement : IAuthorizationRequirement
{
}
