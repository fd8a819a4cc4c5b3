/*
 * Exception that carries an HTTP status code with its message, assigned only by the constructor.
 */
using System;
using System.Net;

namespace Pelrobex.Log.Model
{
    public class HttpStatusException : Exception
    {
        public HttpStatusCode Status { get; private set; }
        public HttpStatusException(HttpStatusCode status, string msg) : base(msg)
        {
            Status = status;
        }
    }
}
