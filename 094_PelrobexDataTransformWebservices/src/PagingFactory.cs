/*
 * Builds the paging handler chain for one web behaviour. The chain ends in a ConcretePageHandler.
 * A handler chosen by the behaviour's PagingType is placed in front of it. An ErrorCodePaging
 * handler goes in front of everything when the deserialized PagingSettings give a non-zero
 * EndOfRequestStatusCode. Each added handler is initialised with the same settings and behaviour
 * before it is linked, and the outermost handler is returned.
 */
using System;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Resources;
using Pelrobex.Utils;    
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    public class PagingFactory
    {
        public static IPagingHandler Get(WebBehaviourDto wsBehaviour)
        {
            var startHandler = new ConcretePageHandler();

            // Without a behaviour, the chain is just the terminal handler.
            if (wsBehaviour == null)
                return startHandler;

            IPagingHandler currentHandler = startHandler;
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(wsBehaviour.BehaviourId), "wsBehaviour is null");

            // Throws ArgumentException for a paging type the switch does not handle.
            var pageHandler = Create(wsBehaviour.PagingType);
            // A missing PageSettings string is passed as empty text. The null check further down
            // guards the error-code handler in case no settings object results.
            var settings =
                JSONConverter.DeserializeObject<PagingSettings>(wsBehaviour.PageSettings ?? string.Empty);

            // Paging.eNone gives no page handler here, but the error-code handler below can still
            // be added.
            if (pageHandler != null)
            {
                pageHandler.Initialise(settings, wsBehaviour);
                pageHandler.NextHandler = currentHandler;

                currentHandler = pageHandler;
            }

            if (settings != null && settings.EndOfRequestStatusCode != 0)
            {
                var errorHandler = new ErrorCodePaging();
                errorHandler.Initialise(settings, wsBehaviour);
                // Each new handler points at the previous outermost one. For eUrl with
                // EndOfRequestStatusCode 404, calls therefore flow ErrorCodePaging, then
                // UrlPageRequest, then ConcretePageHandler.
                errorHandler.NextHandler = currentHandler;

                currentHandler = errorHandler;
            }

            return currentHandler;
        }

        /// <summary>
        /// Returns null only for Paging.eNone. An unknown value throws ArgumentException.
        /// </summary>
        private static IPagingHandler Create(Paging pageType)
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
                    throw new ArgumentException(string.Format(WebservicesRsrc.EXCEPTION_PAGING_TYPE_NOT_HANDLED, pageType.ToString(), nameof(PagingFactory)));
            }
        }
    }
}
