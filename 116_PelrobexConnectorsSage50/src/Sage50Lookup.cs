/*
 * Looks up field values in a Sage 50 company for a given entity and key value. One logon and one
 * Sage50APIWrapper stay open for the last systemId used, and a call for a different systemId
 * disposes both and opens the new company first. Close releases them, and Dispose calls Close.
 */
namespace Pelrobex.Connectors.Sage50
{
    using System;
    using Pelrobex.Utils.DTO;

    public class Sage50Lookup : ISage50Lookup, IDisposable
    {
        private Sage50APIWrapper _sage50Wrapper;
        private Sage50Logon _logon;
        private string _systemId;

        public string[] LookupReturnInterop(string systemId, string entityId, string lookupField, string lookupValue, ref string[] returnFields, bool mustReturnValue)
        {
            // Only a changed systemId reopens the company, so repeated lookups against one system
            // reuse the same session.
            if (this._systemId != systemId)
            {
                if (this._sage50Wrapper != null)
                {
                    this._sage50Wrapper.Dispose();
                    this._sage50Wrapper = null;
                }
                if (this._logon != null)
                {
                    this._logon.Close();
                    this._logon = null;
                }
                this._logon = this.OpenCompany(systemId);
                this._sage50Wrapper = new Sage50APIWrapper(this._logon.Application, string.Empty, null);
                this._systemId = systemId;
            }
            // The result has one slot per requested return field, in the same order; with no match
            // and mustReturnValue false, it is returned as the wrapper left it.
            string[] valuesFromReturnFields = new string[returnFields.Length];
            if (!this._sage50Wrapper.GetFieldsFromObject(entityId, lookupField, lookupValue, returnFields, ref valuesFromReturnFields) && mustReturnValue)
            {
                throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_NO_MATCHING_RESULT, entityId, lookupField, lookupValue));
            }
            return valuesFromReturnFields;
        }

        public void Close()
        {
            if (this._logon != null)
            {
                this._logon.Close();
                this._logon = null;
            }
            if (this._sage50Wrapper != null)
            {
                this._sage50Wrapper.Dispose();
                this._sage50Wrapper = null;
            }
        }

        private Sage50Logon OpenCompany(string systemId)
        {
            Sage50Logon logon = new Sage50Logon();
            logon.Logon(new SystemConnectorDTO(systemId));
            return logon;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Close runs only on the explicit Dispose path; the finalizer leaves the logon and the
            // wrapper alone.
            if (disposing)
            {
                this.Close();
            }
        }

        ~Sage50Lookup()
        {
            this.Dispose(false);
        }
    }
}
