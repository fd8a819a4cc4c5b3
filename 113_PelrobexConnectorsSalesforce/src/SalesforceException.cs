/*
 * Exception for Salesforce failures that carries two extra strings, Body and Response, each empty
 * unless the caller supplies it; one constructor also wraps an inner exception, and the protected
 * one supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Salesforce
{
    [Serializable]
    public class SalesforceException : Exception
    {
        public string Body { get; }
        public string Response { get; }


        public SalesforceException(string message, string body = "", string response="") : base(message) {
            Body = body;
            Response = response;
        }

        public SalesforceException(string message, Exception inner, string body = "", string response = "") : base(message,inner) {
            Body = body;
            Response = response;
        }

        protected SalesforceException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
