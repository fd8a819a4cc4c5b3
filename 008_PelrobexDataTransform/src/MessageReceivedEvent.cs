/*
 * Internal class with only an empty constructor; it holds no data.
 */
namespace Pelrobex.Data.Transform
{
    internal class MessageReceivedEvent
    {
        public MessageReceivedEvent()
        {

        }
    }
}
