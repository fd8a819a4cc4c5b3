/*
 * Field-based classes for an OAuth token response, an OAuth error response and REST error entries,
 * with field names that follow the JSON keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Model.OAuth
{
    #region Authentication Object Model


    public class AuthErrorResponse
    {
        public string error_description;
        public string error;
    }

    public class AuthToken
    {
        public string id;
        public string issued_at;
        public string instance_url;
        public string signature;
        public string access_token;
        public string token_type;
    }
    #endregion

    class ErrorResponse
    {
        public string message;
        public string errorCode;
    }

    /// <summary>
    /// Lets a JSON array of errors deserialize as one typed list.
    /// </summary>
    class ErrorResponses : List<ErrorResponse>
    {
    }
}
