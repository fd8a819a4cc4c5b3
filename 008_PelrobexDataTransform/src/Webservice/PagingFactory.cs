/*
 * Builds the chain of paging handlers for a webservice behaviour; calls enter at the returned head
 * and travel down NextHandler links. ConcretePageHandler is always the tail. A handler chosen by
 * PagingType goes in front of it, and an ErrorCodePaging handler goes at the head when an
 * end-of-request status code is set. Each call builds new instances, so page counters are never
 * shared between chains.
 */
using Pelrobex.Jobdata.Entities;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservice
{
    public class PagingFactory
    {
        /// <summary>
        /// A null behaviour gets just the default handler. Example: eJSONBody with
        /// EndOfRequestStatusCode 404 gives ErrorCodePaging, then JSONBodyPageRequest, then
        /// ConcretePageHandler.
        /// </summary>
        public static IPagingHandler Get(WebserviceBehaviour wsBehaviour)
        {
            var defaultPaging = new ConcretePageHandler();
            if (wsBehaviour == null)
            {
                return defaultPaging;
            }

            IPagingHandler nextHandler = defaultPaging;
            ExceptionExtensions.Check<System.ArgumentException>(
                string.IsNullOrEmpty(wsBehaviour.BehaviourId) == false, "wsBehaviour is null");
            var pagingSettings = JSONConverter.DeserializeObject<PagingSettings>(wsBehaviour.PageSettings);
            var handler = Create(wsBehaviour.PagingType);
            if(handler != null)
            {
                handler.Initialise(pagingSettings, wsBehaviour);
                // The type handler is linked to the tail before becoming the new head, so requests
                // reach it before the default handler.
                handler.NextHandler = nextHandler;
                nextHandler = handler;
            }

            // A code of 0, the PagingSettings default, leaves the error-code handler out.
            if (pagingSettings != null && pagingSettings.EndOfRequestStatusCode != 0)
            {
                var eocHandler = new ErrorCodePaging();
                eocHandler.Initialise(pagingSettings, wsBehaviour);
                eocHandler.NextHandler = nextHandler;
                nextHandler = eocHandler;
            }
            
            return nextHandler;
        }

        /// <summary>
        /// eNone returns null so the chain keeps only the default handler. Enum values not listed
        /// throw ArgumentException naming the type.
        /// </summary>
        private static IPagingHandler Create(Pelrobex.Resources.Paging pageType)
        {
            switch (pageType)
            {
                case Paging.eNone:
                    return null; 
                case Paging.eUrl:
                    return new UrlPageRequest();
                case Paging.eJSONBody:
                    return new JSONBodyPageRequest();
                case Paging.eXmlBody:
                    return new XmlBodyPageRequest();
                case Paging.eJSONResponse:
                    return new JSONResponsePageRequest();
                case Paging.eXmlResponse:
                    return new XMLResponsePageRequest();
                case Paging.eHeaderLink:
                    return new HeaderLinkPager();
                default:
                    throw new System.ArgumentException(string.Format(
                        Pelrobex.Data.Transform.TransformRsrc.EXCEPTION_PAGING_TYPE_NOT_HANDLED,
                        pageType.ToString(), "PagingFactory"));
            }
        }
    }
}
