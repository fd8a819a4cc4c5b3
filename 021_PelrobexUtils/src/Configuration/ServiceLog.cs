/*
 * Applies the ServiceData credential steps to the log service.
 */
namespace Pelrobex.Utils.Configuration
{
  class ServiceLog : ServiceData
  {
    protected override string ServiceName { get { return "Pelrobex Log Services"; } }
  }
}
