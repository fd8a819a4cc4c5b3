/*
 * Exception the form writer throws when a multipart file part cannot be built, such as a missing
 * file or a failed read, with the standard serialisable constructors.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    class FormUrlWroterMultipartException : Exception
    {
        public FormUrlWroterMultipartException(string message) : base(message) { }
        public FormUrlWroterMultipartException(string message, Exception inner) : base(message, inner) { }
        protected FormUrlWroterMultipartException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
