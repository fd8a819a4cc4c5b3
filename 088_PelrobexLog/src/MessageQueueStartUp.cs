/*
 * Callback that reports whether MSMQ came up, with a failure message otherwise.
 */
namespace Pelrobex.Log
{
    public delegate void MessageQueueStartUp(bool success, string exceptionMessage);
}
