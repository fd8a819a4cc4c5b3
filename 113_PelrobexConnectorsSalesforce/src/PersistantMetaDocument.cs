/*
 * Declares a public class with no members, so it holds no state.
 */
using Pelrobex.Resources;
using System.Collections.Concurrent;

namespace Pelrobex.Connectors.Salesforce
{
    public class PersistantMetaDocument
    {
    }
}
