/*
 * Reply outcome: zero means success and one means exception.
 */
namespace Pelrobex.Connectors45.Sage200
{
    internal enum ReplySuccess
    {
        Success = 0,
        Exception
    }
}
