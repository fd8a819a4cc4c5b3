/*
 * Keeps one throttle handler per BehaviourId and returns it as the request handler for that
 * behaviour. On every lookup the cached handler is checked against the behaviour's current
 * throttle type. A changed type disposes and replaces the handler; an unchanged type
 * re-initialises it with the current settings, so settings edits take effect without a new
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Schema;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.File;
using Pelrobex.Utils.Http;
using Pelrobex.Utils.Xml;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.Webservice
{
    internal class ThrottleFactory : IRequestHandlerFactory
    {
        /// <summary>
        /// Maps BehaviourId to its live throttle handler, which carries state such as a leaky
        /// bucket's timing between requests.
        /// </summary>
        private Dictionary<string, IThrottleHandler> _throttlers = new Dictionary<string, IThrottleHandler>();

        public IHttpExecuteHandler GetHandler(WebserviceBehaviour wsBehaviour)
        {
            if (wsBehaviour == null)
            {
                return null;
            }

            // A null behaviour returns null; an empty id throws ArgumentException.
            ExceptionExtensions.Check<ArgumentException>(string.IsNullOrEmpty(wsBehaviour.BehaviourId) == false, 
                "wsBehaviour.BehaviourId is empty or null");

            IThrottleHandler handler = null;
            if (_throttlers.TryGetValue(wsBehaviour.BehaviourId, out handler) == false)
            {
                return CreateAddNewHandler(wsBehaviour);
            }

            // The entry must be removed before CreateAddNewHandler runs, because Dictionary.Add
            // throws on an existing key.
            if(IsMatch(wsBehaviour.HttpThrottleType, handler) == false)
            {
                DisposeObj(handler);
                _throttlers.Remove(wsBehaviour.BehaviourId); 
                return CreateAddNewHandler(wsBehaviour);
            }
            // Runs on every reuse. ThrottleLeakyBucket keeps its throttle when settings are equal
            // and may switch it off after being idle.
            handler.Initialise(wsBehaviour.HttpThrottleSettings);
            return handler;
        }

        private IThrottleHandler CreateAddNewHandler(WebserviceBehaviour wsBehaviour)
        {
            var handler = Create(wsBehaviour.HttpThrottleType);
            handler.Initialise(wsBehaviour.HttpThrottleSettings);

            _throttlers.Add(wsBehaviour.BehaviourId, handler);
            return handler;
        }

        /// <summary>
        /// Only eNone and eLeakyBucket are mapped; any other value throws ArgumentException.
        /// </summary>
        private IThrottleHandler Create(HttpThrottle throttleType)
        {
            switch (throttleType)
            {
                case HttpThrottle.eNone:
                    return new ThrottleNone();
                case HttpThrottle.eLeakyBucket:
                    return new ThrottleLeakyBucket();
            }
            throw new ArgumentException("throttleType");
        }

        /// <summary>
        /// True only when the handler's concrete class fits the requested type, for example
        /// eLeakyBucket with ThrottleLeakyBucket.
        /// </summary>
        private bool IsMatch(HttpThrottle throttleType, IThrottleHandler handler)
        {
            return (throttleType == HttpThrottle.eNone && handler is ThrottleNone)
                || (throttleType == HttpThrottle.eLeakyBucket && handler is ThrottleLeakyBucket);
        }

        /// <summary>
        /// Disposes only objects that implement IDisposable; a ThrottleNone is simply dropped.
        /// </summary>
        private void DisposeObj(object obj)
        {
            var disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = null;
            }
        }
    }
}
