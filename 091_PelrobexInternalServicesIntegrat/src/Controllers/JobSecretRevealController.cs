/*
 * Returns the plain stored value of one secret attribute on a transform to callers holding the
 * show-passwords permission. Reveal resolves the transform through the base class, finds the
 * attribute by name among that transform's secret attributes, and logs who asked before returning
 * the value.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Repository;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Secrets;
using System.Linq;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    /// <summary>
    /// Returns the plain value of one password-class attribute on demand.
    /// The action sits behind the <see cref="AuthPPermissions.IntegrationJobShowPasswords"/>
    /// permission.
    /// </summary>
    [Route("integration-api/jobsecretreveal")]
    public class JobSecretRevealController : LoadedDefinitionControllerBase
    {
        // Log the calling operator on every reveal: showing the value reveals a secret.
        private readonly IUserProvider _userProvider;
        private readonly ILogger<JobSecretRevealController> _logger;

        public JobSecretRevealController(ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader,
                                         IUserProvider userProvider, ILogger<JobSecretRevealController> logger) : base(loadedJobDefinitionManager, jobDefinitionLoader) 
        {
            _userProvider = userProvider;
            _logger = logger;                                         
        }

        [HttpGet]
        [Route("{transformHash}/{attribute}")]
        [HasPermission(AuthPPermissions.IntegrationJobShowPasswords)]
        public ActionResult<string> Reveal(string transformHash, string attribute)
        {
            // The job definition is taken here only so the audit entry can carry its job id.
            TransformDefinition transform = ResolveTransform(transformHash, out JobDefinition.JobDefinition jobDef);

            // Matching ignores case, so "Password" and "password" find the same attribute, and the
            // first match wins.
            JobDefinitionSecrets.SecretAttribute attr =
                JobDefinitionSecrets.AttributesOf(transform)
                                    .FirstOrDefault(candidate => string.Equals(candidate.Name, attribute, System.StringComparison.OrdinalIgnoreCase));

            // A name that is not one of the transform's secret attributes gets 404, so no other
            // attribute can be read here, and nothing is logged.
            if (attr == null) return NotFound();

            // Audit the reveal. Named params only; never the value.
            _logger.LogInformation("Job secret revealed: {JobId}/{TransformHash}/{Attribute} for user {UserId}",
                                   jobDef.JobId, transformHash, attr.Name, _userProvider.UserId);

            // A null value comes back as an empty string, so the response body is never null.
            return attr.Get() ?? string.Empty;
        }
    }
}
