/*
 * Signals misuse of the metadata client, such as steps called before a presenter is loaded or an
 * unknown import type, with the usual exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.MetaData.Client
{
    [Serializable]
    public class MetaDataClientException : Exception
    {
        public MetaDataClientException(string message) : base(message)
        {
        }

        public MetaDataClientException(string message, Exception inner) : base(message, inner)
        {
        }

        protected MetaDataClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
