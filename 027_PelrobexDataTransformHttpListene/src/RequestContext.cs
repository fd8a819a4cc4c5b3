/*
 * Request data carried inside a context: method, route, correlation id, content of type T, headers
 * with possibly several values each, named parameters and a debug flag.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Resources;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class RequestContext<T>
    {
        public HttpMethod Method { get; set; }

        public string Route { get; set; }

        public Guid CorrelationId { get; set; }

        public T Content { get; set; }

        public IDictionary<string, IEnumerable<string>> Headers { get; set; }

        public IDictionary<string, string> Parameters { get; set; }

        public bool IsDebug { get; set; }
    }
}
