using AccpacCOMAPI;
using Pelrobex.Connectors;
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors45.Sage300
{

    internal class AccpacExceptionHandler
    {
        /// <summary>
        /// Compared against the runtime namespace of the caught exception's type, so it must match
        /// this connector's namespace exactly or its own exceptions get wrapped again.
        /// </summary>
        private const string THIS_NAMESPACE = "Pelrobex.Connectors45.Sage300";

        /// <summary>
        /// Builds an interface exception from the session's error collection, a COM exception or the exception message.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="ex"></param>
        public static AccpacInterfaceException GenerateAccpacError(AccpacSession session, Exception ex)
        {
            //If this exception was caught in code this library generated then just pass it on and have the 
            //exception caught/logged in the code calling this library.  No need to log the same exception more than once.
            if (ex.GetType().Namespace == THIS_NAMESPACE)
                throw ex;

            string strMsg = string.Empty;

            // Without a session there is no error queue to read, so the inner exception's message
            // is preferred over the wrapper's.
            if (session == null)
            {
                if (ex.InnerException != null) strMsg = ex.InnerException.Message; else strMsg = ex.Message;
                return new AccpacInterfaceException(strMsg);
            }

            AccpacErrors errs = session.Errors;
            if (errs != null)
            {
                int nErrorCount = errs.Count;
                // Queued session errors take priority over the exception itself; when any exist
                // the COM and message fallbacks below are never used.
                if (nErrorCount > 0)
                {
                    for (int i = 0; i < nErrorCount; ++i)
                    {
                        string sDescription = "", sParam = "", sSource = "", sContext = "";
                        tagErrorPriority lPriority;
                        int lHelpContext = 0;
                        errs.Get(i, out sDescription, out lPriority, out sSource, out sParam, out sContext, out lHelpContext);

                        // Joins descriptions one per line, with no leading newline before the
                        // first.
                        strMsg += (string.IsNullOrEmpty(strMsg) ? string.Empty : Environment.NewLine);
                        strMsg += sDescription;
                    }
                    return new AccpacInterfaceException(strMsg);
                }
            }
            // no accpac errors so send the exception

            // COM exception
            if (ex.InnerException is COMException)
            {
                COMException comEx = ex.InnerException as COMException;
                // Formats the COM HRESULT, source and message through a resource string, so its
                // placeholders must stay in that order.
                strMsg = string.Format(Sage300Rsrc.COM_EXECEPTION_MSG, comEx.ErrorCode, comEx.Source, comEx.Message);
            }
            else
            {
                if (ex.InnerException != null) strMsg = ex.InnerException.Message; else strMsg = ex.Message;
            }
            return new AccpacInterfaceException(strMsg);
        }
    }
}
