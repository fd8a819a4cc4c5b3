using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Integration.Controllers
{   
    /// <summary>
    /// Controller is used to handle the uploading of job configurations.
    /// </summary>
    [Route("integration-api/[controller]")]
    [ApiController]
    public class JobConfigurationUploadController : ControllerBase
    {
        #region Fields
        private readonly IJobDefinitionLoader _jobDefinitionLoader;          // We use this component to add / remove definitions when uploading
        private readonly ConfigurationServices _configurationServices;       // Used in license evaluation

        internal const string SYNCFUSION_UPLOAD_ID = "uploader";
        #endregion

        #region Constructor
        public JobConfigurationUploadController(IJobDefinitionLoader jobDefinitionLoader, 
                                                ConfigurationServices configurationServices)
        {
            _jobDefinitionLoader = jobDefinitionLoader;
            _configurationServices = configurationServices;
        }
        #endregion

        #region HttpPost
        [HttpPost]
        public async Task<IActionResult> Upload()
        {           
            // No files means nothing to do, and the call still succeeds.
            if (Request.Form.Files.Count == 0) return Ok();

            // We need to check license key tolerance
            var licenseProvider = new LicenseProvider(_configurationServices);
            licenseProvider.Initialise();
            // An unactivated licence imposes no job limit here, so only activated licences cap
            // uploads.
            int maxLicensedJobs = licenseProvider.IsActivated ? licenseProvider.Restrictor.MaxJobs : int.MaxValue; 

            // Files are handled one at a time, so earlier files stay created if a later one fails
            // or hits the limit.
            for (int i = 0; i < Request.Form.Files.Count; ++i)
            {
                var formFile = Request.Form.Files[i];

                // Ignore it if empty
                if (formFile.Length == 0) continue;

                // Check if the upload file...
                if (!formFile.Name.StartsWith(SYNCFUSION_UPLOAD_ID)) continue;

                // Get the JobDefinition from the file
                using (var reader = new StreamReader(formFile.OpenReadStream(), Encoding.UTF8))
                {
                    XmlHelper helper = XmlHelper.LoadXml(reader.ReadToEnd(), false);
                    // Create the definition and check it is valid
                    JobDefinition.JobDefinition importedDef = JobDefinition.JobDefinition.CreateDefintion(helper.XmlDocument);

                    // Final license check
                    int count = await _jobDefinitionLoader.JobCount();
                    // Example: with a limit of 5 and 5 jobs stored, the next file is refused and
                    // the response is 400.
                    if (count >= maxLicensedJobs) return BadRequest(string.Format(Utils.Lic.LicRsrc.LICENSE_RESTRICTION_MAX_JOB_CNT_EXCEEDED, count, maxLicensedJobs));

                    // AddDefinition
                    await _jobDefinitionLoader.CreateDefinition(importedDef);
                }
            }
            return Ok(new { message = "Upload successful." });
        }
        #endregion

    }
}
