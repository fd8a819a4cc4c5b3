using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.Data.Transform.HttpListener.Routing
{
    /// <summary>
    /// Marks an endpoint as excluded from the listener pipeline middleware
    /// (correlation id header and licence request limit).
    /// </summary>
    public class ListenerPipelineExemptMetadata
    {
    }
}
