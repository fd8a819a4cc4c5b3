using Microsoft.AspNetCore.Mvc;

using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    /// <summary>
    /// Exposes runtime feature flags consumed by the web UI.
    /// </summary>
    [Route("integration-api/features")]
    public class FeaturesController : ControllerBase
    {
        /// <summary>
        /// Returns the current chat feature enrollment state.
        /// </summary>
        [HttpGet]
        [Route("chat-enabled")]
        public ChatFeatureDto GetChatEnabled()
        {
            // The flag is read on every request, so a change takes effect without restarting the
            // service.
            return new ChatFeatureDto { Enabled = ChatFeatureFlag.IsEnabled() };
        }
    }
}
