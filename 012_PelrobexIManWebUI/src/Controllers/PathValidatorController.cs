/*
 * Checks JSON and XML path expressions sent by the client and reports success or a formatted
 * message instead of throwing. Each endpoint parses the path with a parser that is created lazily
 * and cached on the controller instance, and both XML endpoints share one XPathParser. A parser's
 * own parse exception is formatted with PATH_VALIDATION_ERR. Any other exception is formatted with
 * PATH_VALIDATION_UNEXPECTED_ERR. In both cases the exception message is passed as the format
 * argument.
 */
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System;
using System.Web;
using System.Web.Http;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Controllers
{
    [RoutePrefix("api/pathvalidator")]
    public class PathValidatorController : ApiController
    {
        /// <summary>
        /// Created on first use and reused by later calls on this instance.
        /// </summary>
        private JSONParser _jsonParser = null;
        private XPathParser _xmlParser = null;

        [Route("validatejson")]
        [HttpPost]
        public async Task<ValidationResult> ValidateJSONPath([FromBody] ValidatePathRequest request)
        {
            try
            {
                if (this._jsonParser == null)
                    this._jsonParser = new JSONParser();
                this._jsonParser.Parse(request.Path);
                return await CreateResult(true, string.Empty);
            }
            catch (JSONPathParseException ex)
            {
                // Only the JSON parser's own parse exception is reported as an ordinary invalid
                // path.
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, (object)ex.Message));
            }
            catch (Exception ex)
            {
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, (object)ex.Message));
            }
        }

        [Route("validatexml")]
        [HttpPost]
        public async Task<ValidationResult> ValidateXmlPath([FromBody] ValidatePathRequest request)
        {
            try
            {
                if (this._xmlParser == null)
                    this._xmlParser = new XPathParser();
                this._xmlParser.Parse(request.Path);
                return await CreateResult(true, string.Empty);
            }
            catch (XPathParseException ex)
            {
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, (object)ex.Message));
            }
            catch (Exception ex)
            {
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, (object)ex.Message));
            }
        }

        [Route("validatexmlnamespaced")]
        [HttpPost]
        public async Task<ValidationResult> ValidateNamespacedXmlPath([FromBody] ValidatePathRequest request)
        {
            try
            {
                // A new namespace manager is built for each call, so namespaces from one request
                // never carry over to another. A null Namespaces list throws in the loop and is
                // reported through the unexpected-error branch.
                XmlNSManager nsManager = new XmlNSManager(new XmlHelper(), false);
                foreach (var ns in request.Namespaces)
                {
                    nsManager.AddNamespace(ns);
                }
                if (this._xmlParser == null)
                    this._xmlParser = new XPathParser();
                // Unlike ValidateXmlPath, this parse is given the namespace manager built above.
                this._xmlParser.Parse(request.Path, nsManager);
                return await CreateResult(true, string.Empty);
            }
            catch (XPathParseException ex)
            {
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, (object)ex.Message));
            }
            catch (Exception ex)
            {
                return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, (object)ex.Message));
            }
        }

        /// <summary>
        /// Wraps the outcome in a completed task; on success, Exception is an empty string.
        /// </summary>
        private Task<ValidationResult> CreateResult(bool result, string exceptionString)
        {
            return Task.FromResult(new ValidationResult()
            {
                IsSuccess = result,
                Exception = exceptionString
            });
        }
    }
}
