/*
 * Persistable connection settings for a source system: credentials, connection string, company,
 * connector type, an optional custom assembly and version, JSON options, and authorisation tokens.
 * The parameterless constructor runs Initialise, and the session-builder constructor chains to it,
 * so both paths set the same empty-string defaults.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class SystemConnector : CRUDDomainObject<SystemConnector>
    {

        #region Constructors

        public SystemConnector()
        {
            Initialise();
        }

        public SystemConnector(ISessionBuilder sessionBuilder)
            : this()
        {
        }

        #endregion

        #region Properties   
        
        [Description("Primary Key")]
        public virtual string Id { get; set; }

        [Description("Source Description")]
        public virtual string Descrption { get; set; }

        [Description("Source User Id")]
        public virtual string UserId { get; set; }

        [Description("Source User Password")]
        public virtual string Password { get; set; }

        [Description("Source Database Connection String")]
        public virtual string ConnectionString { get; set; }

        [Description("Source CompanyId")]
        public virtual string CompanyId { get; set; }

        [Description("Source CompanyId")]
        public virtual eSystemTypeEnum ConnectorType 
        { get; set; }

        [Description("Source CompanyId")]
        public virtual string CustomAssembly { get; set; }

        [Description("Source CompanyId")]
        public virtual string ConnectorVersion { get; set; }

        /// <summary>
        /// A JSON array of key/value strings according to its description. This class stores the
        /// text only, and it starts empty.
        /// </summary>
        [Description("JSON serialised options field;array of string key/values")]
        public virtual string Options { get; set; }

        /// <summary>
        /// AuthToken and RefreshToken hold token text directly, while AuthorisationId names a
        /// separate authorisation record by its unique id. All three start empty.
        /// </summary>
        [Description("Authorisation token")]
        public virtual string AuthToken { get; set; }

        [Description("Authorisation refresh token")]
        public virtual string RefreshToken { get; set; }

        [Description("Unique Id of Associated authorisation object")]
        public virtual string AuthorisationId { get; set; }

        [Description("Record Version")]
        public virtual byte[] Version { get; set; }

        protected override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Id is the sole signature property, and it stays null until assigned because
            // Initialise skips it.
            return new[]
                {
                    GetType().GetProperty( "Id" )
                };
        }

        private void Initialise()
        {
            Descrption = string.Empty;
            UserId = string.Empty;
            Password = string.Empty;
            ConnectionString = string.Empty;
            CompanyId = string.Empty;
            CustomAssembly = string.Empty;
            ConnectorVersion = string.Empty;
            Options = string.Empty;
            AuthToken = String.Empty;
            RefreshToken = String.Empty;
            AuthorisationId = String.Empty;
        }

        #endregion
    }
}
