using Pelrobex.Connectors.Function;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System;

namespace Pelrobex.Connectors45.Sage300
{
    public class Functions : IConnectorFunctions, IDisposable
    {
        //
        //  Local Variables
        //
        private AccpacInterface _wrapper;

        /// <summary>
        /// Created on first price call and reused, so its views stay open for later calls.
        /// </summary>
        private CustomerPrice _customerPrice;

        public ConnectorFunctionInstancing ConnectorFunctionInstancing { get; } = ConnectorFunctionInstancing.Single;

        #region IConnectorFunctions

        /// <summary>
        /// Initialises the connector functions. Called by the engine before any function is called    
        /// </summary>
        /// <param name="system">The connection system that the engine is connected to</param>
        public void Initialise(SystemConnectorDTO system)
        {
            _wrapper = new AccpacInterface();
            _wrapper.OpenSession(system);
        }

        /// <summary>
        /// Check to see if a sage300 record exists
        /// </summary>
        /// <remarks>This method uses the order index to read the record if it exists</remarks>
        /// <param name="order">The sage300 order index of the key fields to use</param>
        /// <param name="viewId">The id of the sage300 view</param>
        /// <param name="fields">The key fields of the view</param>
        /// <param name="values">The values of the view key fields</param>
        /// <returns>True if the record exists, false if not</returns>
        public bool AccpacRecordExists(int order, string viewId, object fields, object values)
        {
            // The view is opened in SetViewValues and always closed here, even when argument
            // checks throw.
            try
            {
                SetViewValues(order, viewId, fields, values);
                return _wrapper.Exists(viewId);
            }
            finally
            {
                _wrapper.CloseView(viewId);
            }
        }

        /// <summary>
        /// Look up a sage 300 erp record and return requested values
        /// </summary>
        /// <remarks>This method uses the order index to read the record if it exists</remarks>
        /// <param name="order">The sage300 order index of the key fields to use</param>
        /// <param name="viewId">The id of the sage300 view</param>
        /// <param name="fields">The key fields of the view</param>
        /// <param name="values">Values of the key fields</param>
        /// <param name="rtnFields">The fields of which to retrieve</param>
        /// <returns>A single value or an array of values if multiple return fields were specified</returns>
        public object AccpacERPLookup(int order, string viewId, object fields, object values, object rtnFields)
        {
            try
            {
                ExceptionExtensions.Check<ArgumentException>(rtnFields != null, Sage300Rsrc.FUN_ARG_EMPTY, "rtnFields");

                SetViewValues(order, viewId, fields, values);

                // Returns null when no record matches the key.
                if (_wrapper.Read(viewId))
                    return ReturnValuesForLookup(viewId, rtnFields);
            }
            finally
            {
                _wrapper.CloseView(viewId);
            }

            return null;
        }

        /// <summary>
        /// Performs a SQL query on the db and return requested values
        /// </summary>
        /// <param name="query">A SQL query in MSSQL format to be run against the sage300 database</param>
        /// <param name="rtnFields">The fields of which to retrieve</param>
        /// <returns>Returns the first fetch matching the query</returns>
        public object AccpacERPCustomLookup(string query, object rtnFields)
        {
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(query), Sage300Rsrc.FUN_ARG_EMPTY, "query");
            ExceptionExtensions.Check<ArgumentException>(rtnFields != null, Sage300Rsrc.FUN_ARG_EMPTY, "rtnFields");

            try
            {
                _wrapper.OpenView("CS0120", "CS0120");

                try
                {
                    // Any browse error is rethrown with the query text so the failing SQL is
                    // visible.
                    _wrapper.Browse("CS0120", query, true);
                }
                catch (Exception)
                {
                    throw new AccpacInterfaceException(string.Format(Sage300Rsrc.FUN_CUST_LOOKUP_QUERY_ERROR, query));
                }

                // Fetches only the first matching row; null is returned when none match.
                _wrapper.InternalSet("CS0120", 256);    // FETBUF

                if (_wrapper.Fetch("CS0120"))
                    return ReturnValuesForLookup("CS0120", rtnFields);
            }
            finally
            {
                _wrapper.CloseView("CS0120");
            }
            return null;
        }

        public string AccpacFiscalYear(DateTime dateTime)
        {
            string year = string.Empty;
            int period = 0;
            bool isOpen = false;

            // All three calendar functions make the same call and return one of its outputs.
            _wrapper.GetCalendar(dateTime, ref year, ref period, ref isOpen);

            return year;
        }

        public int AccpacFiscalPeriod(DateTime dateTime)
        {
            string year = string.Empty;
            int period = 0;
            bool isOpen = false;

            _wrapper.GetCalendar(dateTime, ref year, ref period, ref isOpen);

            return period;
        }

