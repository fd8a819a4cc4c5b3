using System;
using System.Text;
using System.Runtime.InteropServices;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Functions.Lookup;
using Pelrobex.Functions.Ref;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Interop class for RealExtn functions embedded in VBScript macros
    /// </summary>
    [Guid("9D1167C5-0DAC-428c-B64D-FE251AE9DC90")]
    [ProgId("PelrobexFunction.FunctionInterop")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class FunctionInterop : IFunctionInterop
    {
        /// <summary>
        /// Must be called before Lookup, since it binds a session to the calling thread.
        /// </summary>
        public void Initialise()
        {
            //ensure the process has a session builder available to it
            OpenSessionBuilderFactory();
        }
        
        /// <summary>
        /// Exposes the lookup reader to VBScript.
        /// </summary>
        /// <param name="lookupId">Id of the lookup.</param>
        /// <param name="returnField">The field to return...</param>
        /// <param name="whereVals">VBScript cannot pass Dictionaries accross COM interop boundaries.</param>
        ///                         We pass these values as an alternating series of name/value pairs.  This 
        ///                         parameter should look like: key1,value1,key2,value2,...keyN,valueN
        /// <param name="whereClauseOverride">Method to specify an override to the Where Clause that is defined in the configured Lookup Table</param>
        /// <param name="mustReturnValue">.</param>
        /// <returns></returns>
        public string[] Lookup(string lookupId, ref string[] returnField, ref string[] whereVals, string whereClauseOverride, bool mustReturnValue, ref string[] connectionContext)
        {
            // The where values arrive as a flat array of alternating names and values. For example
            // ["id","5","type","A"] means id=5 and type=A.
            try
            {
                ILookup reader = LookupFactory.GetLookupReader(lookupId);
                // The string arrays are cast to object[] because the lookup reader takes object
                // arrays. The result is converted back to string[] for the script.
                return ArrayUtils.ConvertToString((object[])reader.Lookup(returnField, (object[]) whereVals, whereClauseOverride, mustReturnValue, (object[]) connectionContext));
            }
            catch(LookupException)
            {
                //catch and re-throw to avoid the entry logged when the exception is caught by the general handler below
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions are logged once here and then rethrown unchanged.
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the text reponse from an HTTP GET request to a web resource.
        /// </summary>
        /// <param name="url">The URI of the resource.</param>
        /// <param name="webserviceId">The ID of the macro or configured webservice.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="acceptType">Type of the accept.</param>
        /// <returns></returns>
        public string WebserviceGetText(ref string url, ref string webserviceId, ref string contentType, ref string acceptType)
        {
            try
            {
                // The text is requested using the UTF-8 body name of Encoding.UTF8.
                return HttpConnection.Get(url, webserviceId, Encoding.UTF8.BodyName, contentType, acceptType).Value;
            }
            catch (Exception ex)
            {
                // Any failure is wrapped in WebserviceGetException with the function name and the
                // original message. The original stack trace is not kept.
                throw new WebserviceGetException(string.Format(TransformRsrc.WS_GET_FUN_ERR, "WebserviceGetText", ex.Message));
            }
        }

        /// <summary>
        /// Gets the binary reponse from an HTTP GET request to a web resource.
        /// </summary>
        /// <param name="url">The URI of the resource.</param>
        /// <param name="webserviceId">The ID of the macro or configured webservice.</param>
        /// <returns></returns>
        public byte[] WebserviceGetBinary(ref string url, ref string webserviceId)
        {
            try
            {
                return HttpConnection.Get(url, webserviceId).Value;
            }
            catch (Exception ex)
            {
                throw new WebserviceGetException(string.Format(TransformRsrc.WS_GET_FUN_ERR, "WebserviceGetBinary", ex.Message));

            }
        }

        /// <summary>
        /// Base64s the encode string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public string Base64EncodeText(ref string s)
        {
            // A null or empty input returns an empty string rather than throwing.
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            return s.Base64Encode();
        }

        /// <summary>
        /// Base64s the encode binary.
        /// </summary>
        /// <param name="b">The b.</param>
        /// <returns></returns>
        public string Base64EncodeBinary(ref byte[] b)
        {
            // A null array returns an empty string; an empty array also encodes to an empty
            // string.
            if (b == null)
                return string.Empty;
            return Convert.ToBase64String(b);
        }

        /// <summary>
        /// Base64s the encode file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
        /// <returns></returns>
        public string Base64EncodeFile(ref string file, ref bool throwOnError)
        {
            // An empty path throws ArgumentException even when throwOnError is false.
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(file), TransformRsrc.BASE_64_FUN_ENCODE_FILE_EMPTY, "file", "Base64EncodeFile");

            try
            {
                return Convert.ToBase64String(System.IO.File.ReadAllBytes(file));
            }
            catch(Exception ex)
            {
                // With throwOnError false, a read failure returns an empty string. Scripts then
                // cannot tell it apart from an empty file.
                if (!throwOnError)
                    return string.Empty;
                throw new Base64EncodeException(string.Format(TransformRsrc.BASE_64_FUN_ENCODE_FILE_ERR, file, ex.Message));
            }
        }

        /// <summary>
        /// Base64s the decode string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public string Base64DecodeText(ref string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            return s.Base64Decode();
        }

        /// <summary>
        /// Finalise the Web Service Functions
        /// </summary>
        public void Close()
        {
            // The lookups are closed before the thread's session is unbound.
            LookupFactory.Close();
            Utils.OM.ThreadStaticSessionBuilder.UnbindSession();

            // Waiting for finalizers before collecting lets objects released through COM be
            // finalized before the process goes on.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        void OpenSessionBuilderFactory()
        {
            // The builder is created only once per process, but a session is bound on every call,
            // on the calling thread.
            if (Utils.OM.SessionBuilderFactory.CurrentBuilder == null)
                Utils.OM.SessionBuilderFactory.GetBuilder(Utils.OM.SessionBuilderType.AdoDb);
            Utils.OM.ThreadStaticSessionBuilder.BindSession();
        }
    }
}
