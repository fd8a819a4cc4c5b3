/*
 * An exception that writes the caller's member name, file path and line number to the
 * Salesforce.txt trace each time it is constructed. The AggregateException constructor flattens
 * the inner exceptions into one message with one "Type: message" line each. It then chains to the
 * string constructor with fixed caller values, so two trace entries are written: the fixed one,
 * then the real caller's.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pelrobex.Utils.REST.OAuth
{
    [Serializable]
    public class ConnectorException : Exception
    {
        public ConnectorException(AggregateException aggregateException,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
            : this(ParseAggregate(aggregateException), ".ctor",
                "G:\\Dev\\user-iman-connectors\\iman-connectors\\Salesforce\\VellaRel.Connectors45.Salesforce\\ConnectorException.cs", 12)
        {
            Trace(memberName, sourceFilePath, sourceLineNumber);
        }

        public ConnectorException(string description,
            [CallerMemberName] 
            string memberName = "",
            [CallerFilePath] 
            string sourceFilePath = "",
            [CallerLineNumber] 
            int sourceLineNumber = 0
            ) : base(description)
        {
            Trace(memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// With no inner exceptions the joined message is an empty string.
        /// </summary>
        private static string ParseAggregate(AggregateException aggregateException)
        {
            var sMessage = string.Join("\n",
                aggregateException.InnerExceptions.Select(s => s.GetType() + ": " + s.Message));
            return sMessage;
        }

        private static void Trace(string memberName, string sourceFilePath, int sourceLineNumber)
        {
            Log.TraceUtility.WriteToTrace("Salesforce.txt", string.Format(
                "ConnectorException:\n\tCallerMemberName: [{0}] \n\tCallerFilePath: [{1}] \n\tCallerLineNumber: [{2}]", memberName,
                sourceFilePath, sourceLineNumber));
        }
    }
}
