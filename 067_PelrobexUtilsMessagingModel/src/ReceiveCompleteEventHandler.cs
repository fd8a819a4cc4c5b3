/*
 * Delegate signature for handlers of receive-complete events carrying typed messages.
 */
#nullable enable

namespace Pelrobex.Utils.Messaging.Model
{
    public delegate void ReceiveCompleteEventHandler<T>(object sender, ReceiveCompleteEventArgsBase<T> e);
}
