/*
 * Holds the message texts for this web UI as static members of one internal class. The public
 * static string fields have no initialisers. The static constructor builds an LParser over this
 * type and calls MapStringsToFields. C# runs that constructor before the first read of any static
 * field, so callers such as PathValidatorController need no setup step. The nested classes instead
 * hold compile-time constant format strings, and reading those never runs this constructor.
 */
using Pelrobex.Resources;
using Pelrobex.Utils.Lang;

#pragma warning disable 1591

namespace Pelrobex.IManWebUI.Resources
{
    /// <summary>
    /// Provides accessors to logging strings.
    /// </summary>
    internal class Exceptions
    {
        /// <summary>
        /// Set once in the static constructor and exposed through LangugeParser.
        /// </summary>
        private static LParser sm_lParser;

        /// <summary>
        /// Gets the langugage parser.
        /// </summary>
        /// <value>The language parser.</value>
        public static LParser LangugeParser
        {
            get
            {
                return sm_lParser;
            }
        }

        #region Generic Exceptions
        public static string SYSTEM_NOT_PROPERLY_CONSTRUCTED;
        public static string OLAP_INSTANTIATE;
        public static string INVALID_ACTION;
       
        public static string ATTEMPTING_TO_ASSIGN_ORBUSINESSROLE;
        public static string ATTEMPTING_TO_ASSIGN_FROMBUSINESSROLE;
        public static string ATTEMPTING_TO_ASSIGN_TORESOURCEROLE;
        #endregion
        #region ExpEval Related Exceptions
        public static string UNABLE_TO_CREATE_OBJECTHANDLE;
        public static string CONTROL_DOES_NOT_EXIST;
        public static string EXPRESSION_MUST_BE_A_CERTAIN_TYPE;
        public static string EXPRESSION_EMPTY;
        #endregion

        public static string CTOR_ALLOCATOR_IS_NULL;
        public static string ARRAY_SHOULD_NOT_BE_NULL;
        public static string UNABLE_TO_CONTINUE_BUILDING_COM_ARRAY;
        public static string THREAD_STARTED_WITHOUT_JOB_SPEC_PARSED;
        public static string EXECUTION_THREAD_CRASHED;

        /**
         * 
         * Navigation exceptions
         * 
         */

        public static string NAV_CANNOT_DESERIALISE_VALUE_RO;
        public static string NAV_CANNOT_SERIALISE_VALUE_RO;
        public static string NO_MATCHING_ACTION;

        /**
         *
         * Messages that need to go through extended display
         *
         */

        /// <summary>
        /// Messages that need to go through detailed error handling.
        /// </summary>
        public class DetailedErrorHandlingMessage
        {   
            /// <summary>
            /// Each is a format string with one {0} slot for string.Format; for example,
            /// CONNECT_FAILED with timeout gives Failed to connect nodes due to (timeout), with a
            /// trailing space kept.
            /// </summary>
            public const string ADD_TRANSFORM_FAILED = "Failed to add transform due to ({0}) ";
            public const string CONNECT_FAILED = "Failed to connect nodes due to ({0}) ";
            public const string LOAD_FAILED = "Failed to load Job Specification due to ({0}) ";
            
        }

        public static string WEBINIT_DLLS_DONT_EXIST;
        public static string WEBINIT_ENVVAR_OVERLOADED;
        public static string WEBINIT_ENVVAR_CANNOT_BE_OVERWRITTEN;
        public static string WEBINIT_LICENSE_FILE_ERROR;
        public static string WEBINIT_MISSING_CLIENTHTML;
        public static string WEBINIT_CLIENTHTML_SOURCE_ADDRPORT_MISMATCH;

        /// <summary>
        /// This is for when the platform OS does not support x64 (a Windows Server OS only).
        /// </summary>
        public static string WINDOWS_NON_X64_PLATFORM;

        public static string MESSAGEBOX_WAIT_AND_THEN_RETRY;

        public static string NAMESPACES_INPUT_NOT_VALID;
        public static class SCS_SERVICE_DLL_ERROR
        {
            /// <summary>
            /// A fixed constant, not loaded through the parser.
            /// </summary>
            public const string ACTIVE_METHODS_NOT_CONFIGURED = "SCS Active method(s) not has no installed equivalent SCS service DLL/SO files. Please contact Pelrobex Support.";
        }

        // jobdefinition errors
        public static string ARGUMENT_CANNOT_BE_NULL;
        public static string TRANSFORM_WITH_HASH_NOT_EXISTS;
        public static string FILE_IS_NOT_VALID_XML;
        public static string CANNOT_DETERMINE_JOB_VERSION;
        public static string FIELD_NAME_TAKEN;
        public static string TARGET_TFM_REQ_DATA_MISSING;
        public static string TARGET_TFM_ADD_EXT_FIELD_MSG;
        public static string TFM_CONNECTION_MSG;
        public static string SRC_TGT_TYPE_MISMATCH;
        public static string CHILD_NEEDS_PARENT;
        public static string READER_REQ_DELIM;
        public static string ONLY_SINGLE_ROOT;
        public static string UNABLE_TO_FIND_WRITER;

        public static string CONFIGURE_JAVA_ADAPTER_XML_ROOT_PATH;

        // path validator
        public static string PATH_VALIDATION_ERR;
        public static string PATH_VALIDATION_UNEXPECTED_ERR;

        // mapping workflow errors
        public static class MAPPING_WORKFLOW
        {
            /// <summary>
            /// One {0} slot for the field name; for example, Name gives The Name field is required.
            /// </summary>
            public const string REQ_PARAM_BLANK_MSG = "The {0} field is required";
        }

        /// <summary>
        /// Runs once per application domain, before the first access to a static member. If it
        /// throws, every later use of the type throws TypeInitializationException.
        /// </summary>
        static Exceptions()
        {
            sm_lParser = new LParser(typeof(Exceptions), false);
            // The string fields have no initialisers, so this call is the only place in the class
            // where they can receive values.
            sm_lParser.MapStringsToFields();
        }
    }
}
#pragma warning restore 1591
