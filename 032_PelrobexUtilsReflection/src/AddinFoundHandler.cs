/*
 * Delegate signature taking a sender and AddinLoaderEventArgs<T>, used for add-in found events.
 */
namespace Pelrobex.Utils.Reflection
{
    public delegate void AddinFoundHandler<T>(object sender, AddinLoaderEventArgs<T> e);
}
