/*
 * Defines key names for a WCF binding's settings and creates HTTP requests. The names cover
 * timeouts, buffer and message sizes, encodings, security settings and reader quotas. Security and
 * reader-quota keys use dotted paths, such as "Security.Transport.ClientCredentialType", which
 * follow the nested properties of the binding.
 */
using System.Net.Sockets;
using System.Net;
using System.ServiceModel;
using System.Diagnostics.Contracts;
using System.Security.Cryptography.X509Certificates;
namespace Pelrobex.Utils
{
    public class NetUtil
    {
        private const string CONF_CLOSE_TIMEOUT = "CloseTimeout";
        private const string CONF_OPEN_TIMEOUT = "OpenTimeout";
        private const string CONF_RECV_TIMEOUT = "ReceiveTimeout";
        private const string CONF_SEND_TIMEOUT = "SendTimeout";

        private const string CONF_ALLOW_COOKIES = "AllowCookies";
        private const string CONF_BYPASS_PXY_LCL = "BypassProxyOnLocal";
        private const string CONF_HOSTNAME_COMPARISON = "HostNameComparisonMode";
        private const string CONF_MAX_BUF_SZ = "MaxBufferSize";
        private const string CONF_MAX_BUF_POOL_SZ = "MaxBufferPoolSize";
        private const string CONF_MAX_RECV_SZ = "MaxReceivedMessageSize";
        private const string CONF_MSG_ENC = "MessageEncoding";
        private const string CONF_TXT_ENX = "TextEncoding";
        private const string CONF_TFR_MODE = "TransferMode";

        private const string CONF_SEC_MODE = "Security.Mode";
        private const string CONF_SEC_TRN_CRED_TYPE = "Security.Transport.ClientCredentialType";
        private const string CONF_SEC_TRN_RLM = "Security.Transport.Realm";
        private const string CONF_SEC_MSG_CRED_TYPE = "Security.Message.ClientCredentialType";

        private const string CONF_RDR_MAX_DEPTH = "ReaderQuotas.MaxDepth";
        private const string CONF_RDR_MAX_STR_LEN = "ReaderQuotas.MaxStringContentLength";
        private const string CONF_RDR_MAX_ARR_LEN = "ReaderQuotas.MaxArrayLength";
        private const string CONF_RDR_MAX_BYT_READ = "ReaderQuotas.MaxBytesPerRead";
        private const string CONF_RDR_MAX_TAB_CHR_CNT = "ReaderQuotas.MaxNameTableCharCount";

        /// <summary>
        /// WebRequest.Create chooses the request type from the URI scheme, so the cast holds for
        /// http and https URIs but throws InvalidCastException for others such as ftp or file.
        /// </summary>
        public static HttpWebRequest CreateRequest(string uri, string proxyId)
        {
            return (HttpWebRequest)HttpWebRequest.Create(uri);
        }
    }
}
