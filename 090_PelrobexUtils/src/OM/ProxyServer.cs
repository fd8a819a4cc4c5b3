/*
 * Loads one proxy server's settings from a database table by id and exposes them read-only. The
 * constructor queries for the id, takes the first row and passes it to SetFields. SetFields trims
 * each text column and converts the type, port and protocol from text. The password stays in its
 * stored form and is decrypted each time Password is read.
 */
using System;
using System.Data;
using Pelrobex.Resources;

namespace Pelrobex.Utils.OM
{
    public class ProxyServer
    {
        private string _description;
        private string _domain;
        private ProxyServerType _eProxyType;
        private string _hostname;
        private string _password;
        private int _port;
        private int _protocolType;
        private string _proxyId;
        private string _userId;

        public ProxyServer(string proxyId)
        {
            var pelrobexData = new PelrobexDataUtils();
            var proxyDetail = pelrobexData.RetrieveTable(GlobalResources.PROXY_TABLE + " where " + GlobalResources.PROXY_TABLE_PROXY_ID +
                                                           " ='" + EscapeSqlValue(proxyId) + "'");
            // Only the first matching row is used; an unknown id throws instead of leaving empty
            // settings.
            if (proxyDetail.Rows.Count > 0)
            {
                var row = proxyDetail.Rows[0];
                SetFields(row, proxyId);
            }
            else
                throw new Exception(string.Format(UtilsRsrc.INVALID_PROXY_SERVER, proxyId));
        }

        public string ProxyId
        {
            get { return _proxyId; }
        }

        public string Description
        {
            get { return _description; }
        }

        public ProxyServerType ProxyServerType
        {
            get { return _eProxyType; }
        }

        public string HostName
        {
            get { return _hostname; }
        }

        public int Port
        {
            get { return _port; }
        }

        public string Domain
        {
            get { return _domain; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        public string Password
        {
            // Decryption runs on every read, so the field keeps the stored form and the clear text
            // is never cached.
            get { return Encryption.DecryptString(_password, string.Empty); }
        }

        public int ProtocolType
        {
            get { return _protocolType; }
        }

        /// <summary>
        /// Being public, this can also refill an existing object from another row; the id comes
        /// from the argument, not from the row.
        /// </summary>
        public void SetFields(DataRow row, string proxyId)
        {
            _proxyId = proxyId;
            _description = row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_DESC).Trim();
            _eProxyType = Converter.ConvertTo<ProxyServerType>(row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_TYPE).Trim());
            _hostname = row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_HOSTNAME).Trim();
            // Port and protocol are stored as text and converted to int here, after trimming.
            _port = Converter.ConvertTo<int>(row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_PORT).Trim());
            _userId = row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_USER).Trim();
            _password = row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_PASS).Trim();
            _protocolType = Converter.ConvertTo<int>(row.Field<string>(GlobalResources.PROXY_TABLE_PROXY_PROTO_TYPE).Trim());
        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
