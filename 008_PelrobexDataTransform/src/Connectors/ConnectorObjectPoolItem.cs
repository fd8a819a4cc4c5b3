/*
 * Pairs a pooled connector with the SystemId used to find it again.
 */
namespace Pelrobex.Data.Transform.Connectors
{
    internal class ConnectorObjectPoolItem<T> where T : class
    {
        public string SystemId { get; set; }

        public T Item { get; set; }
    }
}
