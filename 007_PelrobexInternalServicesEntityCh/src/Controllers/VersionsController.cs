/*
 * Serves a GET endpoint that reports version details: the database version and two-factor flag
 * come from a MediatR request, the configuration and product-update versions come from constants,
 * and the software version comes from this assembly's informational version attribute.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Repository.SysOpt;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityCheck.Controllers
{
    [Route("entityCheck-api/[controller]")]
    [ApiController]
    public class VersionsController : ControllerBase
    {
        private readonly IMediator _mediator;

        public VersionsController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet]
        public async Task<DBVersion> Get()
        {
            // Only DbVersion and TwoFactorEnabled are read from this result.
            var opts = await _mediator.Send(new GetRequest());

            return new DBVersion()
            {
                DbVersion = opts.DbVersion,
                ConfigVersion = JobDefinition.JobDefinition.CURRENT_VERSION,
                ProductUpdate = GlobalResources.CURRENT_PRODUCT_UPDATE_VERSION,
                SoftwareVersion = GetSoftwareVersion(),
                TwoFactorEnabled = opts.TwoFactorEnabled
            };
        }

        /// <summary>
        /// Returns the informational version cut at the first '+', so "1.2.3+abc" becomes "1.2.3".
        /// </summary>
        private static string GetSoftwareVersion()
        {
            string? informationalVersion = typeof(VersionsController).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // A missing attribute or an empty value gives the literal "unknown" rather than null.
            if (string.IsNullOrEmpty(informationalVersion))
            {
                return "unknown";
            }

            int plusIdx = informationalVersion.IndexOf('+');
            if (plusIdx >= 0)
            {
                // Strip build metadata like "+Branch.ref.Sha.xxx" so the API stays readable.
                return informationalVersion.Substring(0, plusIdx);
            }

            return informationalVersion;
        }
    }
}
