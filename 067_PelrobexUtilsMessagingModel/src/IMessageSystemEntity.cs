/*
 * Extended by the message factory and queue interfaces to expose their message system.
 */
#nullable enable
namespace Pelrobex.Utils.Messaging.Model
{
    public interface IMessageSystemEntity
    {
        IMessageSystem MessageSystem { get; }
    }
}
