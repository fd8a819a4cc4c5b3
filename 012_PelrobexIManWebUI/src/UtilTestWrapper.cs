using System;
using System.Runtime.InteropServices;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Custom exception for tests
    /// </summary>
    [Serializable]
    public class UtilTestException : Exception
    {
        private const string EXCEPTION_STRING_BEGIN = "Description: ";
        private const string EXCEPTION_STRING_END = "Call Stack: ";
        /// <summary>
        /// Only Environment.NewLine sequences are replaced with this; other line ends are left as
        /// they are.
        /// </summary>
        private const string HTML_BREAK = "<br />";
        private string _message;
        /// <summary>
        /// Returns the parsed text rather than the raw message passed to the base constructor.
        /// </summary>
        public override string Message { get { return _message; } }
        public UtilTestException(string message) : base(message) { ParseExceptionMessage(message); }
        public UtilTestException(string message, Exception inner) : base(message, inner) { ParseExceptionMessage(message); }
        protected UtilTestException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Extracts the exception message from the test message. The message returned from a 
        /// test is the concatenation of the description and the .net stack trace.
        /// This function removes the stack trace to just produce the error message.
        /// It also replaces newlines with line breaks.
        /// </summary>
        /// <param name="message"></param>
        private void ParseExceptionMessage(string message)
        {
            // Extract exception description
            int exStart = message.IndexOf(EXCEPTION_STRING_BEGIN);
            // Example: "Description: Bad login Call Stack: at X" gives exStart 13 and a call stack
            // index of 23, so 10 characters are taken ("Bad login ") and then trimmed to "Bad
            // login".
            if (exStart != -1)
            {
                // Move past the beginning text
                exStart += EXCEPTION_STRING_BEGIN.Length;

                // Extract from the exception description to the beginning of the call stack (or the end of the string if not found)
                int callStackStart = message.IndexOf(EXCEPTION_STRING_END);
                if (callStackStart != -1)
                {
                    // Converts the call stack index into a length counted from the end of the
                    // description marker.
                    callStackStart -= exStart;
                    _message = message.Substring(exStart, callStackStart);
                }
                else
                {
                    _message = message.Substring(exStart);
                }
            }
            else
            {
                // If no exception description was found then use whole string as message
                _message = message;
            }

            // Trim any whitespace
            _message = _message.Trim();

            // Replace newlines with HTML break
            _message = _message.Replace(Environment.NewLine, HTML_BREAK);
        }

    }

    /// <summary>
    /// Wrapper class around util test
    /// </summary>
    class UtilTestWrapper : IDisposable
    {
        // The serialised managed value may contain the same data as an existing com object only with some bogus data (I think)
        // Use this error message to identify this in the exception and ignore it
        private const string MANAGED_VALUE_SPURIOUS_EXCEPTION = "The specified record cannot be mapped to a managed value class.";

        // COM object wrapper of the DLL
        private intengine.interop.SimpleUtilWrapperClass _utlWrapper = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="utilParameters"></param>
        public UtilTestWrapper(intengine.interop.eUtilType testType, object utilParameters)
        {
            InitialiseUtilWrapper(testType, utilParameters);
        }

        /// <summary>
        /// Uses wrapper to test - if not successful wrapper throws exception
        /// </summary>
        /// <returns></returns>
        public bool Test()
        {
            // Only COM exceptions are converted to UtilTestException; any other exception reaches
            // the caller unchanged.
            // No wrapper exists for types without an implementation, so the test cannot succeed.
            if (_utlWrapper == null)
                return false;
            try
            {
                // If successful, returns true
                // If not succssful, returns exception message as the test string
                return _utlWrapper.Test();
            }
            catch (COMException ex)
            {
                // Wrap test message catch
                throw WrapException(ex);
            }
        }

        /// <summary>
        /// Include guff with exceptions in the page
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private UtilTestException WrapException(Exception ex)
        {
            // Only the message is kept; the COM exception is not attached as the inner exception.
            return new UtilTestException(ex.Message);
        }

        /// <summary>
        /// Initialfor .net or com wrapper
        /// </summary>
        /// <param name="testType"></param>
        /// <param name="utilParameters"></param>
        private void InitialiseUtilWrapper(intengine.interop.eUtilType testType, object utilParameters)
        {
            // If the ignored message comes from InitialiseWrapper, _utlWrapper is already
            // assigned, so Dispose still releases it.
            try
            {
                // If util type is a COM type, then intialise that
                if (testType < intengine.interop.eUtilType.Configuration)
                {
                    // Relies on enum order: every type numerically below Configuration is served
                    // by the COM wrapper.
                    _utlWrapper = new intengine.interop.SimpleUtilWrapperClass();
                    // Both arguments are passed by ref because the COM method takes them that way,
                    // so the call may change the local copies.
                    _utlWrapper.InitialiseWrapper(ref testType, ref utilParameters);
                }
                else
                {
                    InitialiseDotNetUtilInterface(testType, utilParameters);
                }
            }
            catch (COMException ex)
            {
                // Throw other com exceptions
                throw ex;
            }
            catch (Exception ex)
            {
                // Ignore "mapped to a managed" value exception - this is probably a bug in iMan and not the actual deserialisation but needs investigation
                if (ex.Message != MANAGED_VALUE_SPURIOUS_EXCEPTION)
                    throw ex;
            }
        }

        /// <summary>
        /// Wraps .net managed code to test. Eg. Web services etc..
        /// </summary>
        /// <param name="testType"></param>
        /// <param name="utilParameters"></param>
        private void InitialiseDotNetUtilInterface(intengine.interop.eUtilType testType, object utilParameters)
        {
            // Initialises a managed dot net util wrapper
            try
            {
                // Create wrapper based on test type
                switch (testType)
                {
                    // Every type reaches this case, so for these types no wrapper is created and
                    // _utlWrapper stays null.
                    default:
                        {
                            // No implementation exists for test type
                            System.Diagnostics.Debug.Assert(false, "No implementation for utility test with eMailSystem with id " + testType);

                            // Do not throw an exception, it can be misleading/meaningless when only a test has been disabled and it's the only test in the group
                            // Instead return silently and never display any other tests in the group - a user can still find out about errors by combing through the log
                            break;
                        }
                }
            }
            catch (Exception)
            {
                // Ignore error
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the COM object only when Dispose was never called.
        /// </summary>
        ~UtilTestWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true /*disposing=true*/);
            // The COM object is already released, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Need to manually release com instances in ASP .NET or the whole app domain remains locked unitl recompiliation on build etc!!
            if (_utlWrapper != null)
            {
                // Drops every runtime reference to the COM object at once, not just one. Setting
                // the field to null makes a second Dispose do nothing.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_utlWrapper);
                _utlWrapper = null;
            }
        }
        #endregion
    }
}
