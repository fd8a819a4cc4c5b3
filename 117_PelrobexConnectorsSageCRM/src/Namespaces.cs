// Namespaces that the files of this connector name in using directives but take no type from;
// their assemblies are not part of this tree (SageCRM.SOAP: the proxies are in SageCRMSOAPService72).
namespace SageCRM.SOAP { }
namespace Pelrobex.Base { }
namespace Pelrobex.JobStepTemplates { }
namespace Pelrobex.Resources.Base.XmlSerializedGridConfigurationTypes { }
namespace Pelrobex.Utils.Logging { }
namespace Pelrobex.Utils.RTF { }
namespace Pelrobex.Utils.XmlUtils { }
namespace Pelrobex.Connectors.IntegrationManager.API { }
namespace Pelrobex.Connectors.SageCRM.Properties { }
// Named by the generated proxy files; off .NET Framework no assembly holds them.
namespace System.Web.Services { }
namespace System.Web.Services.Protocols { }
