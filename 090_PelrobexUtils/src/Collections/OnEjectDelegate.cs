/*
 * Handler signature taking a sender and event arguments generic over K and V.
 */
namespace Pelrobex.Utils.Collections
{
    public delegate void OnEjectDelegate<K, V>(object sender, OnEjectEventArgs<K, V> e);
}
