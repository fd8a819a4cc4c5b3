/*
 * Wraps a WebException and keeps its status. When there was an HTTP response, it also keeps that
 * response read as a UTF-8 string, so callers such as AzureAuthRequester can read an error body.
 * Both values are written to and restored from serialization info under fixed keys.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using Pelrobex.Utils.Net;

namespace Pelrobex.Utils.Mail
{
    [System.Serializable]
    public class EmailServiceHttpException : System.Exception, ISerializable
    {
        private const string SERIALIZE_STATUS_KEY = "serializestatus";
        private const string SERIALIZE_RESPONSE_KEY = "serializeresponsestatus";

        public EmailServiceHttpException(System.Net.WebException ex) : base(ex.Message)
        {
            WebStatus = ex.Status;
            // Response stays null for failures without an HTTP response, so callers must check it
            // before reading it.
            if (ex.Response is HttpWebResponse webResponse)
            {
                Response = new StringResponse(webResponse, System.Text.Encoding.UTF8);
            }
        }

        protected EmailServiceHttpException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            WebStatus = (WebExceptionStatus)info.GetInt32(SERIALIZE_STATUS_KEY);
            Response = (IResponse<string>)info.GetValue(SERIALIZE_RESPONSE_KEY, typeof(IResponse<string>));
        }

        public WebExceptionStatus WebStatus { get; }
        public Pelrobex.Utils.Net.IResponse<string> Response { get; }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The status is stored as its int value and cast back in the deserializing
            // constructor.
            info.AddValue(SERIALIZE_STATUS_KEY, (int)WebStatus);
            info.AddValue(SERIALIZE_RESPONSE_KEY, Response);
        }
    }
}
