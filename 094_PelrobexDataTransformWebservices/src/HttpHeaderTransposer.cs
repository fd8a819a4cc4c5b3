/*
 * Expands placeholder values in HTTP header dictionaries and merges them into one. Both Transpose
 * overloads run header values through TransformTaskListGenerator.TransformString, one driven by a
 * Transaction and the other by a list of field replacements. GroupTransposedHeaders then combines
 * behaviour and request headers, with request values taking precedence. A failure on any single
 * value is rethrown as HttpHeaderTransposeException naming that header and its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    [Serializable]
    class HttpHeaderTransposeException : Exception
    {
        public HttpHeaderTransposeException(string message) : base(message)
        {
        }

        public HttpHeaderTransposeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected HttpHeaderTransposeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class HttpHeaderTransposer
    {
        public static Dictionary<string, string> Transpose(Dictionary<string, string> wsBehaviourHeaders,
            Dictionary<string, string> requestHeaders,
            Transaction transaction)
        {
            // A null transaction copies the values unchanged; a null dictionary becomes empty, so
            // the merge never sees null.
            var transposedBehaviourHeaders = wsBehaviourHeaders?.ToDictionary(kp => kp.Key, kp => transaction == null ? wsBehaviourHeaders[kp.Key] : TransposeWithTransaction(transaction, kp.Key, kp.Value))
                                      ?? new Dictionary<string, string>();

            var transposedRequestHeaders = requestHeaders?.ToDictionary(kp => kp.Key, kp => transaction == null ? requestHeaders[kp.Key] : TransposeWithTransaction(transaction, kp.Key, kp.Value))
                                     ?? new Dictionary<string, string>();

            return GroupTransposedHeaders(transposedBehaviourHeaders, transposedRequestHeaders);
        }

        public static Dictionary<string, string> Transpose(Dictionary<string, string> wsBehaviourHeaders,
            Dictionary<string, string> requestHeaders,
            List<TransformTaskFieldReplacement> fieldReplacements)
        {
            // Unlike the Transaction overload, values are always transformed; a null replacement
            // list is turned into an empty one inside TransposeWithReplacements.
            var transposedBehaviourHeaders = wsBehaviourHeaders?.ToDictionary(kp => kp.Key, kp => TransposeWithReplacements(fieldReplacements, kp.Key, kp.Value))
                                             ?? new Dictionary<string, string>();

            var transposedRequestHeaders = requestHeaders?.ToDictionary(kp => kp.Key, kp => TransposeWithReplacements(fieldReplacements, kp.Key, kp.Value))
                                           ?? new Dictionary<string, string>();

            return GroupTransposedHeaders(transposedBehaviourHeaders, transposedRequestHeaders);
        }

        private static Dictionary<string, string> GroupTransposedHeaders(
            Dictionary<string, string> transposedBehaviourHeaders,
            Dictionary<string, string> transposedRequestHeaders)
        {
            // Behaviour entries come first, so Last picks the request value for a shared key:
            // behaviour {X: 1} and request {X: 2} give {X: 2}. Keys are compared with the default
            // case-sensitive string comparer, so X and x both survive as separate entries.
            return transposedBehaviourHeaders.Concat(transposedRequestHeaders)
                .GroupBy(kvp => kvp.Key, kvp => kvp.Value).ToDictionary(g => g.Key, g => g.Last());
        }

        private static string TransposeWithTransaction(Transaction transaction, string hdrName, string hdrValue)
        {
            try
            {
                return TransformTaskListGenerator.TransformString(hdrValue, transaction);
            }
            catch (Exception e)
            {
                // The message is built from the header name, its value, a newline and the caught
                // exception's message.
                throw new HttpHeaderTransposeException(string.Format(WebservicesRsrc.HTTP_HDR_TRANSPOSE_ERR,hdrName, hdrValue, Environment.NewLine, e.Message));
            }
        }

        private static string TransposeWithReplacements(List<TransformTaskFieldReplacement> replacements,
            string hdrName, string hdrValue)
        {
            try
            {
                // No transaction is passed; only the replacements drive substitution.
                return TransformTaskListGenerator.TransformString(hdrValue, null,
                    replacements ?? new List<TransformTaskFieldReplacement>());
            }
            catch (Exception e)
            {
                throw new HttpHeaderTransposeException(string.Format(WebservicesRsrc.HTTP_HDR_TRANSPOSE_ERR, hdrName, hdrValue, Environment.NewLine, e.Message));
            }
        }
    }

}