        public bool AccpacIsPeriodOpen(DateTime dateTime)
        {
            string year = string.Empty;
            int period = 0;
            bool isOpen = false;

            _wrapper.GetCalendar(dateTime, ref year, ref period, ref isOpen);

            return isOpen;
        }

        public object AccpacCalcCustPrice(string customer, string item, decimal qty, object fields = null, object values = null, object returnFlds = null, bool throwOnError = false)
        {
            // Lazily created so the extra views are opened only when prices are asked for.
            _customerPrice = _customerPrice ?? new CustomerPrice(_wrapper);

            // Default values

            string[] fieldIds = null;
            string[] fieldValues = null;
            string[] rtnFields = null;

            // Convert fields and values into arrays of strings.. easier to use!

            if (fields is Array)
            {
                fieldIds = ArrayUtils.ConvertToString(fields as object[]);
                fieldValues = ArrayUtils.ConvertToString(values as object[]);

                // Field ids and values must pair one to one; a single non-array field is paired
                // with the single value.
                ExceptionExtensions.Check<ArgumentException>(fieldIds.Length == fieldValues.Length, "Argument sizes do not match; Fields[{0}] Values[{1}]", fieldIds.Length, fieldValues.Length);
            }
            else if (!string.IsNullOrEmpty((fields ?? string.Empty).ToString()))
            {
                fieldIds = new string[] { fields.ToString() };
                fieldValues = new string[] { values.ToString() };
            }

            if (returnFlds is Array)
            {
                rtnFields = ArrayUtils.ConvertToString(returnFlds as object[]);
            }
            else if (!string.IsNullOrEmpty((returnFlds ?? string.Empty).ToString()))
            {
                rtnFields = new string[] { returnFlds.ToString() };
            }

            // Calculate the customer / item with an order

            object returnObj = _customerPrice.AccpacCalcCustPrice(null, customer, item, qty, fieldIds, fieldValues, rtnFields, throwOnError);

            // A one-element result is unwrapped to a scalar; longer arrays are returned as is, and
            // an empty array also returns as is.
            return returnObj is Array
                ? (returnObj as Array).Length != 1
                    ? returnObj
                    : (returnObj as Array).GetValue(0)
                : returnObj;
        }

        #endregion

        #region Privates
        /// <summary>
        /// Opens the view, sets its order and puts the key field values on it
        /// </summary>
        /// <param name="order">The order index of the key fields</param>
        /// <param name="viewId">The id of the view to set on</param>
        /// <param name="fields">The fields to set</param>
        /// <param name="values">The values of the fields</param>
        private void SetViewValues(int order, string viewId, object fields, object values)
        {
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(viewId), Sage300Rsrc.FUN_ARG_EMPTY, "viewId");
            ExceptionExtensions.Check<ArgumentException>(fields != null, Sage300Rsrc.FUN_ARG_EMPTY, "fields");
            ExceptionExtensions.Check<ArgumentException>(values != null, Sage300Rsrc.FUN_ARG_EMPTY, "values");

            _wrapper.OpenView(viewId, viewId);
            // The order must be set before the key fields are put so the read uses that index.
            _wrapper.SetOrder(viewId, order);

            if (fields is Array)
            {
                var fieldIds = ArrayUtils.ConvertToString(fields as object[]);

                ExceptionExtensions.Check<ArgumentException>(fieldIds.Length != 0, Sage300Rsrc.FUN_NO_VALUES, "fieldIds");

                var fieldValues = ArrayUtils.ConvertToString(values as object[]);

                // Every key field needs a value in the same position.
                ExceptionExtensions.Check<ArgumentException>(fieldIds.Length == fieldValues.Length, string.Format(Sage300Rsrc.FUN_ARG_SIZE_MISMATCH, fieldIds.Length, fieldValues.Length));

                for (int i = 0; i < fieldIds.Length; i++)
                    _wrapper.Put(viewId, fieldIds[i], fieldValues[i]);
            }
            else
                _wrapper.Put(viewId, fields.ToString(), values);
        }

        private object ReturnValuesForLookup(string viewId, object rtnFields)
        {
            if (rtnFields is Array)
            {
                //  Array of return fields to return

                var flds = ArrayUtils.ConvertToString(rtnFields as object[]);

                ExceptionExtensions.Check<ArgumentException>(flds.Length != 0, Sage300Rsrc.FUN_NO_VALUES, "rtnFieldIds");

                var values = new object[flds.Length];
                for (int i = 0; i < flds.Length; i++)
                    values[i] = _wrapper.GetValue(viewId, flds[i]);

                return values;
            }
            else
            {
                //  There is only one field to return

                var fld = rtnFields.ToString();
                ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(fld), Sage300Rsrc.FUN_ARG_EMPTY, "rtnFields");

                return _wrapper.GetValue(viewId, fld);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _wrapper?.Dispose();
                _wrapper = null;
            }
        }

        ~Functions()
        {
            Dispose(false);
        }

        #endregion
    }
}
