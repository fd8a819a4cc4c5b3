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

        /// <summary>
        /// The problem details of a failed listener request, with the correlation id sent in its
        /// response header.
        /// </summary>
        public ErrorResponse(int status, string title, Guid correlationId, string detail)
        {
            Status = status;
            Title = title;
            CorrelationId = correlationId;
            Detail = detail;
        }

        public string Type { get; }
        public int Status { get; }
        public string Title { get; }
        public Guid CorrelationId { get; }
        public string Detail { get; }
    }
}
