/*
 * Applies the ServiceData credential steps to the integration service.
 */
namespace Pelrobex.Utils.Configuration
{
  class ServiceIntegration : ServiceData
  {
    protected override string ServiceName { get { return "Pelrobex Integration Services"; } }
  }
}
