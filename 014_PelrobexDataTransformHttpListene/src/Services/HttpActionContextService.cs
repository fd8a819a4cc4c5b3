/*
 * Answers two attribute questions about the action being run: whether anonymous access is allowed
 * and whether static credentials are to be used.
 */
using System.Linq;
using Pelrobex.Data.Transform.HttpListener.Authentication.Attributes;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class HttpActionContextService : IHttpActionContextService
    {
        public bool IsAllowAnonymousAuth(HttpActionContext actionContext)
        {
            HttpActionDescriptor actionDescriptor = actionContext.ActionDescriptor;
            // The attribute on either the action or its controller is enough, so a
            // controller-level mark covers every action in it.
            return actionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any() ||
                   actionDescriptor.ControllerDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any();
        }

        public bool IsUseStaticCredentials(HttpActionContext actionContext)
        {
            HttpActionDescriptor actionDescriptor = actionContext.ActionDescriptor;
            return actionDescriptor.GetCustomAttributes<StaticCredentialsAttribute>().Any() ||
                   actionDescriptor.ControllerDescriptor.GetCustomAttributes<StaticCredentialsAttribute>().Any();
        }
    }
}
