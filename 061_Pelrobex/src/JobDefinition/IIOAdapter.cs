/*
 * Declares an empty internal class that has no members.
 */
namespace Pelrobex.JobDefinition
{
    internal class IIOAdapter
    {
    }
}
