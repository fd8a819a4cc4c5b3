using System;
using System.IO;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils
{
	/// <summary>Configuration file class</summary>
	public class ConfigurationFile
	{
		private const string CONFIG_FILE_XML_OUTER_NODE = "CONFIG";

		private readonly XmlDocument _configDoc = new XmlDocument();

		private ConfigurationServices _configurationServices;

		/// <summary>Configeration File Class Constructor</summary>
		public ConfigurationFile(string filePath, ConfigurationServices configurationServices)
		{
			_configurationServices = configurationServices;
			// The path is resolved relative to the configured config directory, so filePath should
			// be a file name, not a full path.
			_configDoc.Load(CreateConfigFilePath(filePath, _configurationServices));
		}

		/// <summary>
		/// Loads Configuartion file as a stream
		/// </summary>
		/// <param name="stream">Stream to load</param>
		public ConfigurationFile(Stream stream)
		{
			// A stream-loaded instance has no ConfigurationServices, so Save(string) on it throws
			// NullReferenceException.
			this._configDoc.Load(stream);
		}

		/// <summary>Gets the Configuration Document</summary>
		public XmlDocument Document
		{
			get { return this._configDoc; }
		}

		/// <summary>Creates a file </summary>
		/// <param name="configFileName">File name</param>
		/// <param name="embeddedResource">Embedded resource to read from</param>
		/// <param name="configurationServices"></param>
		public static ConfigurationFile CreateConfigFile(string configFileName, object embeddedResource, ConfigurationServices configurationServices)
		{
			// An existing file on disk takes precedence over the embedded default.
			if (ConfigFileExists(configFileName, configurationServices))
			{
				// The path is combined once here and again in the constructor, so this only works
				// when the config directory path is rooted.
				return new ConfigurationFile(CreateConfigFilePath(configFileName, configurationServices), configurationServices);
			}
			using (var stream = ResourceHelper.GetEmbeddedResource(configFileName, embeddedResource.GetType().Assembly))
			{
				return new ConfigurationFile(stream);
			}
		}

		/// <summary>
		/// Creates a file from the directory of the application configuration, or else from the
		/// embedded default, for callers that hold no ConfigurationServices.
		/// </summary>
		/// <param name="configFileName">File name</param>
		/// <param name="embeddedResource">Object whose assembly embeds the default</param>
		public static ConfigurationFile CreateConfigFile(string configFileName, object embeddedResource)
		{
			string configFilePath = Path.Combine(ConfigurationUtil.ConfigDirectory(), configFileName);
			using (Stream stream = File.Exists(configFilePath)
				? File.OpenRead(configFilePath)
				: ResourceHelper.GetEmbeddedResource(configFileName, embeddedResource.GetType().Assembly))
			{
				return new ConfigurationFile(stream);
			}
		}

		/// <summary>
		/// Checks if a file with the specified name exists
		/// </summary>
		/// <param name="configFile">File to check</param>
		/// <param name="configurationServices"></param>
		/// <returns>True if the file exists; otherwise, false.</returns>
		public static bool ConfigFileExists(string configFile, ConfigurationServices configurationServices)
		{
			return configurationServices.FileSystem.File.Exists(CreateConfigFilePath(configFile, configurationServices));
		}

		/// <summary>Determines if the configuration has key value</summary>
		/// <param name="config">Config option</param>
		/// <returns>True of settings exist</returns>
		public bool HasSetting(string config)
		{
			// The setting name is concatenated into the XPath, so a name containing a single quote
			// breaks the query.
			return _configDoc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE + "/"
												+ GlobalResources.XML_OPTION_NODE + "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='"
												+ config + "']") != null;
		}

		/// <summary>Gets the value of a configuration settign</summary>
		/// <param name="config">Config option</param>
		/// <returns>Config value</returns>
		public string ConfigurationSetting(string config)
		{
			try
			{
				return _configDoc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE + "/"
													+ GlobalResources.XML_OPTION_NODE + "[@"
													+ GlobalResources.XML_OPTION_NAME_ATTR + "='" + config
													+ "']").Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value;
			}
			catch (XmlException ex)
			{
				throw new MissingConfigSettingException(config, ex);
			}
			catch (Exception ex)
			{
				// A missing node or attribute surfaces as NullReferenceException and is reported
				// as a missing setting.
				throw new MissingConfigSettingException(config, ex);
			}
		}

		/// <summary>
		/// Reads a config setting and converts it to the specified type expected
		/// </summary>
		/// <typeparam name="T">Type of value expected</typeparam>
		/// <param name="config">Key of the setting to read</param>
		/// <returns>Value of config setting read in as the expected type</returns>
		public T ConfigurationSetting<T>(string config)
		{
			var confSetting = ConfigurationSetting(config);

			try
			{
				return Converter.ConvertTo<T>(confSetting);
			}
			catch (System.InvalidCastException ex)
			{
				// Conversion failures are rethrown as InvalidCastException with the key, raw value
				// and target type in the message.
				throw new System.InvalidCastException(string.Format(UtilsRsrc.UTIL_FILE_CONFIG_SETTING_CONVERSION_ERR, config, confSetting, typeof(T).Name), ex);
			}
			catch (System.FormatException ex)
			{
				throw new System.InvalidCastException(
					string.Format(UtilsRsrc.UTIL_FILE_CONFIG_SETTING_CONVERSION_ERR, config, confSetting, typeof(T).Name),
					ex);
			}
		}

		/// <summary>
		/// Sets the config setting value
		/// </summary>
		/// <param name="config">Key value of config setting. If option already exists, it's value will be overwritten</param>
		/// <param name="value">Value of config setting</param>
		public void SetConfigSetting(string config, string value)
		{
			var namespaceDoc = _configDoc;

			try
			{
				var rootNode =
					_configDoc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE);
				if (rootNode == null)
				{
					// The OPTIONS container must already exist; it is never created, and the error
					// is wrapped as a missing setting below.
					throw new System.Exception(UtilsRsrc.UTIL_FILE_ILLFORMED_LAYOUT);
				}

				var confSetting =
					rootNode.SelectSingleNode(GlobalResources.XML_OPTION_NODE + "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='" + config + "']");

				if (confSetting == null)
				{
					// The new node is created by _configDoc so it can be appended under the
					// OPTIONS node.
					confSetting = namespaceDoc.CreateNode("element", GlobalResources.XML_OPTION_NODE, "");

					var nameAttrib = namespaceDoc.CreateAttribute(GlobalResources.XML_OPTION_NAME_ATTR);
					nameAttrib.Value = config;

					confSetting.Attributes.SetNamedItem(nameAttrib);
					rootNode.AppendChild(confSetting);
				}

				var valueAttrib = confSetting.SelectSingleNode("@" + GlobalResources.XML_OPTION_VALUE_ATTR);

				if (valueAttrib == null)
				{
					// Create this attribute
					valueAttrib = namespaceDoc.CreateAttribute(GlobalResources.XML_OPTION_VALUE_ATTR);
					// The value attribute is created by _configDoc as well, so it can be attached.
					valueAttrib.Value = value;
					confSetting.Attributes.SetNamedItem(valueAttrib);
				}
				else
				{
					// Update value of existing attribute
					confSetting.Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value = value;
				}
			}
			catch (System.Exception ex)
			{
				throw new MissingConfigSettingException(config, ex);
			}
		}

		/// <summary>Saves the Configuration file</summary>
		public void Save(string filePath)
		{
			_configDoc.Save(CreateConfigFilePath(filePath, _configurationServices));
		}

		/// <summary>Loads Configuration File as a Stream.</summary>
		/// <param name="stream">Stream to load</param>
		public void Save(Stream stream)
		{
			_configDoc.Save(stream);
		}

		/// <summary>Creates the correct plattformed configuration file path</summary>
		/// <param name="configFile">File path</param>
		/// <param name="configurationServices"></param>
		/// <remarks>Should not be used in apps that target plattforms such as iOS, Android or Windows Phone</remarks>
		private static string CreateConfigFilePath(string configFile, ConfigurationServices configurationServices)
		{
			return configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.ConfigDirectory, configFile);
		}
	}
}
