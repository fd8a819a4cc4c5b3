/*
 * Empty class with no members, fields or behavior.
 */
namespace Pelrobex.Utils.Messaging.Model
{
    public class MessagingMode
    {
    }
}
