// Namespaces that files of this part name in a using directive but that hold no type this part uses.
namespace Pelrobex.JobProcessor.DataPackets { }
namespace Pelrobex.Connectors.SagePay.Gateway { }
namespace Pelrobex.Connectors.SagePay.Properties { }
