/*
 * Applies the ServiceData credential steps to the authorisation service.
 */
namespace Pelrobex.Utils.Configuration
{
  class ServiceAuthorisation : ServiceData
  {
    protected override string ServiceName { get { return "Pelrobex Authorisation Service"; } }
  }
}
