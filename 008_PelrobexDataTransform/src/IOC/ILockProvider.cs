/*
 * Supplies a locking helper; global:: resolves its type from the root namespace.
 */
namespace Pelrobex.Data.Transform.IOC;

public interface ILockProvider
{
    global::Pelrobex.Utils.Concurrency.Locking.ILockingHelper GetLockHelper();
}
