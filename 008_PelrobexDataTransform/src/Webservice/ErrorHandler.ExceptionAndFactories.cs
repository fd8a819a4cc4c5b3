/*
 * Defines the exception that carries a failed web call's status and response, and two factories
 * that hand out one cached request handler per behaviour. The exception keeps the
 * WebExceptionStatus and, when the server answered, a response that holds either a string or raw
 * bytes, chosen by W. Both factories key their caches on BehaviourId, build a handler the first
 * time an id is seen, and return that same instance on every later call. A cached handler is never
 * rebuilt, so later changes to a behaviour that keeps the same id still get the first handler.
 * TraceHandlerFactory returns no handler at all when tracing is off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Resources.Enum.Jobs;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Http;
using Pelrobex.Utils.Retry;
using Pelrobex.Utils.File;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Xml.XSLT;
using Pelrobex.Utils.Web.Mime;
using Newtonsoft.Json;
using Pelrobex.Utils.Xml.Soap;
using LorveVel;
using Pelrobex.Utils.Xml.Serialisation;
using Helper = Pelrobex.Utils.Xml.Soap.Helper;
using Pelrobex.Log;
using Pelrobex.Resources;


namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// KnownType lets data-contract serialization handle the two concrete response types that can
    /// sit behind the IResponse&lt;W&gt; property.
    /// </summary>
    [Serializable]
    [KnownType(typeof(StringResponse))]
    [KnownType(typeof(ByteResponse))]
    public class WebserviceException<W> : Exception, ISerializable
    {
        private const string SERIALIZE_STATUS_KEY = "serializestatus";
        private const string SERIALIZE_RESPONSE_KEY = "serializeresponsestatus";
        
        /// <summary>
        /// The message and status come from the WebException. A response is kept only when it is an
        /// HttpWebResponse: W of string gives a UTF-8 StringResponse, and any other W gives a
        /// ByteResponse. The as cast leaves Response null if the created type does not implement
        /// IResponse&lt;W&gt;.
        /// </summary>
        public WebserviceException(System.Net.WebException ex)
            : base(ex.Message) 
        {
            WebStatus= ex.Status;
            
            // WebException.Response is null when no reply was received, as after a timeout, so
            // Response stays null and only WebStatus describes the failure.
            var httpResponse = ex.Response as System.Net.HttpWebResponse;
            if (httpResponse != null)
            {
                if(typeof(W) == typeof(string)) 
                    Response = new StringResponse(httpResponse, System.Text.Encoding.UTF8) as IResponse<W>;
                else 
                Response = new ByteResponse(httpResponse) as IResponse<W>;
            }
        }

        public WebserviceException(string message, System.Net.WebExceptionStatus status, IResponse<W> response)
            : base(message)
        {
            Response = response;
            WebStatus = status;
        }
        
        /// <summary>
        /// Reads back the two keys written by GetObjectData, so the key constants must stay in step
        /// on both sides.
        /// </summary>
        protected WebserviceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            WebStatus = (System.Net.WebExceptionStatus)info.GetInt32(SERIALIZE_STATUS_KEY);
            Response = (IResponse<W>)info.GetValue(SERIALIZE_RESPONSE_KEY, typeof(IResponse<W>));
        }

        public System.Net.WebExceptionStatus WebStatus
        {
            get;
        }

        public IResponse<W> Response
        {
            get;
        }

        /// <summary>
        /// The status is stored as an int and cast back to WebExceptionStatus when the exception is
        /// deserialized.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_STATUS_KEY, (int)WebStatus);
            info.AddValue(SERIALIZE_RESPONSE_KEY, Response);
        }
    }

    
    internal class ErrorHandlerFactory : IRequestHandlerFactory
    {
        /// <summary>
        /// Maps BehaviourId to its ErrorHandler; entries are added once and never replaced or
        /// removed.
        /// </summary>
        private Dictionary<string, IHttpExecuteHandler> _traceCache = new Dictionary<string, IHttpExecuteHandler>();
        /// <summary>
        /// A null behaviour returns null, and an empty or null BehaviourId throws ArgumentException
        /// before the cache is used.
        /// </summary>
        public IHttpExecuteHandler GetHandler(WebserviceBehaviour wsBehaviour)
        {
            if (wsBehaviour == null)
            {
                return null;
            }

            ExceptionExtensions.Check<ArgumentException>(string.IsNullOrEmpty(wsBehaviour.BehaviourId) == false,
                                                         "wsBehaviour.BehaviourId is empty or null");
            IHttpExecuteHandler handler;
            if(_traceCache.TryGetValue(wsBehaviour.BehaviourId, out handler))
            {
                return handler;
            }

            return CreateAddNewHandler(wsBehaviour);
        }

        private IHttpExecuteHandler CreateAddNewHandler(WebserviceBehaviour wsBehaviour)
        {
            IHttpExecuteHandler handler = new ErrorHandler(wsBehaviour);
            // Add would throw on a duplicate id, but GetHandler only reaches this after
            // TryGetValue has missed.
            _traceCache.Add(wsBehaviour.BehaviourId, handler);
            return handler;
        }
    }

    /// <summary>
    /// Works like ErrorHandlerFactory but builds TraceHandler instances and only when the behaviour
    /// has Trace enabled.
    /// </summary>
    internal class TraceHandlerFactory : IRequestHandlerFactory
    {
        private Dictionary<string, IHttpExecuteHandler> _traceCache = new Dictionary<string, IHttpExecuteHandler>();
        public IHttpExecuteHandler GetHandler(WebserviceBehaviour wsBehaviour)
        {
            if (wsBehaviour == null)
            {
                return null;
            }

            ExceptionExtensions.Check<ArgumentException>(
                string.IsNullOrEmpty(wsBehaviour.BehaviourId) == false, "wsBehaviour.BehaviourId is empty or null");

            // With tracing off nothing is created or cached. If Trace is turned on again later,
            // the handler cached earlier for that id is reused.
            if(wsBehaviour.Trace == false)
            {
                return null;
            }

            IHttpExecuteHandler handler = null;
            if (_traceCache.TryGetValue(wsBehaviour.BehaviourId, out handler))
            {
                return handler;
            }

            return CreateAddNewHandler(wsBehaviour);
        }

        private IHttpExecuteHandler CreateAddNewHandler(WebserviceBehaviour wsBehaviour)
        {
            IHttpExecuteHandler handler = new TraceHandler(wsBehaviour);
            _traceCache.Add(wsBehaviour.BehaviourId, handler);
            return handler;
        }
    }
}
