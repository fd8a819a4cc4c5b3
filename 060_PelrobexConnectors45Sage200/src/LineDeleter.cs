/*
 * A callback type that deletes one line passed as an untyped object.
 */
namespace Pelrobex.Connectors45.Sage200
{
    internal delegate void LineDeleter(object line);
}
