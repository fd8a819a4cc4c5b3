/*
 * Answers the two attribute checks that both authentication filters run, in order, before looking
 * at endpoints.
 */
using System.Web.Http.Controllers;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IHttpActionContextService
    {
        bool IsAllowAnonymousAuth(HttpActionContext actionContext);
        bool IsUseStaticCredentials(HttpActionContext actionContext);
    }
}
