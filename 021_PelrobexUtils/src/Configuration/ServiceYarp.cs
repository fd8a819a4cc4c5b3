/*
 * Applies the ServiceData credential steps to the front end proxy service.
 */
namespace Pelrobex.Utils.Configuration
{
  class ServiceYarp : ServiceData
  {
    protected override string ServiceName { get { return "Pelrobex Front End Proxy"; } }
  }
}
