// Stand-in for Syncfusion.Blazor.Data: DataOperations (search, filter, sort and page over an IEnumerable),
// DataResult, Query, the filter/sort descriptions and the SfDataManager component that hands a grid its adaptor.
using System.Collections;
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Syncfusion.Blazor.Data
{
    public class DataResult
    {
        public IEnumerable Result { get; set; }

        public int Count { get; set; }

        public object Aggregates { get; set; }
    }

    public class DataResult<T> : DataResult
    {
        public new IEnumerable<T> Result { get => base.Result as IEnumerable<T>; set => base.Result = value; }
    }

    public class SearchFilter
    {
        public List<string> Fields { get; set; }

        public string Key { get; set; }

        /// <summary>contains (default), startswith, endswith or equal.</summary>
        public string Operator { get; set; } = "contains";

        public bool IgnoreCase { get; set; } = true;
    }

    public class Sort
    {
        public string Name { get; set; }

        /// <summary>ascending or descending.</summary>
        public string Direction { get; set; } = "ascending";
    }

    public class WhereFilter
    {
        public string Field { get; set; }

        /// <summary>equal, notequal, contains, startswith, endswith, greaterthan, greaterthanorequal, lessthan, lessthanorequal.</summary>
        public string Operator { get; set; }

        public object value { get; set; }

        public bool IgnoreCase { get; set; }

        public bool IsComplex { get; set; }

        /// <summary>and or or, joining <see cref="predicates"/> of a complex filter.</summary>
        public string Condition { get; set; }

        public List<WhereFilter> predicates { get; set; }
    }

    /// <summary>Parameters a grid passes on to its data source in <see cref="DataManagerRequest.Params"/>.</summary>
    public class Query
    {
        public IDictionary<string, object> Params { get; } = new Dictionary<string, object>();

        public Query AddParams(string key, object value)
        {
            Params[key] = value;
            return this;
        }
    }

    public static class DataOperations
    {
        public static IEnumerable<T> PerformSearching<T>(IEnumerable<T> dataSource, List<SearchFilter> searchFilter)
        {
            foreach (var search in searchFilter ?? new List<SearchFilter>())
            {
                var key = search.Key ?? string.Empty;
                var op = search.Operator;
                var fields = search.Fields;
                dataSource = dataSource.Where(item => (fields ?? PropertyNames(item)).Any(field =>
                    Compare(Text(GetValue(item, field)), op, key, search.IgnoreCase))).ToList();
            }
            return dataSource;
        }

        public static IEnumerable<T> PerformFiltering<T>(IEnumerable<T> dataSource, List<WhereFilter> whereFilter, string condition)
        {
            if (whereFilter == null || whereFilter.Count == 0)
            {
                return dataSource;
            }
            var any = string.Equals(condition, "or", StringComparison.OrdinalIgnoreCase);
            return dataSource.Where(item => any ? whereFilter.Any(f => Matches(item, f)) : whereFilter.All(f => Matches(item, f))).ToList();
        }

        public static IEnumerable<T> PerformSorting<T>(IEnumerable<T> dataSource, List<Sort> sortedColumns)
        {
            if (sortedColumns == null || sortedColumns.Count == 0)
            {
                return dataSource;
            }
            IOrderedEnumerable<T> ordered = null;
            // The last entry of the list is the primary sort, as the grid sends them.
            foreach (var sort in Enumerable.Reverse(sortedColumns))
            {
                var name = sort.Name;
                var descending = string.Equals(sort.Direction, "descending", StringComparison.OrdinalIgnoreCase);
                Func<T, object> key = item => GetValue(item, name);
                ordered = ordered == null
                    ? (descending ? dataSource.OrderByDescending(key, ValueComparer.Instance) : dataSource.OrderBy(key, ValueComparer.Instance))
                    : (descending ? ordered.ThenByDescending(key, ValueComparer.Instance) : ordered.ThenBy(key, ValueComparer.Instance));
            }
            return ordered.ToList();
        }

        public static IEnumerable<T> PerformSkip<T>(IEnumerable<T> dataSource, int skip)
        {
            return dataSource.Skip(skip);
        }

        public static IEnumerable<T> PerformTake<T>(IEnumerable<T> dataSource, int take)
        {
            return dataSource.Take(take);
        }

        private static bool Matches(object item, WhereFilter filter)
        {
            if (filter.IsComplex)
            {
                var or = string.Equals(filter.Condition, "or", StringComparison.OrdinalIgnoreCase);
                var parts = filter.predicates ?? new List<WhereFilter>();
                return or ? parts.Any(p => Matches(item, p)) : parts.All(p => Matches(item, p));
            }
            var actual = GetValue(item, filter.Field);
            var op = (filter.Operator ?? "equal").ToLowerInvariant();
            switch (op)
            {
                case "contains":
                case "startswith":
                case "endswith":
                    return Compare(Text(actual), op, Text(filter.value), filter.IgnoreCase);
                case "notequal":
                    return ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) != 0;
                case "greaterthan":
                    return ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) > 0;
                case "greaterthanorequal":
                    return ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) >= 0;
                case "lessthan":
                    return ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) < 0;
                case "lessthanorequal":
                    return ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) <= 0;
                default:
                    return filter.IgnoreCase && actual is string s
                        ? string.Equals(s, Text(filter.value), StringComparison.OrdinalIgnoreCase)
                        : ValueComparer.Instance.Compare(actual, Convert(filter.value, actual)) == 0;
            }
        }

        private static bool Compare(string actual, string op, string key, bool ignoreCase)
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            switch ((op ?? "contains").ToLowerInvariant())
            {
                case "startswith":
                    return actual.StartsWith(key, comparison);
                case "endswith":
                    return actual.EndsWith(key, comparison);
                case "equal":
                    return string.Equals(actual, key, comparison);
                default:
                    return actual.IndexOf(key, comparison) >= 0;
            }
        }

        private static object Convert(object value, object like)
        {
            if (value == null || like == null || value.GetType() == like.GetType())
            {
                return value;
            }
            try
            {
                var type = Nullable.GetUnderlyingType(like.GetType()) ?? like.GetType();
                return type.IsEnum ? Enum.Parse(type, value.ToString(), true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        private static string Text(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        private static IEnumerable<string> PropertyNames(object item)
        {
            return item == null ? Enumerable.Empty<string>() : item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name);
        }

        /// <summary>Reads a (dotted) property path of a record, or the value of a dictionary entry.</summary>
        internal static object GetValue(object item, string field)
        {
            object current = item;
            foreach (var part in (field ?? string.Empty).Split('.'))
            {
                if (current == null)
                {
                    return null;
                }
                if (current is IDictionary<string, object> dictionary)
                {
                    dictionary.TryGetValue(part, out current);
                    continue;
                }
                var property = current.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                current = property?.GetValue(current);
            }
            return current;
        }

        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                if (x is IComparable comparable && x.GetType() == y.GetType())
                {
                    return comparable.CompareTo(y);
                }
                return string.Compare(Text(x), Text(y), StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    /// <summary>Hands a grid (its parent) the adaptor that reads and writes its rows.</summary>
    public class SfDataManager : ComponentBase
    {
        [CascadingParameter] internal IDataManagerHost Host { get; set; }

        [Inject] private IServiceProvider Services { get; set; }

        /// <summary>The adaptor type; its instance comes from the services (or is made with them).</summary>
        [Parameter] public Type AdaptorInstance { get; set; }

        /// <summary>
        /// The Adaptor choice is never read in this stub. Only AdaptorInstance yields an adaptor,
        /// and Url and Json are passed along without any request being made. Syncfusion's
        /// SfDataManager, given a Url and a remote adaptor, fetches the rows from that address
        /// itself.
        /// </summary>
        [Parameter] public Adaptors Adaptor { get; set; }

        [Parameter] public string Url { get; set; }

        [Parameter] public object Json { get; set; }

        protected override void OnParametersSet()
        {
            var adaptor = AdaptorInstance == null ? null : (DataAdaptor)ActivatorUtilities.GetServiceOrCreateInstance(Services, AdaptorInstance);
            Host?.SetDataManager(new DataManager { Adaptor = adaptor, Url = Url, Json = Json });
        }
    }

    internal interface IDataManagerHost
    {
        void SetDataManager(DataManager dataManager);
    }
}
