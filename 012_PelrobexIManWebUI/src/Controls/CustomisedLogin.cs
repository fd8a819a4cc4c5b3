/*
 * Login control that shows an authentication exception's message as its failure text and raises
 * the login-error event instead of letting it propagate.
 */
using System;

namespace Pelrobex.IManWebUI.Controls {
    public class CustomisedLogin : System.Web.UI.WebControls.Login {
        protected override void OnAuthenticate(System.Web.UI.WebControls.AuthenticateEventArgs e) {
            try {
                // Cleared so an earlier exception message does not linger.
                FailureText = string.Empty;
                base.OnAuthenticate(e);
            }
            catch (Exception ex) {
                FailureText = ex.Message;
                OnLoginError(EventArgs.Empty);
            }
        }
    }
}
