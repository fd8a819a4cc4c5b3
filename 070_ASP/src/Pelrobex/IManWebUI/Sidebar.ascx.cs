/*
 * Logs the user out of the sidebar. The logout handler records the current user's name on a logout
 * message, signs out the application cookie and sends the message through the mediator, blocking
 * until it is handled. If anything fails, an error log request is sent instead. A closing sign-out
 * runs whenever the request is still authenticated.
 */
using System;
using System.Reflection;
using System.Web;
using MediatR;
using Microsoft.AspNet.Identity;
using Pelrobex.Data.Model;
using Pelrobex.InternalServices.MetaData.Client.Messages.Models;
using Pelrobex.InternalServices.MetaData.Client.Messages.Queries;
using Pelrobex.IManWeb;

namespace Pelrobex.IManWebUI
{
    public partial class Sidebar : System.Web.UI.UserControl
    {
        public bool IsCollapsed { get; set; }

        public LogoutModel LogoutModel { get; set; } = new LogoutModel();

        protected void Logout_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Captured before sign-out so the logout message names the user being logged out.
                LogoutModel.ProfileName = Page.User.Identity.Name;
                OweinHelper.CurrentContext.Authentication.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
                
                MediatorAutoFac.CurrentMediator.Send(LogoutModel).Wait();
            }
            catch (Exception ex)
            {
                MediatorAutoFac.CurrentMediator.Send(new LogErrorRequest
                {
                    Message = ex.Message,
                    Exception = ex.ToString(),
                    Source = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    Level = "ERROR2",
                    SessionId = SessionTracker.Id,
                    TimeStamp = DateTime.Now
                }).Wait();
            }
            finally
            {
                // IsAuthenticated reflects the incoming request, so this sign-out also runs after
                // a successful one and covers an exception thrown before the first sign-out.
                if (HttpContext.Current.Request.IsAuthenticated)
                {
                    Context.GetOwinContext().Authentication.SignOut(
                        DefaultAuthenticationTypes.ApplicationCookie);
                }
            }
        }
    }
}
