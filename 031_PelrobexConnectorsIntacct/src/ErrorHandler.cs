/*
 * Paging handler that lets the next handler in the chain fetch a page first. It then parses the
 * page text as XML and has IntacctProcessRequester.CheckForException inspect it before the
 * response is passed back. Initialise does nothing, and end-of-data detection is deferred to the
 * reader.
 */
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils.Net;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Intacct
{
    public class ErrorHandler : IPagingHandler
    {
        public void Initialise(
            PagingSettings pagingSettings,
            WebBehaviourDto webserviceBehaviour)
        {
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader
        {
            get { return true; }
        }

        public IResponse<T> PageRequest<T>(ref string requestUri,
            ref string body,
            ref bool endOfRequest,
            Dictionary<string, string> headers,
            PageRequestHandler<T> pageHandler
            )
        {

            IResponse<T> response = NextHandler.PageRequest<T>(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            XmlDocument xmlRepsponse = new XmlDocument();
            // The response must be an IResponse<string> that holds the complete XML text of the
            // page.
            xmlRepsponse.LoadXml((response as IResponse<string>).Value);
            XmlHelper xmlHelper = new XmlHelper();
            xmlHelper.XmlDocument = xmlRepsponse;
            IntacctProcessRequester.CheckForException(xmlHelper);
            return response;
        }
        

    }
}
