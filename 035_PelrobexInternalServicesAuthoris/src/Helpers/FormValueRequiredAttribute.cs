/*
 * An action selector that matches a handler only when a posted form carries a non-empty value
 * under the given field name. This lets handlers on one route be told apart by which field a form
 * posts. The checks run from cheap header tests to reading the body.
 */
using Microsoft.AspNetCore.Mvc.ActionConstraints;

namespace Pelrobex.InternalServices.Authorisation.Helpers
{
        //From: https://github.com/dotnet/aspnetcore/blob/v3.0.0/src/Mvc/Mvc.ViewFeatures/src/ButtonActionHtmlExtensions.cs
        public sealed class FormValueRequiredAttribute : ActionMethodSelectorAttribute
        {
            private readonly string _name;

            public FormValueRequiredAttribute(string name)
            {
                _name = name;
            }

            public override bool IsValidForRequest(Microsoft.AspNetCore.Routing.RouteContext context,
                                                   Microsoft.AspNetCore.Mvc.Abstractions.ActionDescriptor action)
            {
                // Requests made with these methods carry no form body, so they never match.
                if (string.Equals(context.HttpContext.Request.Method, "GET", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(context.HttpContext.Request.Method, "HEAD", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(context.HttpContext.Request.Method, "DELETE", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(context.HttpContext.Request.Method, "TRACE", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // Without a content type there is no form to read.
                if (string.IsNullOrEmpty(context.HttpContext.Request.ContentType))
                {
                    return false;
                }

                // A prefix test allows parameters, so 'application/x-www-form-urlencoded;
                // charset=utf-8' matches, but multipart/form-data does not.
                if (!context.HttpContext.Request.ContentType.StartsWith(
                    "application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // Form is read only after the checks above, because reading it from a non-form
                // body throws; a field sent empty counts as absent.
                return !string.IsNullOrEmpty(context.HttpContext.Request.Form[_name]);
            }
        }
}
