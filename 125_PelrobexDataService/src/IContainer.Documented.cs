/*
 * Declares one generic resolve call whose result is object, so callers must cast it.
 */
namespace Pelrobex.DataService
{
  public interface IContainer
  {
    object Resolve<T>();
  }
}
