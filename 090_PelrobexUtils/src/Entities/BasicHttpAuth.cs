/*
 * Holds the stored settings for one HTTP basic authentication set-up as a CRUD domain object:
 * whether to use user and password, the credentials, header name and prefix, additional tokens, a
 * test URL and a version value. Both constructors apply the same defaults, and BasicAuthId is the
 * only type-specific signature property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class BasicHttpAuth : CRUDDomainObject<BasicHttpAuth>
    {
        #region Private Const Variables

        /// <summary>
        /// Default for HeaderToken; PREFIX_VALUE is the matching default for AuthenticationPrefix.
        /// </summary>
        private const string AUTH_VALUE = "Authorization";
        private const string PREFIX_VALUE = "Basic";
        private const bool USE_USER_PASS = true;

        #endregion

        #region Public Properties

        public virtual string BasicAuthId { get; set; }

        public virtual string Description { get; set; }

        public virtual bool UseUserPass { get; set; }

        public virtual string UserId { get; set; }

        public virtual string Password { get; set; }

        public virtual string HeaderToken { get; set; }

        public virtual string AuthenticationPrefix { get; set; }

        public virtual string AdditionalTokens { get; set; }

        public virtual string TestUrl { get; set; }

        public virtual byte[] Version { get; set; }

        #endregion

        #region Contructors

        public BasicHttpAuth()
        {
            Initialise();
        }

        public BasicHttpAuth(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// BasicAuthId is looked up by name, so renaming that property without changing this string
        /// puts a null entry in the list.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo>()
            {
                GetType().GetProperty("BasicAuthId")
            };
        } 

        #endregion

        #region Private Methods

        /// <summary>
        /// BasicAuthId and Version stay null; every other string starts empty or with a header
        /// default, and UseUserPass starts true.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            UseUserPass = USE_USER_PASS;
            UserId = string.Empty;
            Password = string.Empty;
            HeaderToken = AUTH_VALUE;
            AuthenticationPrefix = PREFIX_VALUE;
            AdditionalTokens = string.Empty;
            TestUrl = string.Empty;
        }

        #endregion
    }
}
