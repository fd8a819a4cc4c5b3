/*
 * Holds one session's mail OAuth settings and token state under a fixed session key, so the setup
 * and result pages share it across the browser redirect.
 */
using System;
using System.Web;

namespace Pelrobex.IManWebUI.Setup
{
    [Serializable]
    public class MailOAuthViewstateModel
    {
        public string EmailId { get; set; }

        public string Description { get; set; }

        public Guid RequestId { get; set; }

        public string TennantId { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string Scope { get; set; }

        public string RefreshToken { get; set; }

        public string AccessToken { get; set; }

        public string TokenExpiry { get; set; }

        public MailOAuthStatus Status { get; set; }
    }
    public class MailOAuthModel
    {
        private const string VIEWSTATE_VAR_SYS_AUTH_ID = "MailOAuthViewstate";

        /// <summary>
        /// Reads and writes the session slot directly. The cast throws InvalidCastException if
        /// another type is stored under this key.
        /// </summary>
        public static MailOAuthViewstateModel Instance
        {
            get => (MailOAuthViewstateModel)HttpSessionHelper.GetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID);

            set => HttpSessionHelper.SetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID, value);
        }
    }
}
