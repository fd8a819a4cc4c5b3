/*
 * Gives typed access to the system connector authorisation state kept in session under a fixed
 * key.
 */
using System;
using Pelrobex.Data.Repository.SystemConnectors;

namespace Pelrobex.IManWebUI.Setup
{
    // SystemConnectorAuthViewstateModel: the fuller copy (with ConnectorAuthorise) is built, in ConnectorAuthorisationSetup.aspx.cs
    public class ConnectorAuthorisationModel
    {
        private const string VIEWSTATE_VAR_SYS_AUTH_ID = "SystemConnectorAuthorisation";

        /// <summary>
        /// The getter casts whatever the session holds, so storing any other type under this key
        /// makes reads throw.
        /// </summary>
        public static SystemConnectorAuthViewstateModel Instance
        {
            get => (SystemConnectorAuthViewstateModel)HttpSessionHelper.GetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID);

            set => HttpSessionHelper.SetSessionVariable(VIEWSTATE_VAR_SYS_AUTH_ID, value);
        }
    }
}
