using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Each lookup opens its own company session and closes it again, so the instance holds no
    /// connection between calls.
    /// </summary>
    public class Sage50Lookup : ISage50Lookup, IDisposable
    {
        private static readonly object resolverLock = new object();
        private static bool resolverInitialised;

        /// <summary>Constructor.</summary>
        public Sage50Lookup() 
        { 
            // The resolver is registered once, before any interop type is used.
            lock (resolverLock)
            {
                if (!resolverInitialised)
                {
                    AssemblyResolver.Initialise();
                    resolverInitialised = true;
                }
            }
        }

        /// <summary>Perform a lookup.</summary>
        /// <param name="systemId">Sage system.</param>
        /// <param name="entityId">Entity ID.</param>
        /// <param name="lookupField">Field to lookup agains.</param>
        /// <param name="lookupValue">Value to match.</param>
        /// <param name="returnFields">Fields to return.</param>
        /// <param name="mustReturnValue">Throw if no matching record is found.</param>
        /// <returns>Values of the return fields.</returns>
        public string[] LookupReturnInterop(string systemId, string entityId,
            string lookupField, string lookupValue,
            ref string[] returnFields, bool mustReturnValue)
        {
            // Logon and wrapper are disposed after every call, even when the lookup throws.
            using (Sage50Logon logon = OpenCompany(systemId))
            using (Sage50APIWrapper wrapper = new Sage50APIWrapper(
                logon.Application, string.Empty, null))
            {
                // Result values line up with returnFields by index. When nothing matches and
                // mustReturnValue is false, the slots the wrapper left alone are returned
                // unchanged, null by default.
                string[] returnValues = new string[returnFields.Length];
                bool retrievedFields = wrapper.GetFieldsFromObject(entityId, lookupField,
                    lookupValue, returnFields, ref returnValues);
                // The non-short-circuit & has no side effect here because both operands are plain
                // bools.
                if (!retrievedFields & mustReturnValue)
                    throw new Sage50LookupException(
                        string.Format(Sage50Rsrc.LOOKUP_NO_MATCHING_RESULT, entityId,
                        lookupField, lookupValue));

                return returnValues;
            }
        }

        /// <summary>Close connection to Sage 50.</summary>
        public void Close() 
        {
        }

        private Sage50Logon OpenCompany(string systemId)
        {
            Sage50Logon logon = new Sage50Logon();
            logon.Logon(Connectors.SystemConnectorLookup.Get(systemId));
            return logon;
        }

        #region IDisposable Pattern
        /// <summary>Implementation of IDisposable. Uses the standard dispose pattern.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        /// <summary>Destructor for Sage 50 lookup.</summary>
        ~Sage50Lookup() 
        { 
            Dispose(false); 
        }

        #endregion
    }
}
