/*
 * Type-keyed resolver that WCFServiceBehaviour uses for service instances and message inspectors.
 */
namespace Pelrobex.DataService
{
  public interface IContainer
  {
    object Resolve<T>();
  }
}
