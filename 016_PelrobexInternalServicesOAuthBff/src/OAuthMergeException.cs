/*
 * Serializable exception that carries a message and, optionally, an inner exception as its cause.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.OAuthBff.Client
{
    [Serializable]
    public class OAuthMergeException : Exception
    {
        public OAuthMergeException(string message) : base(message) { }

        public OAuthMergeException(string message, Exception inner) : base(message, inner) { 
        }

        /// <summary>
        /// Works with the Serializable attribute so that runtime serialization can rebuild the
        /// exception from stored data.
        /// </summary>
        protected OAuthMergeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
