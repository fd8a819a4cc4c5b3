/*
 * Collects every item of an async sequence into a list, keeping their order.
 */
namespace Pelrobex.InternalServices.Authorisation.Helpers
{
    public static class AsyncEnumerableExtensions
    {
        public static async Task<List<T>> ToListAsync<T>(this IAsyncEnumerable<T> source)
        {
            // Inside an async method, this throw faults the returned task instead of raising at
            // the call.
            if (source == null) throw new ArgumentNullException(nameof(source));

            var list = new List<T>();
            await foreach (var item in source)
            {
                list.Add(item);
            }
            return list;
        }
    }
}
