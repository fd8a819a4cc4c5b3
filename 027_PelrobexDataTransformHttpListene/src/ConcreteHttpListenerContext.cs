/*
 * Carries one HTTP request and the response a job builds for it. It is the only
 * IHttpListenerContext<string> type the queue converter will read back, and it travels to the job
 * and back over the send and reply queues as JSON tagged with its type name.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Dto;
    using Resources;
    using System;

    [Serializable]
    public class ConcreteHttpListenerContext : IHttpListenerContext<string>
    {
        public RequestContext<string> RequestContext { get; set; }

        public string ResponseContext { get; set; }

        public string ResponseContentType { get; set; }

        public string ResponseDisposition { get; set; }

        public byte[] ByteResponse { get; set; }

        public HttpListenerEndpointDto HttpListenerEndpoint { get; set; }

        public string WebUserId { get; set; }

        public CustomPropertySetDto CustomPropertySet { get; set; }

        public HttpMethod HttpMethod { get; set; }

        public int? ResponseStatusCodeOverride { get; set; }

        public string RedirectLocation { get; set; }
    }
}
