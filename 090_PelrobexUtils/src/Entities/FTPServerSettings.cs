/*
 * Persistable connection settings for an FTP, FTPS or SFTP server, identified by FTPId. The record
 * only stores values: the connection type and the SSL, ImplicitSSL and SSH flags are independent
 * fields, so a consumer has to read them together to decide how to connect. Both constructors run
 * Initialise, which gives every string an empty value rather than null and sets both timeouts to
 * 10.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class FTPServerSettings : CRUDDomainObject<FTPServerSettings>
    {

        #region Constructors

        public FTPServerSettings()
        {
            Initialise();
        }

        public FTPServerSettings(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        [Description("FTP Id")]
        public virtual string FTPId { get; set; }

        [Description("FTP description.")]
        public virtual string Description { get; set; }

        [Description("Address/Host Server of the sFTP/FTP/FTPS.")]
        public virtual string Address { get; set; }

        [Description("User name/Account of the sFTP/FTP/FTPS.")]
        public virtual string UserName { get; set; }

        [Description("User Password/SSH Key Password of the sFTP/FTP/FTPS.")]
        public virtual string Password { get; set; }

        /// <summary>
        /// Holds the private key text itself as a string, and it defaults to empty.
        /// </summary>
        [Description("SSH Private Key string of the sFTP.")]
        public virtual string SSHPrivateKey { get; set; }

        [Description("Signify the connection type; Plain FTP/FTP with SSL/FTP with SSH SFTP.")]
        public virtual FTPConnectionType ConnectionType { get; set; }

        [Description("Signify whether to use secure connection, i.e. explicit SSL.")]
        public virtual bool SSL { get; set; }

        [Description("Signify whether to use secure connection, i.e. implicit SSL.")]
        public virtual bool ImplicitSSL { get; set; }

        [Description("Signify whether io SFTP; ssh key will be added")]
        public virtual bool SSH { get; set; }

        [Description("The FTP port number; (default 21 for SSL)")]
        public virtual int Port { get; set; }
        
        /// <summary>
        /// The code does not state units, and both timeouts default to the plain number 10.
        /// </summary>
        [Description("Length of time to allow for initial connection; (default 10).")]
        public virtual int ConnectTimeOut { get; set; }

        [Description("Length of time to allow for inactivity when performing commands; (default 10).")]
        public virtual int IdleTimeOut { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // FTPId is the sole signature property. Initialise sets it to empty, so two unsaved
            // settings objects both carry an empty FTPId until each is assigned one.
            return new[]
             {
               GetType().GetProperty("FTPId")
            };
        }

        /// <summary>
        /// Fills the defaults. ConnectionType starts as Passive while SSL, ImplicitSSL and SSH all
        /// start false, so these flags do not follow from the connection type.
        /// </summary>
        private void Initialise()
        {
            // FTPId starts as empty text rather than null, unlike the string ids of the other
            // entities in these files.
            FTPId = String.Empty;
            Description = String.Empty;
            Address = String.Empty;
            UserName = String.Empty;
            Password = String.Empty;
            SSL = false;
            ImplicitSSL = false;
            SSH = false;
            SSHPrivateKey = String.Empty;
            Port = 0;
            ConnectTimeOut = 10;
            IdleTimeOut = 10;
            ConnectionType = FTPConnectionType.Passive;
        }
    }
}
