// Namespaces that PushDataInterop names in a using but whose types live elsewhere (ConfigurationUtil is in Pelrobex.Utils).
namespace Pelrobex.JobDefinition.Utils { }
namespace Pelrobex.Logging { }
