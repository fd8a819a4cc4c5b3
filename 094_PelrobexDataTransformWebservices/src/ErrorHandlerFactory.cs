/*
 * Hands out one ErrorHandler per behaviour id, creating it on the first request for that id and
 * returning the same instance afterwards.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.Webservices
{
    public class ErrorHandlerFactory : IRequestHandlerFactory
    {
        /// <summary>
        /// Keyed by BehaviourId only, so a later behaviour with the same id but a different error
        /// path gets the first handler and its path.
        /// </summary>
        private Dictionary<string, IHttpExecuteHandler> _traceCache = new Dictionary<string, IHttpExecuteHandler>();

        public IHttpExecuteHandler GetHandler(WebBehaviourDto wsBehaviour)
        {
            if (wsBehaviour == null)
                return null;
            
            // Rejects a behaviour without an id with an ArgumentException, since the id is the
            // cache key.
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(wsBehaviour.BehaviourId), "wsBehaviour.BehaviourId is empty or null");

            IHttpExecuteHandler retVal;
            if (_traceCache.TryGetValue(wsBehaviour.BehaviourId, out retVal))
            {
                return retVal;
            }

            return CreateAddNewHandler(wsBehaviour);
        }

        private IHttpExecuteHandler CreateAddNewHandler(WebBehaviourDto wsBehaviour)
        {
            IHttpExecuteHandler errorHandler = new ErrorHandler(wsBehaviour);
            _traceCache.Add(wsBehaviour.BehaviourId, errorHandler);
            return errorHandler;
        }
    }
}
