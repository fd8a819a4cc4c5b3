using Microsoft.AspNetCore.Mvc;

using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.InternalServices.MetaData.Controllers
{  
    /// <summary>
    /// Exposes connector icon PNGs read from the cached connector factory. When no icon can be
    /// produced, or loading fails, an unknown-icon SVG is returned instead.
    /// </summary>
    [Route("/metadata-api/ConnectorImage")]
    [ApiController]
    [ResponseCache(Duration = 30*24*60*60 /* 30 days */, Location = ResponseCacheLocation.Any, NoStore = false)]
    public class ConnectorImageController : ControllerBase
    {
        private readonly CustomConnectorLoader _loader;

        public ConnectorImageController(CustomConnectorLoader loader)
        {
            _loader = loader;
        }

        [HttpGet("{assembly}")]
        public async Task<IActionResult> ConnectorImage(string assembly, [FromQuery] bool isReader)
        {
            try
            {
                // Both loading the factory and producing the PNG sit inside the try, so any
                // failure falls through to the unknown icon rather than an error response.
                CachedConnectorFactory factory = await _loader.GetCachedFactory();
                // A null result, for an unknown assembly or one without an icon, also yields the
                // fallback icon.
                byte[]? bitmap = factory.GetPng(assembly, isReader);
                if (bitmap != null)
                    return File(bitmap, "image/png");
            }
            catch(Exception)
            {
                //Nothing else to do but render the unknown image (below).
            }

            // The fallback is sent with a success status, so clients and the 30-day response cache
            // store it like a real icon.
            return _unknownIcon.Value;
        }
        
        /// <summary>
        /// The SVG resource is read once per process. The same ContentResult instance is returned
        /// on every request, so it must never be changed.
        /// </summary>
        private static readonly Lazy<ContentResult> _unknownIcon = new Lazy<ContentResult>(UnknownIcon);
        private static ContentResult UnknownIcon()
        {
            using Stream stream = ResourceHelper.GetEmbeddedResource("unknown.svg", typeof(ConnectorImageController).Assembly);
            using StreamReader sr = new StreamReader(stream);

            return new ContentResult { Content = sr.ReadToEnd(), ContentType = "image/svg+xml" };
        }
    }  
}
