/*
 * Formats an AggregateException as readable text: one inner exception gives "TypeName - Message",
 * and several give a header line followed by numbered lines such as "2 - IOException - text".
 */
using System;
using System.Linq;

namespace Pelrobex.Utils.Async
{
    public static class AggregateExceptionExtensions
    {
        public static string GetMessages(this AggregateException ex)
        {
            // With zero inner exceptions the else branch runs and returns just the header and a
            // newline.
            if (ex.InnerExceptions.Count == 1)
            {
                var inner = ex.InnerExceptions[0];
                return inner.GetType().Name + " - " + inner.Message;
            }
            else
                return UtilsRsrc.AGGREGATE_MESSAGE_HDR + Environment.NewLine +
                  string.Join(Environment.NewLine, ex.InnerExceptions.Select((s, i) => string.Format("{0} - {1} - {2}", i + 1, s.GetType().Name, s.Message)));
        }
    }
}
