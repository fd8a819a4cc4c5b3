/*
 * A WCF service that checks JSONPath, XPath and namespace-aware XPath expressions by trying to
 * parse them, and reports the outcome as a ValidationResult instead of a fault. Each method
 * creates its parser on first use and keeps it on the service instance for later calls; the two
 * XPath methods share one parser. A parser-specific exception becomes the PATH_VALIDATION_ERR
 * message, and any other exception becomes the unexpected-error message. Each message has the
 * exception text filled in.
 */
using System.ServiceModel.Activation;
using System.ServiceModel;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils;
using IManWebResources = Pelrobex.IManWebUI.Resources;
using System;

namespace Pelrobex.IManWebUI.PathValidatorCtl
{
    /// <summary>
    /// Exception detail matters only for exceptions that escape a method. The validation methods
    /// catch what Parse throws and return it as a result.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class PathValidatorSvc : IPathValidator
    {
        #region private fields

        private static object _syncLock = new object();
        private JSONParser _jsonParser;
        private XPathParser _xmlParser;
        #endregion

        #region IPathValidator
        public ValidationResult ValidateJSONPath(string path)
        {
            try
            {
                // The parser is created once per service instance and then reused.
                if (_jsonParser is null)
                {
                    _jsonParser = new JSONParser();
                }
                _jsonParser.Parse(path);
                // Reaching here means Parse returned without throwing, so the message is empty.
                return CreateResult(true, string.Empty);
            }
            catch (JSONPathParseException jex)
            {
                // Path syntax errors are kept apart from other failures so that the caller sees
                // the parser's own message in the validation wording.
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_ERR, jex.Message));
            }
            catch (Exception ex)
            {
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
            }
        }

        public ValidationResult ValidateXmlPath(string path)
        {
            try
            {
                if (_xmlParser is null)
                {
                    _xmlParser = new XPathParser();
                }
                _xmlParser.Parse(path);
                return CreateResult(true, string.Empty);
            }
            catch (XPathParseException xex)
            {
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_ERR, xex.Message));
            }
            catch (Exception ex)
            {
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
            }
        }

        public ValidationResult ValidateNamespacedXmlPath(string path, string[] namespaces)
        {
            try
            {
                // A new namespace manager is built on each call from the given strings. A null
                // array makes the foreach throw, and the general catch turns that into the
                // unexpected-error result.
                var nsMgr = new XmlNSManager(new XmlHelper(), false);
                foreach (var ns in namespaces)
                {
                    nsMgr.AddNamespace(ns);
                }

                if (_xmlParser is null)
                {
                    _xmlParser = new XPathParser();
                }
                // The expression is parsed against the namespaces added above, so prefixes are
                // resolved through nsMgr.
                _xmlParser.Parse(path, nsMgr);

                return CreateResult(true, string.Empty);
            }
            catch (XPathParseException xex)
            {
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_ERR, xex.Message));
            }
            catch (Exception ex)
            {
                return CreateResult(false, string.Format(IManWebResources.Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// IsSuccess is the parse outcome. Exception holds the formatted message, or an empty
        /// string on success.
        /// </summary>
        private ValidationResult CreateResult(bool result, string exceptionString)
        {
            return new ValidationResult
            {
                IsSuccess = result,
                Exception = exceptionString
            };
        }

        #endregion
    }
}
