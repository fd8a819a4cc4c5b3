/*
 * Builds a WCF BasicHttpBinding for an endpoint. The security mode is first chosen from the URI
 * scheme: None for http and Transport for https. Binding, security and reader-quota properties are
 * then overridden from named settings in a ConfigurationFile. Most settings go through
 * SetSettingFromConfig, which writes a property found by name only when the setting exists and the
 * property is writable. Because settings are applied in order, a configured Security.Mode replaces
 * the scheme-based choice. Every failure while reading, converting or assigning a setting is
 * swallowed, leaving the binding's existing value.
 */
using System;
using System.ServiceModel;
using System.Text;
using RU = Pelrobex.Utils;

namespace Pelrobex.Connectors.SageX3
{
    public class SageX3NetUtil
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
        /// <summary>
        /// Dotted keys only name entries in the configuration file; the target object and property
        /// name are passed separately to SetSettingFromConfig.
        /// </summary>
        private const string CONF_SEC_MODE = "Security.Mode";
        private const string CONF_SEC_TRN_CRED_TYPE = "Security.Transport.ClientCredentialType";
        private const string CONF_SEC_TRN_RLM = "Security.Transport.Realm";
        private const string CONF_SEC_MSG_CRED_TYPE = "Security.Message.ClientCredentialType";
        private const string CONF_RDR_MAX_DEPTH = "ReaderQuotas.MaxDepth";
        private const string CONF_RDR_MAX_STR_LEN = "ReaderQuotas.MaxStringContentLength";
        private const string CONF_RDR_MAX_ARR_LEN = "ReaderQuotas.MaxArrayLength";
        private const string CONF_RDR_MAX_BYT_READ = "ReaderQuotas.MaxBytesPerRead";
        private const string CONF_RDR_MAX_TAB_CHR_CNT = "ReaderQuotas.MaxNameTableCharCount";

		public static BasicHttpBinding CreateHttpBinding(
            RU.ConfigurationFile configurationFile, string proxyId, EndpointAddress endpointAddress)
		{
			var binding = new BasicHttpBinding();

			// A scheme other than http or https leaves the binding's default security mode.
			if (endpointAddress.Uri.Scheme == Uri.UriSchemeHttp)
				binding.Security.Mode = BasicHttpSecurityMode.None;
			
			if (endpointAddress.Uri.Scheme == Uri.UriSchemeHttps)
				binding.Security.Mode = BasicHttpSecurityMode.Transport;

            // For top-level binding properties the configuration key and the property name are the
            // same string.
            SetSettingFromConfig<TimeSpan>(
                binding, CONF_CLOSE_TIMEOUT, configurationFile, CONF_CLOSE_TIMEOUT);

            SetSettingFromConfig<TimeSpan>(
                binding, CONF_OPEN_TIMEOUT, configurationFile, CONF_OPEN_TIMEOUT);

            SetSettingFromConfig<TimeSpan>(
                binding, CONF_RECV_TIMEOUT, configurationFile, CONF_RECV_TIMEOUT);

            SetSettingFromConfig<TimeSpan>(
                binding, CONF_SEND_TIMEOUT, configurationFile, CONF_SEND_TIMEOUT);

            SetSettingFromConfig<bool>(
                binding, CONF_ALLOW_COOKIES, configurationFile, CONF_ALLOW_COOKIES);

            SetSettingFromConfig<bool>(
                binding, CONF_BYPASS_PXY_LCL, configurationFile, CONF_BYPASS_PXY_LCL);

            SetSettingFromConfig<int>(
                binding, CONF_MAX_BUF_SZ, configurationFile, CONF_MAX_BUF_SZ);

            SetSettingFromConfig<long>(
                binding, CONF_MAX_BUF_POOL_SZ, configurationFile, CONF_MAX_BUF_POOL_SZ);

            SetSettingFromConfig<long>(
                binding, CONF_MAX_RECV_SZ, configurationFile, CONF_MAX_RECV_SZ);

            SetSettingFromConfig<WSMessageEncoding>(
                binding, CONF_MSG_ENC, configurationFile, CONF_MSG_ENC);

            // TextEncoding is set directly because the configured name must go through
            // Encoding.GetEncoding, for example "utf-8". An unrecognised name throws, which is
            // caught, and the encoding stays as it was.
            if (configurationFile.HasSetting(CONF_TXT_ENX))
            {
                try
                {
                    binding.TextEncoding =
                        Encoding.GetEncoding(
                            configurationFile.ConfigurationSetting<string>(CONF_TXT_ENX));
                }
                catch (MissingMethodException)
                {
                }
                catch (Exception)
                {
                }
            }

            SetSettingFromConfig<TransferMode>(
                binding, CONF_TFR_MODE, configurationFile, CONF_TFR_MODE);

            // Applied after the scheme check above, so a configured Security.Mode overrides the
            // mode taken from the URI.
            SetSettingFromConfig<BasicHttpSecurityMode>(
                binding.Security, "Mode", configurationFile, CONF_SEC_MODE);

            SetSettingFromConfig<HttpClientCredentialType>(
                binding.Security.Transport, "ClientCredentialType", configurationFile, CONF_SEC_TRN_CRED_TYPE);

            SetSettingFromConfig<string>(
                binding.Security.Transport, "Realm", configurationFile, CONF_SEC_TRN_RLM);

            SetSettingFromConfig<BasicHttpMessageCredentialType>(
                binding.Security.Message, "ClientCredentialType", configurationFile, CONF_SEC_MSG_CRED_TYPE);

            SetSettingFromConfig<int>(
                binding.ReaderQuotas, "MaxDepth", configurationFile, CONF_RDR_MAX_DEPTH);

            SetSettingFromConfig<int>(
                binding.ReaderQuotas, "MaxStringContentLength", configurationFile, CONF_RDR_MAX_STR_LEN);

            SetSettingFromConfig<int>(
                binding.ReaderQuotas, "MaxArrayLength", configurationFile, CONF_RDR_MAX_ARR_LEN);

            SetSettingFromConfig<int>(
                binding.ReaderQuotas, "MaxBytesPerRead", configurationFile, CONF_RDR_MAX_BYT_READ);

            SetSettingFromConfig<int>(
                binding.ReaderQuotas, "MaxNameTableCharCount", configurationFile, CONF_RDR_MAX_TAB_CHR_CNT);

            return binding;
		}

        /// <summary>
        /// Reads the setting as T and assigns it by reflection to the named public property of
        /// setObject. Any exception from reading, converting or assigning is caught and ignored, so
        /// the property keeps its value.
        /// </summary>
        private static void SetSettingFromConfig<T>(
            object setObject, string propertyName,
            RU.ConfigurationFile configFile, string configFileSetting)
        {
            if (configFile.HasSetting(configFileSetting))
            {
                try
                {
                    // A misspelled property name gives null and is skipped without error, as is a
                    // read-only property.
                    var prop = setObject.GetType().GetProperty(propertyName);
                    if (prop != null && prop.CanWrite)
                    {
                        prop.SetValue(
                            setObject, configFile.ConfigurationSetting<T>(configFileSetting), null);
                    }
                }
                catch (MissingMethodException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (Exception)
                {
                }
            }
        }
	}
}
