/*
 * Builds WCF BasicHttpBinding objects and HttpWebRequests, applying an optional proxy looked up by
 * id and optional binding settings from a ConfigurationFile. CreateHttpBinding first sets the
 * security mode from the endpoint's URI scheme. Each setting present in the file then overwrites a
 * binding property through SetSettingFromConfig, which sets properties by name through reflection.
 * CreateProxy is shared by the request and binding paths; on the binding path its result replaces
 * the process-wide WebRequest.DefaultWebProxy. CheckConnection is a separate reachability probe.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Text;

using Pelrobex.Utils.OM;

namespace Pelrobex.Utils
{
	/// <summary>
	/// NetUtil
	/// </summary>
	public class NetUtil
	{
		#region [ constants ]

		/// <summary>
		/// These are keys looked up in the ConfigurationFile. The top-level keys double as
		/// BasicHttpBinding property names, while the dotted keys are paired with explicit property
		/// names on sub-objects.
		/// </summary>
		private const string CONF_CLOSE_TIMEOUT						= "CloseTimeout";
		private const string CONF_OPEN_TIMEOUT						= "OpenTimeout";
		private const string CONF_RECV_TIMEOUT						= "ReceiveTimeout";
		private const string CONF_SEND_TIMEOUT						= "SendTimeout";
		private const string CONF_ALLOW_COOKIES						= "AllowCookies";
		private const string CONF_BYPASS_PXY_LCL					= "BypassProxyOnLocal";
		private const string CONF_HOSTNAME_COMPARISON				= "HostNameComparisonMode";
		private const string CONF_MAX_BUF_SZ						= "MaxBufferSize";
		private const string CONF_MAX_BUF_POOL_SZ					= "MaxBufferPoolSize";
		private const string CONF_MAX_RECV_SZ						= "MaxReceivedMessageSize";
		private const string CONF_MSG_ENC							= "MessageEncoding";
		private const string CONF_TXT_ENX							= "TextEncoding";
		private const string CONF_TFR_MODE							= "TransferMode";
		private const string CONF_SEC_MODE							= "Security.Mode";
		private const string CONF_SEC_TRN_CRED_TYPE					= "Security.Transport.ClientCredentialType";
		private const string CONF_SEC_TRN_RLM						= "Security.Transport.Realm";
		private const string CONF_SEC_MSG_CRED_TYPE					= "Security.Message.ClientCredentialType";
		private const string CONF_RDR_MAX_DEPTH						= "ReaderQuotas.MaxDepth";
		private const string CONF_RDR_MAX_STR_LEN					= "ReaderQuotas.MaxStringContentLength";
		private const string CONF_RDR_MAX_ARR_LEN					= "ReaderQuotas.MaxArrayLength";
		private const string CONF_RDR_MAX_BYT_READ					= "ReaderQuotas.MaxBytesPerRead";
		private const string CONF_RDR_MAX_TAB_CHR_CNT				= "ReaderQuotas.MaxNameTableCharCount";
		#endregion

		#region [ methods ]

		/// <summary>
		/// CreateRequest
		/// </summary>
		public static HttpWebRequest CreateRequest(string uri, string proxyId)
		{
			// The cast assumes an http or https URI; WebRequest.Create returns another request
			// type for other schemes, and the cast then throws InvalidCastException.
			HttpWebRequest httpWR = (HttpWebRequest)WebRequest.Create(uri);

			if (!string.IsNullOrEmpty(proxyId))
			{
				httpWR.Proxy = CreateProxy(proxyId);
			}

			return httpWR;
		}

		/// <summary>
		/// CreateHttpBinding
		/// </summary>
		public static BasicHttpBinding CreateHttpBinding(string configFileName, object embeddedResource, string proxyId, EndpointAddress endpointAddress)
		{
			// Builds the ConfigurationFile from the file name and embedded resource, then
			// delegates to the other overload.
			return CreateHttpBinding(ConfigurationFile.CreateConfigFile(configFileName, embeddedResource), proxyId, endpointAddress);
		}

		/// <summary>
		/// CreateHttpBinding
		/// </summary>
		public static BasicHttpBinding CreateHttpBinding(ConfigurationFile configurationFile, string proxyId, EndpointAddress endpointAddress)
		{
			BasicHttpBinding basicHttpBinding = new BasicHttpBinding();

			if (!string.IsNullOrEmpty(proxyId))
			{
				// UseDefaultWebProxy makes the binding use WebRequest.DefaultWebProxy, so the
				// proxy is installed process-wide and also affects other requests that rely on the
				// default proxy.
				basicHttpBinding.UseDefaultWebProxy = true;
				WebRequest.DefaultWebProxy = CreateProxy(proxyId);
			}

			// Sets the starting mode from the scheme; any other scheme keeps the binding default.
			// A configured Security.Mode, applied later, overrides this.
			if (endpointAddress.Uri.Scheme == Uri.UriSchemeHttp)
				basicHttpBinding.Security.Mode = BasicHttpSecurityMode.None;
			
			if (endpointAddress.Uri.Scheme == Uri.UriSchemeHttps)
				basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
				
			// Each call changes the binding only if its key is present; absent keys keep the
			// BasicHttpBinding defaults. The type argument must match the property type, because
			// reflection sets the value without conversion.
			SetSettingFromConfig<TimeSpan>(basicHttpBinding, CONF_CLOSE_TIMEOUT, configurationFile, CONF_CLOSE_TIMEOUT);
			SetSettingFromConfig<TimeSpan>(basicHttpBinding, CONF_OPEN_TIMEOUT, configurationFile, CONF_OPEN_TIMEOUT);
			SetSettingFromConfig<TimeSpan>(basicHttpBinding, CONF_RECV_TIMEOUT, configurationFile, CONF_RECV_TIMEOUT);
			SetSettingFromConfig<TimeSpan>(basicHttpBinding, CONF_SEND_TIMEOUT, configurationFile, CONF_SEND_TIMEOUT);
			SetSettingFromConfig<bool>(basicHttpBinding, CONF_ALLOW_COOKIES, configurationFile, CONF_ALLOW_COOKIES);
			SetSettingFromConfig<bool>(basicHttpBinding, CONF_BYPASS_PXY_LCL, configurationFile, CONF_BYPASS_PXY_LCL);
			SetSettingFromConfig<HostNameComparisonMode>(basicHttpBinding, CONF_HOSTNAME_COMPARISON, configurationFile, CONF_HOSTNAME_COMPARISON);
			SetSettingFromConfig<int>(basicHttpBinding, CONF_MAX_BUF_SZ, configurationFile, CONF_MAX_BUF_SZ);
			SetSettingFromConfig<int>(basicHttpBinding, CONF_MAX_BUF_POOL_SZ, configurationFile, CONF_MAX_BUF_POOL_SZ);
			SetSettingFromConfig<int>(basicHttpBinding, CONF_MAX_RECV_SZ, configurationFile, CONF_MAX_RECV_SZ);
			SetSettingFromConfig<WSMessageEncoding>(basicHttpBinding, CONF_MSG_ENC, configurationFile, CONF_MSG_ENC);
			
			// Handled by hand because the file holds an encoding name, which Encoding.GetEncoding
			// turns into an Encoding; an unknown name throws ArgumentException.
			if (configurationFile.HasSetting(CONF_TXT_ENX))
			{
				basicHttpBinding.TextEncoding = Encoding.GetEncoding(configurationFile.ConfigurationSetting<string>(CONF_TXT_ENX));
			}

			SetSettingFromConfig<TransferMode>(basicHttpBinding, CONF_TFR_MODE, configurationFile, CONF_TFR_MODE);
			// Runs after the scheme-based choice above, so a configured mode wins.
			SetSettingFromConfig<BasicHttpSecurityMode>(basicHttpBinding.Security, "Mode", configurationFile, CONF_SEC_MODE);
			SetSettingFromConfig<HttpClientCredentialType>(basicHttpBinding.Security.Transport, "ClientCredentialType", configurationFile, CONF_SEC_TRN_CRED_TYPE);
			SetSettingFromConfig<string>(basicHttpBinding.Security.Transport, "Realm", configurationFile, CONF_SEC_TRN_RLM);
			SetSettingFromConfig<BasicHttpMessageCredentialType>(basicHttpBinding.Security.Message, "ClientCredentialType", configurationFile, CONF_SEC_MSG_CRED_TYPE);
			SetSettingFromConfig<int>(basicHttpBinding.ReaderQuotas, "MaxDepth", configurationFile, CONF_RDR_MAX_DEPTH);
			SetSettingFromConfig<int>(basicHttpBinding.ReaderQuotas, "MaxStringContentLength", configurationFile, CONF_RDR_MAX_STR_LEN);
			SetSettingFromConfig<int>(basicHttpBinding.ReaderQuotas, "MaxArrayLength", configurationFile, CONF_RDR_MAX_ARR_LEN);
			SetSettingFromConfig<int>(basicHttpBinding.ReaderQuotas, "MaxBytesPerRead", configurationFile, CONF_RDR_MAX_BYT_READ);
			SetSettingFromConfig<int>(basicHttpBinding.ReaderQuotas, "MaxNameTableCharCount", configurationFile, CONF_RDR_MAX_TAB_CHR_CNT);

			return basicHttpBinding;
		}

		/// <summary>
		/// SetSettingFromConfig
		/// </summary>
		private static void SetSettingFromConfig<T>(object setObject, string propertyName, ConfigurationFile configFile, string configFileSetting)
		{
			// GetProperty returns null for a property name the target type lacks, and SetValue
			// then throws NullReferenceException. Names must therefore match the target type
			// exactly.
			if (configFile.HasSetting(configFileSetting))
			{
				setObject.GetType().GetProperty(propertyName).SetValue(setObject, configFile.ConfigurationSetting<T>(configFileSetting), null);
			}
		}

		/// <summary>
		/// CreateProxy
		/// </summary>
		public static WebProxy CreateProxy(string proxyId)
		{
			// ProxyServer supplies the host, port and credentials for the given id.
			ProxyServer proxyServer = new ProxyServer(proxyId);

			WebProxy proxy = new WebProxy(proxyServer.HostName, proxyServer.Port);
			
			// With no user id, the proxy authenticates as the current Windows user.
			if (string.IsNullOrEmpty(proxyServer.UserId))
			{
				proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
			else
			{
				NetworkCredential proxyCreds = new NetworkCredential();
				proxyCreds.UserName = proxyServer.UserId;
				proxyCreds.Password = proxyServer.Password;
				proxyCreds.Domain = proxyServer.Domain;
				proxy.Credentials = proxyCreds;
			}

			return proxy;
		}

		/// <summary>
		/// CheckConnection
		/// </summary>
		public static bool CheckConnection(string uri)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
				// The timeout is in milliseconds, so the probe gives up after 5 seconds.
				request.Timeout = 5000;
				request.Credentials = CredentialCache.DefaultNetworkCredentials;
				// GetResponse throws WebException for error statuses, so those replies reach the
				// catch. Any other exception, such as one from a malformed URI, also yields false.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				
				// Only 200 counts, so other success codes such as 204 return false. Redirects are
				// followed by default, so this is the status of the final response.
				if (response.StatusCode == HttpStatusCode.OK)
					return true;
				
				return false;
				}
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}
}
