using System.Configuration;
using System.Configuration.Internal;
using System.Reflection;
using Pelrobex.Utils;
using System.Xml.Serialization.Configuration;
using System.Web.Configuration;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// A proxy class to obtain certain configuration values from a seperate source in real time. Used to allow
    /// serialisers that use configuration values to take advantage of these dynamically configurable values
    /// Currently just used to set the xmlser array/string serialation debug path.
    /// Call this method from the application pre_application_start method (candidate? global?)
    /// </summary>
    class ConfigurationProxyManager
    {
        /// <summary>
        /// Reads AppSettings first so the web config system is set up before its internal instance
        /// is captured below; swapping the order would wrap an uninitialised system.
        /// </summary>
        public static void InitialiseConfigProxy()
        {
            // By invoking the appsettings this initialises the webconfigurationmanager...
            System.Collections.Specialized.NameValueCollection appsettings = System.Web.Configuration.WebConfigurationManager.AppSettings;

            // Replaces the static config system behind ConfigurationManager with a ConfigProxy
            // around the current one, so every later GetSection call goes through the proxy.
            FieldInfo SystemInternalField = typeof(ConfigurationManager).GetField("s_configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            SystemInternalField.SetValue(null, new ConfigProxy((IInternalConfigSystem)SystemInternalField.GetValue(null)));
        }
    }

    // Proxy class to wrap incoming config requests
    internal sealed class ConfigProxy : IInternalConfigSystem
    {
        private readonly IInternalConfigSystem baseconf;
        
        public ConfigProxy(IInternalConfigSystem baseconf)
        {
            this.baseconf = baseconf;
        }

		public object GetSection(string configKey)
		{
            object o = this.baseconf.GetSection(configKey);

            // Only the xmlSerializer section is altered, and only when both the key and the type
            // match. All other sections pass through unchanged.
            if (configKey == "system.xml.serialization/xmlSerializer" && o is XmlSerializerSection)
            {
                // Very nasty reflection hack
                System.Configuration.ConfigurationProperty prop = o.GetType().GetField("tempFilesLocation",
                    BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o) as System.Configuration.ConfigurationProperty;

                // Overwrites the default of tempFilesLocation on every request for the section, so
                // each read picks up the current DebugPath() value.
                FieldInfo fInfo = prop.GetType().GetField("_defaultValue", BindingFlags.Instance | BindingFlags.NonPublic);
                fInfo.SetValue(prop, Pelrobex.Utils.ConfigurationUtil.DebugPath());
            }

            return o;
        }

		public void RefreshConfig(string sectionName)
		{
			this.baseconf.RefreshConfig(sectionName);
		}

		public bool SupportsUserConfig
		{
			get { return this.baseconf.SupportsUserConfig; }
		}
    }
}
