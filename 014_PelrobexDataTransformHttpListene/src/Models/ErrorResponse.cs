using System;
using System.Net;

namespace Pelrobex.Data.Transform.HttpListener.Models
{
    public class ErrorResponse
    {
        /// <summary>
        /// The exception type name becomes Type and its message becomes Title.
        /// </summary>
        public ErrorResponse(Exception ex, HttpStatusCode status)
        {
            Type = ex.GetType().Name;
            Status = (int)status;
            Title = ex.Message;
        }

        public string Type { get; }
        public int Status { get; }
        public string Title { get; }
    }
}
