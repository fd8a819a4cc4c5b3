/*
 * Carries an error model in an exception: RequestExceptionModel holds a message, an exception
 * message, a type, a stack trace, and an inner model nested the same way.
 */
namespace Pelrobex.IManWebUI.Blazor.Model
{
    using System;

    public class RequestException : Exception
    {
        public string Title
        {
            get
            {
                // The parameterless constructor leaves the model null, so the model must be set
                // before Title is read.
                return RequestExceptionModel.Message;
            }
        }
        public RequestExceptionModel RequestExceptionModel { get; set; }
    
        public RequestException()
        {
        }

        public RequestException(RequestExceptionModel requestExceptionModel)
        {
            RequestExceptionModel = requestExceptionModel;
        }
}

    public class RequestExceptionModel
    {
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string StackTrace { get; set; }
        public RequestExceptionModel InnerException { get; set; }
    }
}
