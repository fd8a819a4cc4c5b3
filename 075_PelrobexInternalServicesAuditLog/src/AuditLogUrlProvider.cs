using System;
using Pelrobex.Services.Configuration.Model.Configuration;
using Pelrobex.Services.Configuration.Provider;

namespace Pelrobex.InternalServices.AuditLog.Client {
    /// <summary>
    /// Provides the base URL for the AuditLog service.
    /// Reads configuration once and caches the value.
    /// </summary>
    public class AuditLogUrlProvider : IAuditLogUrlProvider {
        private readonly string _configuredUrl;
        public string BaseUrl { get; }
        public AuditLogUrlProvider(IConfigurationProvider configurationProvider) {
            var value = configurationProvider.GetValue<string>(Keys.GlobalKeys.AuditLogBaseURLGlobalKey);
            value = value.TrimEnd('/');
            BaseUrl = $"{value}/";
        }
    }
}
