/*
 * Kinds of activity EventableMemoryStream reports through its OnStreamEvent event.
 */
namespace Pelrobex.Utils
{
    public enum StreamEvent
    {
        Read,
        Write,
        Flush
    }
}
