/*
 * Wraps a Sage 300 session for working with its views, calling the library by name through
 * AccpacAssemblyLoader. OpenSession must run first: it creates and opens the session, opens a
 * read-only database link and probes whether the optional-field view can be opened. Views opened
 * from that link are kept in _openViews under a caller-chosen name, and the view, field, calendar
 * and field-name methods look up their handle there. GenerateAccpacError turns library failures
 * into AccpacInterfaceException, preferring the session's own error list. Close, reached through
 * Dispose or CheckCompany, disposes the open views, then the link, then the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage300
{
    ///<summary>
    /// provides access to Sage 300 using the .NET Accounting Interface.
    ///</summary>
    public class AccpacInterface : IDisposable
    {
        #region private members-fields
        /// <summary>
        /// GenerateAccpacError rethrows any exception whose type lives in this namespace without
        /// wrapping it.
        /// </summary>
        private const string THIS_NAMESPACE = "Pelrobex.Connectors45.Sage300";
        /// <summary>
        /// Optional-field view probed by TestOptionalFieldsActivated. The LOCATION, OPTFIELD and
        /// FDESC ids below are the filter, key and description fields that OptionalFieldFieldNames
        /// reads from whichever view it is given.
        /// </summary>
        private const string OPT_FLD_DTL_VIEW_ID = "CS0011";
        private const string OPT_FLD_DTL_MOD_LOC_FLD_ID = "LOCATION";
        private const string OPT_FLD_DTL_OPTFLD_KEY_FLD_ID = "OPTFIELD";
        private const string OPT_FLD_DTL_OPTFLD_DESC_FLD_ID = "FDESC";

        /// <summary>
        /// Keys looked up in a field's Attributes by BulkSetFieldNames. noview takes the
        /// description from desc without querying a view, and viewid names the view to query
        /// instead of the record's own.
        /// </summary>
        private const string ACCPAC_IMPORT_NON_VIEW_FLD_ATTR = "noview";
        private const string ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR = "viewid";
        private const string ACCPAC_FLD_DESC = "desc";
        /// <summary>
        /// pfx is a prefix stripped from the field id before the view lookup. pfxdesc is text
        /// placed in front of the description that comes back.
        /// </summary>
        internal const string ACCPAC_IMPORT_FLD_PFX = "pfx";
        internal const string ACCPAC_IMPORT_FLD_PFX_DESC = "pfxdesc";

        /// <summary>
        /// Ids starting with VM get the fields from SvcMgrCustomFieldFieldNames appended, and
        /// GL0001 records get the GL transaction optional fields.
        /// </summary>
        private const string SVC_MGR_VIEW_PFX = "VM";
        private const string GL_ACCT_VIEW_ID = "GL0001";
        /// <summary>
        /// Set by OpenSession and disposed by Close, which leaves both references in place.
        /// GenerateAccpacError checks _session for null to decide whether a session error list can
        /// be read.
        /// </summary>
        private object _session = null;
        private object _dbLink = null;
        /// <summary>
        /// Open view handles, keyed by the name given to OpenView, or by the view id itself for
        /// views opened internally. CloseViews disposes every entry.
        /// </summary>
        readonly Dictionary<string, object> _openViews = new Dictionary<string, object>();
        /// <summary>
        /// Null until ActiveApplications first runs, then cached for the lifetime of the object.
        /// </summary>
        private List<string> _activeApps = null;
        /// <summary>
        /// Result of the latest TestOptionalFieldsActivated probe. BulkSetFieldNames adds optional
        /// fields only when it is true.
        /// </summary>
        private bool _optionalFieldsActivated = false;
        private bool _isConnected = false;
        private string _systemId;
        #endregion

        #region check company
        /// <summary>
        /// Verifies the company name and password
        /// </summary>
        /// <param name="system">the system DTO as used by ezdi</param>
        public void CheckCompany(SystemConnectorDTO system)
        {
            // The session is closed again only when this call opened it. An instance that is
            // already connected just records the system id and checks nothing. If OpenSession
            // throws, closeAtEnd is still false and Close is skipped.
            bool closeAtEnd = false;
            _systemId = system.SystemId;

            try
            {
                if (!_isConnected)
                {
                    OpenSession(system);
                    closeAtEnd = true;
                }
            }

            finally
            {
                if (closeAtEnd)
                {
                    Close();
                }
            }
        }

        public static string AccpacVersion
        {
            get
            {
                // Keeps the first three characters of the registry version and drops the dots, so
                // a value starting 6.1 becomes 61A. A value shorter than three characters makes
                // Substring throw. OpenSession passes the result to Session.Init.
                return AccpacAssemblyLoader.AccpacVersion.Substring(0, 3).Replace(".", "") + "A";

            }
        }


        public string SystemId
        {
            get
            {
                return _systemId;
            }
        }

        #endregion

        #region active apps

        public List<string> ActiveApplications()
        {
            // Needs an open session, because both steps use the database link. The optional-field
            // probe runs again on first use.
            if (_activeApps == null)
            {
                GenerateActiveApps();
                TestOptionalFieldsActivated();
            }

            return _activeApps;
        }

        #endregion

        #region fieldnames

        public void BulkSetFieldNames(string viewId, RecordAttributes recordAttribs)
        {
            // Fills in a Description for each field from the view metadata, then appends extra
            // fields for optional and custom fields. Views queried here are opened on demand by
            // GetViewFieldProperty and stay open until Close.
            string attribsViewID = string.Empty;

            foreach (FieldAttributes fieldAttribs in recordAttribs.Fields)
            {
                // Each field may redirect its lookup to another view through viewid. After the
                // loop, attribsViewID holds the view of the last field, and that value decides the
                // custom-field step at the end.
                if (fieldAttribs.Attributes.ContainsKey(ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR))
                {
                    attribsViewID = fieldAttribs.Attributes[ACCPAC_IMPORT_RELATED_VIEW_FLD_ATTR];
                }
                else
                {
                    attribsViewID = viewId;
                }

                string fieldId = fieldAttribs.Id;

                if (fieldAttribs.Attributes.ContainsKey(ACCPAC_IMPORT_NON_VIEW_FLD_ATTR))
                {
                    fieldAttribs.Description = fieldAttribs.Attributes[ACCPAC_FLD_DESC];
                }
                else
                {
                    string fieldPrefixDesc = string.Empty;

                    if (fieldAttribs.Attributes.ContainsKey(ACCPAC_IMPORT_FLD_PFX))
                    {
                        string fieldPrefix = fieldAttribs.Attributes[ACCPAC_IMPORT_FLD_PFX];
                        if (!string.IsNullOrEmpty(fieldPrefix))
                        {
                            // Only the length of the prefix is used. For example, Id HDRAMOUNT
                            // with pfx HDR queries AMOUNT, and the description becomes pfxdesc
                            // followed by AMOUNT's view description.
                            fieldId = fieldId.Substring(fieldPrefix.Length);
                            if (fieldAttribs.Attributes.ContainsKey(ACCPAC_IMPORT_FLD_PFX_DESC))
                            {
                                fieldPrefixDesc = fieldAttribs.Attributes[ACCPAC_IMPORT_FLD_PFX_DESC];
                            }
                        }
                    }

                    try
                    {
                        fieldAttribs.Description = fieldPrefixDesc + GetViewFieldProperty<string>(attribsViewID, fieldId, "Description");
                    }
                    catch (Exception)
                    {
                        // Any lookup failure, such as an unknown field or view, falls back to the
                        // raw Id instead of stopping the rest of the fields.
                        fieldAttribs.Description = fieldAttribs.Id;
                    }
                }
            }

            if (_optionalFieldsActivated)
            {
                IDictionary<string, string> viewAttribs = recordAttribs.Attributes;
                // Both optview (the detail view to browse) and optid (the LOCATION value to filter
                // on) must be present. Each optional field key becomes a new field id, with its
                // description.
                if (viewAttribs.ContainsKey("optview") && viewAttribs.ContainsKey("optid"))
                {
                    Dictionary<string, string> optionalFields = OptionalFieldFieldNames(viewAttribs["optview"], viewAttribs["optid"]);
                    foreach (string field in optionalFields.Keys)
                    {
                        FieldAttributes fieldAttribs = new FieldAttributes();
                        fieldAttribs.Id = field;
                        fieldAttribs.Description = optionalFields[field];
                        recordAttribs.Fields.Add(fieldAttribs);
                    }
                }

                // GL0001 records also receive the transaction optional fields read from GL0500.
                if (recordAttribs.Id == GL_ACCT_VIEW_ID)
                {
                    AddGLTransactionOptionalFields(recordAttribs);
                }
            }

            // If the record has no fields, attribsViewID is still empty here and Substring(0, 2)
            // throws ArgumentOutOfRangeException.
            if (attribsViewID.Substring(0, 2) == SVC_MGR_VIEW_PFX)
            {
                Dictionary<string, string> customFields = SvcMgrCustomFieldFieldNames(attribsViewID);
                foreach (string field in customFields.Keys)
                {
                    FieldAttributes fieldAttribs = new FieldAttributes();
                    fieldAttribs.Id = field;
                    fieldAttribs.Description = customFields[field];
                    recordAttribs.Fields.Add(fieldAttribs);
                }
            }
        }

        #endregion

        #region view

        public bool ViewOpened(string viewId)
        {
            // Checks the caller-chosen key, not the Sage view id.
            return _openViews.ContainsKey(viewId);
        }

        public string ViewName(string viewId)
        {
            try
            {
                // A name that has not been opened fails in GetView with VIEW_NOT_OPEN.
                return AccpacAssemblyLoader.GetProperty<string>(GetView(viewId), "Description");
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public object GetView(string viewName)
        {
            object viewHandle;
            // The AccpacInterfaceException thrown here belongs to this namespace, so callers that
            // route it through GenerateAccpacError rethrow it unchanged.
            if (!_openViews.TryGetValue(viewName, out viewHandle))
            {
                throw new AccpacInterfaceException(string.Format(Sage300Rsrc.VIEW_NOT_OPEN, viewName));
            }

            return viewHandle;
        }

        public void OpenView(string viewId, string viewName)
        {
            try
            {
                // viewName is only the dictionary key, so one Sage view can be opened several
                // times under different names. Reusing a name is refused rather than replacing the
                // stored handle.
                if (_openViews.ContainsKey(viewName))
                {
                    throw new AccpacInterfaceException(string.Format(Sage300Rsrc.VIEW_ALREADY_OPEN, viewName));
                }

                // The handle comes from the database link's OpenView. Without OpenSession, _dbLink
                // is null and the reflective call fails.
                _openViews.Add(viewName, AccpacAssemblyLoader.ExecuteFunction(_dbLink, "OpenView", new object[] { viewId }));
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void SetOrder(string viewId, int order)
        {
            try
            {
                AccpacAssemblyLoader.SetProperty(GetView(viewId), "Order", order);
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void Put(string viewId, string fieldId, object value)
        {
            // Put passes force as true and SetValue passes false; that is the only difference
            // between them.
            SetVal(viewId, fieldId, value, true);
        }

        public void SetValue(string viewId, string fieldId, object value)
        {
            SetVal(viewId, fieldId, value, false);
        }

        public object GetValue(string viewId, string fieldId)
        {
            try
            {
                // Opens the view under its own id if needed, then reads the field's Value
                // property.
                return GetViewFieldProperty(viewId, fieldId, "Value");
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public T GetValue<T>(string viewId, string fieldId)
        {
            try
            {
                // A conversion failure arrives as AccpacFieldException, which GenerateAccpacError
                // rethrows unchanged.
                return GetViewFieldProperty<T>(viewId, fieldId, "Value");
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        //-- bool Read(bool lockRecord) Read data from a view at the current offset in the active index.Parameter: True - Lock the record. False - Do not lock the record. Returns: True - Row read successfully. False - Row has not been read.	
        public bool Read(string viewId)
        {
            try
            {
                // The lock flag is always false here, so the row is read without locking.
                return AccpacAssemblyLoader.ExecuteFunction<bool>(GetView(viewId), "Read", new object[] { false });
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        //-- bool Fetch(bool bLock) Searches for a row in the Index that matches the supplied range low value. If the row is not found, fetch returns FALSE. If the row is found, then the current row is set to the matching row and fetch returns TRUE. If there is no row in the view, then a FALSE is returned.	
        public bool Fetch(string viewId)
        {
            try
            {
                // Fetch is likewise called without locking. A false result is returned, not
                // thrown.
                return AccpacAssemblyLoader.ExecuteFunction<bool>(GetView(viewId), "Fetch", new object[] { false });
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public bool Exists(string viewId)
        {
            try
            {
                return AccpacAssemblyLoader.GetProperty<bool>(GetView(viewId), "Exists");
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void Browse(string viewId, string query, bool ascending)
        {
            try
            {
                // query is handed to the view as given, in the same form as the LOCATION= and
                // WDTYPE= filters built further down.
                AccpacAssemblyLoader.ExecuteMethod(GetView(viewId), "Browse", new object[] { query, ascending });
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void InternalSet(string viewId, int value)
        {
            try
            {
                AccpacAssemblyLoader.ExecuteMethod(GetView(viewId), "InternalSet", new object[] { value });
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public int GetLastReturnCode(string viewId)
        {
            try
            {
                return AccpacAssemblyLoader.GetProperty<int>(GetView(viewId), "LastReturnCode");
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void SimpleOperation(string viewId, AccpacOperation operation)
        {
            // Maps each listed enum member to the view method of the same name. Any other member
            // leaves the name empty, so GetMethod finds nothing; the resulting
            // NullReferenceException is turned into AccpacInterfaceException by
            // GenerateAccpacError.
            string operationFunction = string.Empty;
            switch (operation)
            {
                default:
                    break;


                case AccpacOperation.eInit: operationFunction = "Init";
                    break;
                case AccpacOperation.eProcess: operationFunction = "Process";
                    break;
                case AccpacOperation.eInsert: operationFunction = "Insert";
                    break;
                case AccpacOperation.eUpdate: operationFunction = "Update";
                    break;
                case AccpacOperation.eCancel: operationFunction = "Cancel";
                    break;
                case AccpacOperation.eRecordClear: operationFunction = "RecordClear";
                    break;
                case AccpacOperation.ePost: operationFunction = "Post";
                    break;
                case AccpacOperation.eUnlock: operationFunction = "Unlock";
                    break;
                case AccpacOperation.eDelete: operationFunction = "Delete";
                    break;
            }

            try
            {
                // An empty argument array selects the parameterless overload if the view method is
                // overloaded.
                AccpacAssemblyLoader.ExecuteMethod(GetView(viewId), operationFunction, new object[0]);
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        #endregion

        #region calendar

        /// <summary>
        /// Gets Information about a Calendar Period
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="year"></param>
        /// <param name="period"></param>
        /// <param name="periodOpen"></param>
        public void GetCalendar(DateTime dateTime, ref string year, ref int period, ref bool periodOpen)
        {
            try
            {
                // FiscalCalendar is read from the database link, so a session must be open.
                object fiscCalView = AccpacAssemblyLoader.GetProperty(_dbLink, "FiscalCalendar");
                MethodInfo mi = fiscCalView.GetType().GetMethod("GetPeriod");
                object[] periodInfo = new object[] { dateTime, Convert.ToInt16((short)period), year, periodOpen };
                mi.Invoke(fiscCalView, periodInfo);
                // GetPeriod is invoked directly, not through ExecuteMethod, so the argument array
                // can be read back: Invoke stores by-reference results in it. Its errors therefore
                // arrive still wrapped in TargetInvocationException, and GenerateAccpacError uses
                // the inner message when the session lists no errors.
                period = Convert.ToInt32(periodInfo[1]);
                year = (string)periodInfo[2];

                periodOpen = (bool)periodInfo[3];
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        #endregion

        #region private methods

        #region optional fields

        /// <summary>
        /// Maps OPTFIELD values to their FDESC descriptions for the rows of optFldViewId whose
        /// LOCATION equals optfieldId.
        /// </summary>
        private Dictionary<string, string> OptionalFieldFieldNames(string optFldViewId, string optfieldId)
        {
            if (string.IsNullOrEmpty(optFldViewId))
            {
                throw new ArgumentNullException("optFldViewId");
            }

            try
            {
                Dictionary<string, string> optionalFields = new Dictionary<string, string>();
                // Opened under its own id and closed in finally whatever happens. The view must
                // not already be open under that key, or OpenView refuses.
                OpenView(optFldViewId, optFldViewId);
                object viewHandle = GetView(optFldViewId);
                string key = OPT_FLD_DTL_MOD_LOC_FLD_ID + "=" + optfieldId;
                AccpacAssemblyLoader.ExecuteMethod(viewHandle, "Browse", new object[] { key, true });

                // GoNext is called until it returns false. A repeated OPTFIELD value makes
                // Dictionary.Add throw.
                while ((bool)AccpacAssemblyLoader.ExecuteFunction(viewHandle, "GoNext", null))
                {
                    optionalFields.Add(GetViewFieldProperty<string>(optFldViewId, OPT_FLD_DTL_OPTFLD_KEY_FLD_ID, "Value"), GetViewFieldProperty<string>(optFldViewId, OPT_FLD_DTL_OPTFLD_DESC_FLD_ID, "Value"));
                }

                AccpacAssemblyLoader.ExecuteMethod(viewHandle, "Cancel", null);
                
                return optionalFields;
            }
            catch (Exception ex)
            {
                // Matched by type name because ViewException comes from the dynamically loaded
                // assembly. Only that type is converted; everything else, including errors
                // OpenView has already translated, is rethrown as it is.
                if (ex.GetType().Name == "ViewException")
                {
                    throw GenerateAccpacError(ex);
                }
                throw;
            }
            finally
            {
                CloseView(optFldViewId);
            }
        }

        #endregion

        private void SetVal(string viewId, string fieldId, object value, bool force)
        {
            try
            {
                object viewFields = AccpacAssemblyLoader.GetProperty(GetView(viewId), "Fields");
                // Resolves the field by name from the view's Fields collection and calls its
                // SetValue with the value and the force flag.
                AccpacAssemblyLoader.ExecuteFunction(AccpacAssemblyLoader.ExecuteFunction(viewFields, "FieldByName", new object[] { fieldId }), "SetValue", new object[] { value, force });
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        private Dictionary<string, string> SvcMgrCustomFieldFieldNames(string svcMgrView)
        {
            if (string.IsNullOrEmpty(svcMgrView))
            {
                throw new ArgumentNullException("svcMgrView");
            }

            try
            {
                Dictionary<string, string> customFields = new Dictionary<string, string>();
                int svcMgrCustomFieldType = 0;
                // Only VM0050 has custom fields mapped here, with type 5. Every other VM view
                // returns an empty dictionary.
                if (svcMgrView == "VM0050")
                {
                    svcMgrCustomFieldType = 5;
                }
                else
                {
                    return customFields;
                }

                // VM0033 is opened on demand and, unlike the optional-field view, stays open until
                // Close.
                if (!ViewOpened("VM0033"))
                    OpenView("VM0033", "VM0033");

                object viewHandle = GetView("VM0033");
                string key = "WDTYPE=" + svcMgrCustomFieldType.ToString();
                AccpacAssemblyLoader.ExecuteMethod(viewHandle, "Browse", new object[] { key, true });

                while ((bool)AccpacAssemblyLoader.ExecuteFunction(viewHandle, "GoNext", null))
                {
                    // Both the key and the description come from TXCAPTION, with the description
                    // wrapped in SVC_MGR_CUSTOM_FIELD_DESC_FMT. Two rows with the same caption
                    // make Add throw.
                    customFields.Add(GetViewFieldProperty<string>("VM0033", "TXCAPTION", "Value"),
                        String.Format(Sage300Rsrc.SVC_MGR_CUSTOM_FIELD_DESC_FMT, GetViewFieldProperty<string>("VM0033", "TXCAPTION", "Value")));
                }
                AccpacAssemblyLoader.ExecuteMethod(viewHandle, "Cancel", null);


                return customFields;
            }
            catch (Exception ex)
            {
                throw GenerateAccpacError(ex);
            }
        }

        public void AddGLTransactionOptionalFields(RecordAttributes recordAttribs)
        {
            // Reads the GL0500 optional fields for LOCATION 1 and prefixes each id, so PROJ
            // becomes TRNOPTPROJ. Each description is formatted through GL_ACCT_TRAN_OPT_FLD.
            Dictionary<string, string> optionalFields = OptionalFieldFieldNames("GL0500", "1");
            foreach (string field in optionalFields.Keys)
            {
                FieldAttributes fieldAttribs = new FieldAttributes();
                fieldAttribs.Id = "TRNOPT" + field;
                fieldAttribs.Description = string.Format(Sage300Rsrc.GL_ACCT_TRAN_OPT_FLD, optionalFields[field]);
                recordAttribs.Fields.Add(fieldAttribs);
            }

        }


        #endregion

        #region open/close/dispose

        /// <summary>
        /// Opens the session and a database link if one is not currently open
        /// </summary>
        public void OpenSession(SystemConnectorDTO system)
        {
            if (!_isConnected)
            {
                try
                {
                    //Start the Session
                    _session = AccpacAssemblyLoader.LoadObjectFromAccpacAssembly("ACCPAC.Advantage.Session");
                    // Init receives an empty first argument, the application and view ids from
                    // GlobalResources, and the version from AccpacVersion, which reads the
                    // registry.
                    AccpacAssemblyLoader.ExecuteMethod(_session, "Init", new object[] { string.Empty, GlobalResources.ACCPAC_COMP_COORD_APP_ID, GlobalResources.ACCPAC_COMP_COORD_VIEW_ID, AccpacVersion });
                    // User and company are upper-cased and the password is passed as given. The
                    // session date is the current local time.
                    AccpacAssemblyLoader.ExecuteMethod(_session, "Open", new object[] { system.UserId.ToUpper(), system.Password, system.Company.ToUpper(), DateTime.Now, 0 });

                    // The link is an application link opened with the read-only flag.
                    _dbLink = AccpacAssemblyLoader.ExecuteFunction(_session, "OpenDBLink", new object[] { (int)AccpacDBLinkType.accAppLink, (int)AccpacDBLinkFlags.eReadOnly });

                    // This is set before the optional-field probe. If the probe throws, the
                    // instance still counts as connected, and a second OpenSession call does
                    // nothing.
                    _isConnected = true;

                    TestOptionalFieldsActivated();
                }
                catch (System.Runtime.InteropServices.COMException comex)
                {
                    throw GenerateAccpacError(comex);
                }
                catch (Exception ex)
                {
                    throw GenerateAccpacError(ex);
                }

            }
        }

        internal void CloseView(string viewId)
        {
            object viewHandle;
            // Unknown names are ignored. The entry is removed only after disposal returns, so a
            // Dispose that throws leaves it in _openViews.
            if (_openViews.TryGetValue(viewId, out viewHandle))
            {
                AccpacAssemblyLoader.DisposeObject(viewHandle);
                _openViews.Remove(viewId);
            }
        }

        private void Close()
        {
            try
            {
                // Views are disposed before the link and the session they came from. _isConnected
                // is reset even if a disposal throws.
                CloseViews();

                AccpacAssemblyLoader.DisposeObject(_dbLink);
                AccpacAssemblyLoader.DisposeObject(_session);
            }
            finally
            {
                _isConnected = false;
            }
        }

        private void GenerateActiveApps()
        {
            _activeApps = new List<string>();

            // The ActiveApplications collection is walked through its own GetEnumerator, called by
            // reflection, and each entry's AppID is collected.
            IEnumerator activeApplicationsEnum = AccpacAssemblyLoader.ExecuteFunction(AccpacAssemblyLoader.GetProperty(_dbLink, "ActiveApplications"), "GetEnumerator", null) as IEnumerator;
            activeApplicationsEnum.Reset();
            while (activeApplicationsEnum.MoveNext())
            {
                object curApp = activeApplicationsEnum.Current;

                _activeApps.Add(AccpacAssemblyLoader.GetProperty<string>(curApp, "AppID"));
            }
        }

        private void TestOptionalFieldsActivated()
        {
            try
            {
                // Opens CS0011 straight into _openViews, bypassing OpenView and its error
                // translation. Success means the optional-field view can be used.
                _openViews.Add(OPT_FLD_DTL_VIEW_ID, AccpacAssemblyLoader.ExecuteFunction(_dbLink, "OpenView", new object[] { OPT_FLD_DTL_VIEW_ID }));
                _optionalFieldsActivated = true;
            }
            catch (Exception e)
            {
                // DBLinkException is matched by name because it comes from the loaded assembly.
                // Its entry is cleared from the session error list; otherwise GenerateAccpacError
                // would include it in the message of the next, unrelated failure.
                if (e.GetType().Name == "DBLinkException")
                {
                    AccpacAssemblyLoader.ExecuteMethod(AccpacAssemblyLoader.GetProperty(_session, "Errors"), "Clear", null);
                    _optionalFieldsActivated = false;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // The probe view is closed whatever the outcome.
                CloseView(OPT_FLD_DTL_VIEW_ID);
            }
        }

        private AccpacInterfaceException GenerateAccpacError(Exception ex)
        {
            // Exceptions already from this namespace, such as AccpacInterfaceException and
            // AccpacFieldException, are thrown from here, so the caller's own throw never runs for
            // them.
            if (ex.GetType().Namespace == THIS_NAMESPACE)
            {
                throw ex;
            }

            string error = string.Empty;
            // With no session there is no error list, so the inner exception's message is
            // preferred. ExecuteFunction has usually unwrapped invocation errors already.
            if (_session == null)
            {
                if (ex.InnerException != null)
                    error = ex.InnerException.Message;
                else
                    error = ex.Message;

                return new AccpacInterfaceException(error);
            }

            // Session errors take priority over the exception text. Each Message is read by index
            // and the messages are joined with newlines, so entries A and B give A, a newline,
            // then B. The list is not cleared here.
            object errors = AccpacAssemblyLoader.GetProperty(_session, "Errors");
            if (errors != null)
            {
                int count = AccpacAssemblyLoader.GetProperty<int>(errors, "Count");
                if (count > 0)
                {
                    for (int index = 0; index < count; index++)
                    {
                        object sessionError = AccpacAssemblyLoader.GetProperty(_session, "Errors", index);

                        error += string.IsNullOrEmpty(error) ? string.Empty : Environment.NewLine;
                        error += AccpacAssemblyLoader.GetProperty<string>(sessionError, "Message");
                    }
                    return new AccpacInterfaceException(error);
                }
            }

            // A COM inner exception is formatted through COM_EXECEPTION_MSG with its HRESULT,
            // source and message.
            if (ex.InnerException is System.Runtime.InteropServices.COMException)
            {
                System.Runtime.InteropServices.COMException comEx = ex.InnerException as System.Runtime.InteropServices.COMException;
                error = String.Format(Sage300Rsrc.COM_EXECEPTION_MSG, comEx.ErrorCode, comEx.Source, comEx.Message);
            }
            else if (ex.InnerException != null)
            {
                error = ex.InnerException.Message;
            }
            else
                error = ex.Message;

            return new AccpacInterfaceException(error);
        }

        private object GetViewFieldProperty(string viewId, string fieldId, string property)
        {
            // Views read here are opened under their own id and stay in _openViews until Close.
            if (!ViewOpened(viewId))
                OpenView(viewId, viewId);

            object viewFields = AccpacAssemblyLoader.GetProperty(GetView(viewId), "Fields");
            return AccpacAssemblyLoader.GetProperty(AccpacAssemblyLoader.ExecuteFunction(viewFields, "FieldByName", new object[] { fieldId }), property);
        }

        private T GetViewFieldProperty<T>(string viewId, string fieldId, string property)
        {
            if (!ViewOpened(viewId))
                OpenView(viewId, viewId);

            object viewFields = AccpacAssemblyLoader.GetProperty(GetView(viewId), "Fields");
            object field = AccpacAssemblyLoader.ExecuteFunction(viewFields, "FieldByName", new object[] { fieldId });
            // Only the conversion is caught. Errors from opening the view or from FieldByName
            // propagate as they are.
            try
            {
                return AccpacAssemblyLoader.GetProperty<T>(field, property);
            }
            catch (Exception)
            {
                // The message names the field id and the target type, for example QTY and Int32.
                throw new AccpacFieldException(string.Format(Sage300Rsrc.FLD_CONVERSION_ERROR, fieldId, typeof(T).Name));
            }
        }

        private void CloseViews()
        {
            // Keys are copied first because removing entries while enumerating Keys would throw
            // InvalidOperationException.
            string[] keys = new string[this._openViews.Count];
            this._openViews.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                object value = _openViews[keys[i]];
                try
                {
                    AccpacAssemblyLoader.DisposeObject(value);
                }
                catch (Exception)
                {
                    //do nothing - just keep on till all views are closed.
                }

                _openViews.Remove(keys[i]);
            }
            _openViews.Clear();
        }

        #region Dispose

        /// <summary>
        /// Public dispose method
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected dispose method that performs the actual dispose
        /// </summary>
        /// <param name="disposing">True when managed resources should also be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path, with disposing false, releases nothing. Views, link and session
            // are freed only by an explicit Dispose.
            if (disposing)
            {
                //Free managed resources
                Close();
            }
        }

        ~AccpacInterface()
        {
            Dispose(false);
        }

        #endregion

        #endregion
    }

    #region AccpacFieldException
    /// <summary>
    /// Thrown by GetViewFieldProperty&lt;T&gt; when a field value cannot be converted. Because it
    /// is in this namespace, it passes through GenerateAccpacError unchanged.
    /// </summary>
    [Serializable]
    public class AccpacFieldException : Exception
    {
        public AccpacFieldException(string message)
            : base(message)
        {
        }

        public AccpacFieldException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected AccpacFieldException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion
}
