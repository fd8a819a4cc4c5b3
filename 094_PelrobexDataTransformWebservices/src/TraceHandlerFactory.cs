/*
 * Supplies one TraceHandler per behaviour id, cached in a concurrent dictionary. In design mode
 * every behaviour gets a handler. Otherwise only behaviours with Trace set get one, and the rest
 * get null so no tracing handler is added.
 */
using System;
using System.Collections.Concurrent;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Net;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Transform.Webservices
{
	public class TraceHandlerFactory : IRequestHandlerFactory
	{
		private ITransformAuditController _transformAuditController;
		private ConcurrentDictionary<string, IHttpExecuteHandler> _traceCache = new ConcurrentDictionary<string, IHttpExecuteHandler>();

		public TraceHandlerFactory ( ITransformAuditController transformAuditController )
		{
			_transformAuditController = transformAuditController;
		}

		public IHttpExecuteHandler GetHandler ( WebBehaviourDto wsBehaviour )
		{
			// Design mode skips the BehaviourId check and the behaviour's Trace flag.
			if ( _transformAuditController.DesignMode && wsBehaviour != null )
			{
				if ( _traceCache.TryGetValue ( wsBehaviour.BehaviourId, out var newHandler ) ) 
					return newHandler;
				else
					return CreateAddNewHandler ( wsBehaviour );
			}

			if ( wsBehaviour == null ) 
				return null;

			ExceptionExtensions.Check<ArgumentException> ( !string.IsNullOrEmpty ( wsBehaviour.BehaviourId ), "wsBehaviour.BehaviourId is empty or null" );
			
			if ( !_transformAuditController.DesignMode && !wsBehaviour.Trace )
				return null;

			if ( _traceCache.TryGetValue ( wsBehaviour.BehaviourId, out var handler ) ) 
				return handler;

			return CreateAddNewHandler ( wsBehaviour );
		}

		private IHttpExecuteHandler CreateAddNewHandler ( WebBehaviourDto wsBehaviour )
		{
			var newHandler = new TraceHandler ( wsBehaviour, _transformAuditController );
			// If another thread stored a handler first, GetOrAdd returns that one and the handler
			// just built is dropped.
			return _traceCache.GetOrAdd ( wsBehaviour.BehaviourId, newHandler );
		}
	}
}
