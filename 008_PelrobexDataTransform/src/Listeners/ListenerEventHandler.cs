/*
 * Handler signature for listener events, taking the sender and ListenerEventArgs.
 */
namespace Pelrobex.Data.Transform.Listeners;

using Pelrobex.Data.Transform;

public delegate void ListenerEventHandler(object sender, ListenerEventArgs listenerEventArgs);
