using System;
using System.Globalization;
using Pelrobex.Resources;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Secrets;

namespace Pelrobex.Utils.Messaging.RabbitMQ
{
  public sealed class RabbitMqSettings
  {
    public const string DEFAULT_HOST_NAME = "127.0.0.1";
    // 5673, not the AMQP-standard 5672: the broker runs on its own fixed port.
    public const int DEFAULT_PORT = 5673;
    /// <summary>
    /// Used when the site configuration does not set the virtual host option or leaves it blank.
    /// </summary>
    public const string DEFAULT_VIRTUAL_HOST = "iman";
    /// <summary>
    /// Default wait between connection attempts; FromConfiguration does not read it, so configured
    /// settings always keep this value.
    /// </summary>
    public static readonly TimeSpan DEFAULT_CONNECT_RETRY_INTERVAL = TimeSpan.FromSeconds(10.0);

    public string HostName { get; set; } = DEFAULT_HOST_NAME;
    public int Port { get; set; } = DEFAULT_PORT;
    public string VirtualHost { get; set; } = DEFAULT_VIRTUAL_HOST;
    public string UserName { get; set; }
    public string Password { get; set; }
    public string ClientName { get; set; }
    public TimeSpan ConnectRetryInterval { get; set; } = DEFAULT_CONNECT_RETRY_INTERVAL;

    // Reads the site's broker configuration. Host, port, and virtual host fall back to their defaults;
    // user and password are required and the password must be a machine-bound protected secret.
    public static RabbitMqSettings FromConfiguration( IConfigurationProvider configurationProvider, string clientName = null )
    {
      var settings = new RabbitMqSettings
      {
        ClientName = clientName,
        HostName = OptionalSetting(configurationProvider, GlobalResources.SESSION_APP_CONFIG_MSG_BROKER_HOST_OPT, DEFAULT_HOST_NAME),
        Port = ReadPort(configurationProvider),
        VirtualHost = OptionalSetting(configurationProvider, GlobalResources.SESSION_APP_CONFIG_MSG_BROKER_VHOST_OPT, DEFAULT_VIRTUAL_HOST),
        UserName = RequiredSetting(configurationProvider, GlobalResources.SESSION_APP_CONFIG_MSG_BROKER_USER_OPT)
      };

      var passwordOption = GlobalResources.SESSION_APP_CONFIG_MSG_BROKER_PWD_OPT;
      var protectedPassword = RequiredSetting(configurationProvider, passwordOption);
      // A plain-text password is rejected outright instead of being used, so an unprotected secret
      // never reaches the broker.
      if (!MachineBoundSecret.IsProtected(protectedPassword))
        throw new MessageBrokerException(string.Format(MessagingRsrc.BROKER_PASSWORD_NOT_PROTECTED, passwordOption));
      // Unprotect works only on the machine that protected the value, so copied configuration
      // cannot authenticate elsewhere.
      settings.Password = MachineBoundSecret.Unprotect(protectedPassword);

      return settings;
    }

    private static int ReadPort( IConfigurationProvider configurationProvider )
    {
      var option = GlobalResources.SESSION_APP_CONFIG_MSG_BROKER_PORT_OPT;
      var value = OptionalSetting(configurationProvider, option, null);
      // An absent or blank port means the default 5673; only a value that is present is checked.
      if (value == null)
        return DEFAULT_PORT;

      // Invariant, strict digits: the config reads identically on any host locale.
      if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var port) || port < 1 || port > 65535)
        throw new MessageBrokerException(string.Format(MessagingRsrc.BROKER_SETTING_INVALID, option, value));
      return port;
    }

    // An absent, blank, or whitespace-only value falls back to the default, so a blank mandatory option
    // reports as missing rather than sending an empty broker coordinate to the network layer.
    private static string OptionalSetting( IConfigurationProvider configurationProvider, string option, string defaultValue )
    {
      if (!configurationProvider.HasConfigSetting(option))
        return defaultValue;

      var value = configurationProvider.ConfigurationSetting(option);
      // Trimmed so a value such as " host " reaches the network layer as "host".
      return !string.IsNullOrWhiteSpace(value) ? value.Trim() : defaultValue;
    }

    private static string RequiredSetting( IConfigurationProvider configurationProvider, string option )
    {
      var value = OptionalSetting(configurationProvider, option, null);
      if (value == null)
        throw new MessageBrokerException(string.Format(MessagingRsrc.BROKER_SETTING_MISSING, option));
      return value;
    }
  }
}
