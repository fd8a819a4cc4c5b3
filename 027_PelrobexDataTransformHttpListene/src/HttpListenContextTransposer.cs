/*
 * Exposes an IHttpListenerContext<string> as a flat set of named fields, all under the "Http."
 * prefix. GetValue resolves fixed names such as "Http.Method" directly. It resolves prefixed names
 * by lookup: "Http.Param." in parameters, "Http.Hdr." in headers and "Http.User." in the custom
 * property set. GetFields lists the names GetValue can resolve for the current context, and
 * GetValues fills an array by calling GetValue once per name.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using System.Collections.Generic;
    using System.Linq;

    public class HttpListenContextTransposer
    {
        public const string FLD_HTTP_PFX = "Http.";
        /// <summary>
        /// nameof yields the property name, so this constant is "Http.Method"; Route, CorrelationId
        /// and Content follow the same pattern.
        /// </summary>
        public const string FLD_HTTP_METHOD = "Http." + nameof(RequestContext<object>.Method);
        public const string FLD_HTTP_ROUTE = "Http." + nameof(RequestContext<object>.Route);
        public const string FLD_HTTP_CORRELATION_ID = "Http." + nameof(RequestContext<object>.CorrelationId);
        public const string FLD_HTTP_PARAM_PFX = "Http.Param.";
        public const string FLD_HTTP_HDR_PFX = "Http.Hdr.";
        public const string FLD_HTTP_USER_PFX = "Http.User.";
        public const string FLD_HTTP_USER_ID = "Http.User.UserId";
        public const string FLD_HTTP_CONTENT = "Http." + nameof(RequestContext<object>.Content);

        private IHttpListenerContext<string> _listenContext;

        public HttpListenContextTransposer(IHttpListenerContext<string> httpListenerContext)
        {
            _listenContext = httpListenerContext;
        }

        /// <summary>
        /// Returns null for a null name, an unknown name or a missing entry.
        /// </summary>
        public object GetValue(string field)
        {
            switch (field)
            {
                case FLD_HTTP_METHOD: return _listenContext.RequestContext.Method;
                case FLD_HTTP_ROUTE: return _listenContext.RequestContext.Route;
                case FLD_HTTP_CORRELATION_ID: return _listenContext.RequestContext.CorrelationId;
                // This case is matched before the prefix checks, so "Http.User.UserId" always
                // yields WebUserId and never a custom property named UserId.
                case FLD_HTTP_USER_ID: return _listenContext.WebUserId;
                case FLD_HTTP_CONTENT: return _listenContext.RequestContext.Content;
                case null: break;
                default:
                    if (field.StartsWith(FLD_HTTP_PARAM_PFX))
                    {
                        // "Http.Param.id" looks up key "id". With no match, FirstOrDefault returns
                        // a default pair whose Value is null.
                        return _listenContext.RequestContext.Parameters.FirstOrDefault(parameter => parameter.Key == field.Substring(FLD_HTTP_PARAM_PFX.Length)).Value;
                    }
                    else if (field.StartsWith(FLD_HTTP_HDR_PFX))
                    {
                        var value = _listenContext.RequestContext.Headers.FirstOrDefault(parameter => parameter.Key == field.Substring(FLD_HTTP_HDR_PFX.Length)).Value;

                        // Several header values are joined with commas, e.g. ["gzip","br"] gives
                        // "gzip,br".
                        return value != null ? string.Join(",", value) : null;
                    }
                    else if (field.StartsWith(FLD_HTTP_USER_PFX) && _listenContext.CustomPropertySet != null)
                    {
                        // Without a custom property set, user fields fall through to null. With
                        // one, an unmatched name also gives null through the ?. operator.
                        return _listenContext.CustomPropertySet.CustomProperties.FirstOrDefault(property => property.Name == field.Substring(FLD_HTTP_USER_PFX.Length))?.Value;
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// values must have at least as many slots as fields; a null fields array leaves values
        /// untouched.
        /// </summary>
        public void GetValues(string[] fields, object[] values)
        {
            if (fields == null)
            {
                return;
            }

            for (var i = 0; i < fields.Length; i++)
            {
                values[i] = GetValue(fields[i]);
            }
        }

        /// <summary>
        /// Order: the three fixed request fields, one per parameter, one per header, user id,
        /// content, then one per custom property. Parameters and Headers must not be null.
        /// </summary>
        public List<string> GetFields()
        {
            List<string> result = new List<string> { FLD_HTTP_METHOD, FLD_HTTP_ROUTE, FLD_HTTP_CORRELATION_ID };
            result.AddRange(_listenContext.RequestContext.Parameters.Select(parameter => FLD_HTTP_PARAM_PFX + parameter.Key));
            result.AddRange(_listenContext.RequestContext.Headers.Select(parameter => FLD_HTTP_HDR_PFX + parameter.Key));
            result.Add(FLD_HTTP_USER_ID);
            result.Add(FLD_HTTP_CONTENT);
            if (_listenContext.CustomPropertySet != null)
            {
                result.AddRange(_listenContext.CustomPropertySet.CustomProperties.Select(property => FLD_HTTP_USER_PFX + property.Name));
            }

            return result;
        }
    }
}
