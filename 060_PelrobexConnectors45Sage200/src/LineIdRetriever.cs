/*
 * A callback type that returns an identifier string for an untyped line.
 */
namespace Pelrobex.Connectors45.Sage200
{
    delegate string LineIdRetriever(object line);
}
