using System;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// DTO Class for Mail Server entity
    /// </summary>
    public class MailServerDTO : IMailServer
    {
        /// <summary>
        /// Short name for the email server
        /// </summary>
        public string EmailId { get; set; }

        /// <summary>
        /// Description/Long name
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Host name - can be either the IP or the domain name of the email server
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// User name to login
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password to login with
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Whether to use SSL when communicating with server
        /// </summary>
        public bool SSL { get; set; }

        /// <summary>
        /// Whether to use transport level security when communicating with server
        /// </summary>
        public bool TLS { get; set; }

        /// <summary>
        /// Port to communicate to host via
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// To prevent record from being updated by another person if value has changed
        /// </summary>
        public Byte[] Version { get; set; }
    }
}
