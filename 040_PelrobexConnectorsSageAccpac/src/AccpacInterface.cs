/*
 * Wraps one ACCPAC.Advantage session and its company database link, and reads view, field and
 * optional-field descriptions through them. OpenSession must run first, because GetView,
 * OptionalFieldFieldNames and GenerateActiveApps all work through the shared _dbLink. Each view
 * that is opened is cached by id in _openViews, so repeated lookups reuse the same view. Close,
 * which Dispose calls, releases the cached views, then the link, then the session. Library
 * failures are rethrown as AccpacInterfaceException, whose message gathers the session's error
 * list.
 */
using System;
using System.Collections.Generic;
using ACCPAC.Advantage;
using System.Runtime.InteropServices;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageAccpac
{
    public class AccpacInterface : IDisposable
    {
        /// <summary>
        /// These are the view id, location field, key field and description field used to read
        /// optional-field detail rows. Whether that view can be opened also decides whether
        /// optional fields count as available.
        /// </summary>
        private const string OPT_FLD_DTL_VIEW_ID = "CS0011";
        private const string OPT_FLD_DTL_MOD_LOC_FLD_ID = "LOCATION";
        private const string OPT_FLD_DTL_OPTFLD_KEY_FLD_ID = "OPTFIELD";
        private const string OPT_FLD_DTL_OPTFLD_DESC_FLD_ID = "FDESC";
        /// <summary>
        /// These are keys looked up in a field's attribute dictionary. 'noview' marks a field whose
        /// description comes from its 'desc' attribute instead of a view, and 'viewid' names a
        /// different view to read the field from.
        /// </summary>
        private const string ACCPAC_IMPORT_NON_VIEW_FLD_ATTR = "noview";
        private const string ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR = "viewid";
        private const string ACCPAC_FLD_DESC = "desc";

        /// <summary>
        /// Version string passed to Session.Init when a session is opened.
        /// </summary>
        private const string ACCPAC_VERSION = "62A";

        private Session _session;
        private DBLink _dbLink;
        private List<string> _activeApps;
        /// <summary>
        /// Set by TestOptionalFieldsActivated; BulkSetFieldNames appends optional fields only while
        /// it is true.
        /// </summary>
        private bool _optionalFieldsActivated;
        /// <summary>
        /// Views opened through GetView, keyed by view id; CloseViews disposes them together.
        /// </summary>
        private readonly Dictionary<string, View> _openViews = new Dictionary<string,View>();

        private bool _isConnected;
        private string _systemId;

        /// <summary>
        /// Checks that the company can be logged into by opening a session and closing it again. An
        /// already open session is left untouched. Errors from OpenSession still propagate.
        /// </summary>
        public void CheckCompany(SystemConnectorDTO system)
        {
            bool closeExisting = false;
            _systemId = system.SystemId; ;
            try
            {
                if (!this._isConnected)
                {
                    OpenSession(system);
                    // The flag is set only after OpenSession returns, so the finally block closes
                    // only a session this call opened.
                    closeExisting = true;
                }
            }
            finally
            {
                if (closeExisting)
                {
                    this.Close();
                }
            }
        }

        public string SystemId
        {
            get
            {
                return this._systemId;
            }
        }

       
        /// <summary>
        /// Rebuilds the installed-application list and refreshes the optional-field flag from the
        /// open link, so it needs an open session.
        /// </summary>
        public List<string> ActiveApplications()
        {
           
            this.GenerateActiveApps();
            this.TestOptionalFieldsActivated();
            return _activeApps;
        }

        /// <summary>
        /// Fills in the description of each field in recordAttribs. Then, if optional fields are
        /// available and the record names both an optional view and an optional id, it appends one
        /// new field per optional-field row.
        /// </summary>
        public void BulkSetFieldNames(string viewId, RecordAttributes recordAttribs)
        {
            string relatedView = string.Empty;
            foreach (FieldAttributes fieldAttrib in recordAttribs.Fields)
            {
                // A field can name its own view through 'viewid'; otherwise it is looked up on the
                // record's own view.
                if (fieldAttrib.Attributes.ContainsKey(ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR))
                {
                    relatedView = fieldAttrib.Attributes[ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR];
                }
                else
                {
                    relatedView = viewId;
                }

                string fieldId = fieldAttrib.Id;
                // A field marked 'noview' takes its description from its 'desc' attribute, so that
                // attribute must be present.
                if (fieldAttrib.Attributes.ContainsKey(ACCPAC_IMPORT_NON_VIEW_FLD_ATTR))
                {
                    fieldAttrib.Description = fieldAttrib.Attributes[ACCPAC_FLD_DESC];
                }
                else
                {
                    try
                    {
                        // If the view cannot be opened or does not know the field, the exception
                        // is swallowed and the description stays as it was.
                        fieldAttrib.Description = GetView(relatedView).Fields.FieldByName(fieldId).Description;
                    }
                    catch (Exception) { }
                }
            }

            if (this._optionalFieldsActivated)
            {

                var attr = recordAttribs.Attributes;
                if (attr.ContainsKey(SageAccpacMetaDataExtender.ACCPAC_IMPORT_OPT_VIEW_OPT_VIEW_ATTR) && attr.ContainsKey(SageAccpacMetaDataExtender.ACCPAC_IMPORT_OPT_VIEW_OPT_ID_ATTR))
                {
                    // Example: optview 'X' with optid 'Y' browses view X for rows where LOCATION=Y
                    // and returns each OPTFIELD value mapped to its FDESC.
                    var optFlds = this.OptionalFieldFieldNames(attr[SageAccpacMetaDataExtender.ACCPAC_IMPORT_OPT_VIEW_OPT_VIEW_ATTR], attr[SageAccpacMetaDataExtender.ACCPAC_IMPORT_OPT_VIEW_OPT_ID_ATTR]);
                    foreach (string key in optFlds.Keys)
                    {
                        FieldAttributes fieldAttrib = new FieldAttributes();
                        fieldAttrib.Id = key;
                        fieldAttrib.Description = optFlds[key];
                        recordAttribs.Fields.Add(fieldAttrib);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the view's description, opening and caching the view first if needed.
        /// </summary>
        public string ViewName(string viewId)
        {
            View view = GetView(viewId);
            return view.Description;
        }

        /// <summary>
        /// Opens a view once per id and returns the cached instance after that. A failure to open
        /// it is reported as AccpacInterfaceException built from the session errors.
        /// </summary>
        private View GetView(string viewId)
        {           
            try
            {
                if (!this._openViews.ContainsKey(viewId))
                {
                    this._openViews.Add(viewId, this._dbLink.OpenView(viewId));
                }
                return this._openViews[viewId];
            }
            catch (DBLinkException ex)
            {
                throw GenerateAccpacError(ex) ;
            }
        }

        /// <summary>
        /// Browses the optional-field view for rows whose location equals optfieldId and maps each
        /// key to its description. A repeated key makes Dictionary.Add throw ArgumentException,
        /// which the ViewException handler does not catch.
        /// </summary>
        private Dictionary<string, string> OptionalFieldFieldNames(string optFldViewId, string optfieldId)
        {
            if (String.IsNullOrEmpty(optFldViewId))
            {
                throw new ArgumentNullException("optFldViewId");
            }

            try
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                View view = GetView(optFldViewId);
                view.Browse(OPT_FLD_DTL_MOD_LOC_FLD_ID + "=" + optfieldId, true);
                // GoNext steps through the rows that match the browse filter until it returns
                // false.
                while (view.GoNext())
                {
                    fields.Add(view.Fields.FieldByName(OPT_FLD_DTL_OPTFLD_KEY_FLD_ID).Value.ToString(), view.Fields.FieldByName(OPT_FLD_DTL_OPTFLD_DESC_FLD_ID).Value.ToString());
                }
                view.Cancel();
                return fields;
            }
            catch (ViewException ex)
            {
                throw GenerateAccpacError(ex) ;
            }
        }

        /// <summary>
        /// Creates a session, signs in with the user, password and company in upper case, opens a
        /// read-write company link, and then probes for optional fields. It does nothing if already
        /// connected. Session errors become AccpacInterfaceException; COM errors pass through
        /// unchanged.
        /// </summary>
        public void OpenSession(SystemConnectorDTO system)
        {
            if (!this._isConnected)
            {
                try
                {
                    _session = new Session();
                    _session.Init("", GlobalResources.ACCPAC_COMP_COORD_APP_ID, GlobalResources.ACCPAC_COMP_COORD_VIEW_ID, ACCPAC_VERSION);
                    _session.Open(system.UserId.ToUpper(), system.Password.ToUpper(), system.Company.ToUpper(), DateTime.Now, 0);
                    _dbLink = _session.OpenDBLink(DBLinkType.Company, DBLinkFlags.ReadWrite);
                    // The probe below catches its own DBLinkException, so a missing optional-field
                    // view does not undo the connection.
                    this._isConnected = true;
                    this.TestOptionalFieldsActivated();
                }
                catch (SessionException ex)
                {
                    throw GenerateAccpacError(ex);
                }
                catch (COMException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Releases the views, the link and the session in that order and nulls each field. The
        /// finally block marks the object disconnected even if a Dispose throws, so the next
        /// OpenSession starts a new session.
        /// </summary>
        private void Close()
        {
            try
            {
                this.CloseViews();
                if (_dbLink != null)
                {
                    _dbLink.Dispose();
                }
                _dbLink = null;
                if (_session != null)
                {
                    _session.Dispose();
                }
                _session = null;
            }
            finally
            {
                this._isConnected = false;
            }
        }

        /// <summary>
        /// Replaces any earlier list with the AppID of each installed application the link reports.
        /// </summary>
        private void GenerateActiveApps()
        {
            _activeApps = new List<string>();
            for (int i = 0; i < _dbLink.ActiveApplications.Count; i++)
            {
                ActiveApplication activeApp = _dbLink.ActiveApplications[i];
                if (activeApp.IsInstalled)
                {
                    _activeApps.Add(activeApp.AppID);
                }
            }
        }

        /// <summary>
        /// Optional fields count as available when the detail view can be opened; the view is
        /// disposed at once. On failure the session error list is cleared, so this probe's error
        /// does not appear in a later GenerateAccpacError message.
        /// </summary>
        private void TestOptionalFieldsActivated()
        {
            try
            {
                using (View view = _dbLink.OpenView(OPT_FLD_DTL_VIEW_ID))
                {
                    _optionalFieldsActivated = true;
                }
            }
            catch (DBLinkException)
            {
                _session.Errors.Clear();
                _optionalFieldsActivated = false;
            }
        }

        /// <summary>
        /// Builds the message from every session error, each one preceded by a newline. Only when
        /// the error collection is null does it use the inner exception's message, and then the
        /// exception's own message. The original exception is not attached as the inner exception.
        /// </summary>
        private AccpacInterfaceException GenerateAccpacError(Exception ex)
        {
            string message = string.Empty;

            if (_session.Errors != null)
            {
                for (int i = 0; i < _session.Errors.Count; i++)
                {
                    ACCPAC.Advantage.Error err = _session.Errors[i];
                    message += Environment.NewLine + err.Message;
                }
            }
            else if (ex.InnerException != null)
            {
                message = ex.InnerException.Message;
            }
            else
            {
                message = ex.Message;
            }
            return new AccpacInterfaceException(message);
        }

        /// <summary>
        /// Disposes each non-null cached view.
        /// </summary>
        private void CloseViews()
        {
            foreach (View view in this._openViews.Values)
            {
                if (view != null)
                {           
                    view.Dispose();
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Explicit Dispose closes the connection; the finalizer passes false, which releases
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }

        ~AccpacInterface()
        {
            Dispose(false);
        }

        #endregion
    }
}
