/*
 * Two values passed to PollListenQueueForMessage as receiveMode: Peek and Pop.
 */
namespace Pelrobex.Utils.Messaging.Model
{
    public enum ReceiveMode
    {
        Peek,
        Pop
    }
}
