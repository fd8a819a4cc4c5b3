/*
 * Extracts the image URL from an XML image-service reply. The text is parsed, the Url node under
 * the root Image element is found in the service's namespace, and the value is checked to be
 * non-empty and an absolute URI. Each failing step throws an HttpException 500 with its own
 * resource message, so the handler answers 500.
 */
using Pelrobex.Utils;
using System;
using System.Xml;

namespace Pelrobex.IManWebUI.HttpHandlers.Concur
{
    /// <summary>
    /// Parses the Concur Invoice Image Service response.
    /// </summary>
    internal static class ConcurResponseParser
    {
        /// <summary>
        /// Gets the image URL from the Concur Invoice Image Service response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        internal static string GetURLFromResponse(string response)
        {
            string imageURL = string.Empty;

            XmlDocument imageDocument = new XmlDocument();
            try
            {
                // Malformed or empty XML raises XmlException, which is reported as an invalid
                // response.
                imageDocument.LoadXml(response);
            }
            catch (XmlException)
            {
                throw new System.Web.HttpException(500, HttpHandlersRsrc.CONCUR_EXCEPTION_RESPONSE_INVALID);
            }

            XmlNamespaceManager nsManager = new XmlNamespaceManager(imageDocument.NameTable);
            // The "def" prefix maps to the reply's default namespace; without it the unprefixed
            // XPath would match nothing.
            nsManager.AddNamespace("def", "http://www.concursolutions.com/api/image/2011/02");
            XmlHelper xmlHelper = new XmlHelper();
            xmlHelper.XmlDocument = imageDocument;
            xmlHelper.NamespaceManager = nsManager;
            XmlNode imageNode = xmlHelper.GetNode("/def:Image/def:Url");

            if (imageNode == null)
            {
                throw new System.Web.HttpException(500, HttpHandlersRsrc.CONCUR_EXCEPTION_RESPONSE_MISSING_IMAGE_URL);
            }

            imageURL = XmlHelper.GetNodeValue(imageNode);
            // An element with no text yields an empty value and is rejected here.
            if (string.IsNullOrEmpty(imageURL))
            {
                throw new System.Web.HttpException(500, HttpHandlersRsrc.CONCUR_EXCEPTION_RESPONSE_URL_BLANK);
            }

            try
            {
                // The Uri constructor only accepts absolute URIs, so a relative value like
                // "/img/1" throws and becomes a 500.
                Uri targetUri = new Uri(imageURL);
            }
            catch (UriFormatException)
            {
                throw new System.Web.HttpException(500, HttpHandlersRsrc.CONCUR_EXCEPTION_RESPONSE_URL_INVALID);
            }

            return imageURL;
        }
    }
}
