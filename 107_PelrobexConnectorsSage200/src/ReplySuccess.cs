/*
 * Reply status codes: zero means success and one means an exception.
 */
namespace Pelrobex.Connectors.Sage200
{
    enum ReplySuccess
    {
        Success = 0,
        Exception = 1
    }
}
