/*
 * Keeps the pending OAuth connector request id and its settings record in session under one fixed
 * key, shared by the setup and result pages.
 */
using System;
using Pelrobex.Data.Repository.OAuth;

namespace Pelrobex.IManWebUI.Setup
{
    [Serializable]
    public class OAuthViewstateModel
    {
        public Guid RequestId { get; set; }

        public OAuthDto OAuth { get; set; }
    }
    public class OAuthAuthorisationModel
    {
        private const string VIEWSTATE_VAR_SYS_AUTH_ID = "OAuthConnectorAuthorisation";

        /// <summary>
        /// The cast throws if another type is stored under this key.
        /// </summary>
        public static OAuthViewstateModel Instance
        {
            get => (OAuthViewstateModel)HttpSessionHelper.GetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID);

            set => HttpSessionHelper.SetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID, value);
        }
    }
}
