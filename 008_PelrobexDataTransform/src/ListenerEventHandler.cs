/*
 * Handler for a listener's Received event, given the sender and its ListenerEventArgs.
 */
namespace Pelrobex.Data.Transform
{
	public delegate void ListenerEventHandler(object sender, ListenerEventArgs listenerEventArgs);
}
