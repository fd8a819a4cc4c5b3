// Stand-in for System.Web.HttpContext / HttpApplicationState (classic ASP.NET) on .NET 10:
// the request context, its per-request items and the application-wide state.
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace System.Web
{
    public sealed class HttpContext
    {
        private static readonly AsyncLocal<HttpContext> _current = new AsyncLocal<HttpContext>();

        /// <summary>The context of the request being served; null outside a request.</summary>
        public static HttpContext Current
        {
            get { return _current.Value; }
            set { _current.Value = value; }
        }

        public HttpApplicationState Application { get; } = new HttpApplicationState();

        public IDictionary Items { get; } = new Hashtable();
    }

    public sealed class HttpApplicationState
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string name]
        {
            get { lock (_values) { return _values.TryGetValue(name, out object value) ? value : null; } }
            set { lock (_values) { _values[name] = value; } }
        }
    }
}
