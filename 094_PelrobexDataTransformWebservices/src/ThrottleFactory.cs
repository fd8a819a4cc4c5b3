/*
 * Keeps one throttle handler per behaviour id and hands it out as that behaviour's request
 * handler. If the cached handler's type still matches the behaviour's HttpThrottleType, it is
 * re-initialised with the current settings. Otherwise it is disposed, removed and replaced by a
 * newly created and initialised one. Disposing the factory disposes every cached handler that is
 * disposable and empties the cache.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.Webservices
{
    public class ThrottleFactory : IRequestHandlerFactory, IDisposable
    {
        private readonly Dictionary<string, IThrottleHandler> _throttlers = new Dictionary<string, IThrottleHandler>();

        public IHttpExecuteHandler GetHandler(WebBehaviourDto wsBehaviour)
        {
            // No behaviour means no throttle handler in the chain.
            if (wsBehaviour == null) 
                return null;

            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(wsBehaviour.BehaviourId), "wsBehaviour.BehaviourId is empty or null");

            if (!_throttlers.TryGetValue(wsBehaviour.BehaviourId, out var handler))
                return CreateAddNewHandler(wsBehaviour);

            if (IsMatch(wsBehaviour.HttpThrottleType, handler))
            {
                // Initialise runs on every lookup, which lets ThrottleLeakyBucket pick up changed
                // settings and switch off an idle throttle.
                handler.Initialise(wsBehaviour.HttpThrottleSettings);
                return handler;
            }

            // The type has changed, for example from eLeakyBucket to eNone, so the old handler is
            // disposed before it is replaced.
            DisposeObj(handler);
            _throttlers.Remove(wsBehaviour.BehaviourId);

            return CreateAddNewHandler(wsBehaviour);
        }

        private IThrottleHandler CreateAddNewHandler(WebBehaviourDto wsBehaviour)
        {
            // An unknown throttle type throws here, before anything is added to the cache.
            var newHandler = Create(wsBehaviour.HttpThrottleType);
            newHandler.Initialise(wsBehaviour.HttpThrottleSettings);

            _throttlers.Add(wsBehaviour.BehaviourId, newHandler);
            return newHandler;
        }

        private IThrottleHandler Create(HttpThrottle throttleType)
        {
            switch (throttleType)
            {
                case HttpThrottle.eNone:
                    return new ThrottleNone();

                case HttpThrottle.eLeakyBucket:
                    return new ThrottleLeakyBucket();

                default:
                    throw new ArgumentException(nameof(throttleType));
            }
        }

        private bool IsMatch(HttpThrottle throttleType, IThrottleHandler handler)
        {
            return  (throttleType == HttpThrottle.eNone && handler is ThrottleNone)
                    || (throttleType == HttpThrottle.eLeakyBucket && handler is ThrottleLeakyBucket);
        }

        /// <summary>
        /// ThrottleNone is not IDisposable, so this does nothing for it.
        /// </summary>
        private void DisposeObj(Object obj)
        {
            (obj as IDisposable)?.Dispose();
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose touches the cached handlers. The finalizer path leaves them
            // alone.
            if( disposing ) 
            {
                foreach( var throttle in _throttlers.Values )   
                {
                    DisposeObj(throttle);
                }
                _throttlers.Clear();
            }
        }

        ~ThrottleFactory() 
        {
            Dispose(false);
        }
        #endregion
    }
}
