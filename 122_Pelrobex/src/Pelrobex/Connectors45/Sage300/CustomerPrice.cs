/*
 * Prices one customer, item and quantity by filling a Sage 300 order-simulation view (OE0630) from
 * customer, tax-group, item, unit-of-measure and item-location records, then running its process
 * step. The constructor opens the views once, and AccpacCalcCustPrice reuses them on every call
 * until Dispose closes them. Each OE0630 field goes through PutValueToField, which lets
 * caller-supplied field/value pairs override the looked-up default, except for the customer, item
 * and quantity. Some later steps read fields back from OE0630, so caller overrides also steer the
 * unit-of-measure, cost-location and item tax-class lookups.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.Connectors45.Sage300
{
    /// <summary>
    /// Holds no record data itself; every lookup result lives in the views of the wrapper passed
    /// in, which this class opens and closes views on but never disposes.
    /// </summary>
    internal class CustomerPrice : IDisposable
    {
        #region Local Variables

        private AccpacInterface _sageViewWrapper;

        /// <summary>
        /// Lets Dispose close the views only on its first call.
        /// </summary>
        private bool disposed = false;

        #endregion Local Variables

        /// <summary>
        /// Each view is opened under its own id as its name and stays open across
        /// AccpacCalcCustPrice calls.
        /// </summary>
        public CustomerPrice(AccpacInterface sageViewWrapper)
        {
            _sageViewWrapper = sageViewWrapper;

            // Open the views we need.

            _sageViewWrapper.OpenView("AR0024", "AR0024");  // AR0024	AR Customer MSF	Description
            _sageViewWrapper.OpenView("OE0630", "OE0630");  // OE0630	Simulate Order	Customer Order Maintenance
            _sageViewWrapper.OpenView("IC0310", "IC0310");  // IC0310	Inventory MSF	Description
            _sageViewWrapper.OpenView("IC0750", "IC0750");  // IC0750	Unit of Measure MSF	Conversion factors
            _sageViewWrapper.OpenView("IC0290", "IC0290");  // IC0290	Item Whse MSF	View

            _sageViewWrapper.OpenView("IC0480", "IC0480");  // IC0480	AR Pricelist MSF	Pricing
            _sageViewWrapper.OpenView("TX0003", "TX0003");  // TX0003	Sales tax auth	Authorities
        }

        /// <summary>
        /// On success it returns CALCPRICE alone or the returnFlds values in order. When OE0630
        /// reports no record it returns {0} or the requested fields, and for any other return code
        /// it returns an empty array. fieldIds and values are parallel arrays matched by index, and
        /// the transaction argument is not read.
        /// </summary>
        public object[] AccpacCalcCustPrice(Transaction transaction, string customer, string item, decimal qty, string[] fieldIds, object[] values, string[] returnFlds, bool throwOnError)
        {
            #region Initialise the order reqd for price calculation (OE0630).

            #region Customer Details.
            // Set the Customer Number
            _sageViewWrapper.Put("AR0024", "IDCUST", customer);
            // Read returns false when no customer matches, and the check then raises an
            // AccpacInterfaceException naming the customer before any OE0630 field is written.
            ExceptionExtensions.Check<AccpacInterfaceException>(_sageViewWrapper.Read("AR0024"), "Error calculating AccpacCalcCustPrice. Could not find Customer [{0}].", customer);

            // Get the customer tax group
            string taxGroup = _sageViewWrapper.GetValue<string>("AR0024", "CODETAXGRP");

            // Set the tax group
            _sageViewWrapper.Put("TX0003", "GROUPID", taxGroup);

            // Purchase
            _sageViewWrapper.Put("TX0003", "TTYPE", 1);
            // The TX0003 record is keyed by tax group plus transaction type, and its five
            // authorities feed TAXAUTH1 to TAXAUTH5 below.
            ExceptionExtensions.Check<AccpacInterfaceException>(_sageViewWrapper.Read("TX0003"), "Error calculating AccpacCalcCustPrice. Could not find Customer Tax Group [{0}].", taxGroup);

            #endregion Customer Details.

            #region Item Details.

            // Set the Item
            _sageViewWrapper.Put("IC0310", "ITEMNO", item);
            // A missing item stops the calculation here with the item number in the message.
            ExceptionExtensions.Check<AccpacInterfaceException>(_sageViewWrapper.Read("IC0310"), "Error calculating AccpacCalcCustPrice. Could not find Item [{0}].", item);

            // Later unit, cost and tax lookups use the item number as IC0310 returns it, not the
            // caller's string.
            string itemNo = _sageViewWrapper.GetValue<string>("IC0310", "ITEMNO");

            #endregion Item Details.

            // Create a new simulation
            _sageViewWrapper.SimpleOperation("OE0630", AccpacOperation.eInit);

            // Update the static fields.
            PutValueToField("OE0630", "CURRENCY", _sageViewWrapper.GetValue("AR0024", "CODECURN"), false, fieldIds, values);
            // ORDERDATE is the current local time unless the caller passes an ORDERDATE value.
            PutValueToField("OE0630", "ORDERDATE", DateTime.Now, false, fieldIds, values);
            PutValueToField("OE0630", "TAXGROUP", taxGroup, false, fieldIds, values);    // Tax group from AR0024 "CODETAXGRP" 
            PutValueToField("OE0630", "CUSTTYPE", _sageViewWrapper.GetValue("AR0024", "CUSTTYPE"), false, fieldIds, values);

            // Update the customer number
            PutValueToField("OE0630", "CUSTNO", customer, true, fieldIds, values);

            // Tax class.
            PutValueToField("OE0630", "TAXAUTH1", _sageViewWrapper.GetValue("TX0003", "AUTHORITY1"), false, fieldIds, values);
            PutValueToField("OE0630", "TAXAUTH2", _sageViewWrapper.GetValue("TX0003", "AUTHORITY2"), false, fieldIds, values);
            PutValueToField("OE0630", "TAXAUTH3", _sageViewWrapper.GetValue("TX0003", "AUTHORITY3"), false, fieldIds, values);
            PutValueToField("OE0630", "TAXAUTH4", _sageViewWrapper.GetValue("TX0003", "AUTHORITY4"), false, fieldIds, values);
            PutValueToField("OE0630", "TAXAUTH5", _sageViewWrapper.GetValue("TX0003", "AUTHORITY5"), false, fieldIds, values);
            // Customer tax classes come from AR0024 TAXSTTS1 to TAXSTTS5, paired by position with
            // the authorities above.
            PutValueToField("OE0630", "CTAXCLASS1", _sageViewWrapper.GetValue("AR0024", "TAXSTTS1"), false, fieldIds, values);
            PutValueToField("OE0630", "CTAXCLASS2", _sageViewWrapper.GetValue("AR0024", "TAXSTTS2"), false, fieldIds, values);
            PutValueToField("OE0630", "CTAXCLASS3", _sageViewWrapper.GetValue("AR0024", "TAXSTTS3"), false, fieldIds, values);
            PutValueToField("OE0630", "CTAXCLASS4", _sageViewWrapper.GetValue("AR0024", "TAXSTTS4"), false, fieldIds, values);
            PutValueToField("OE0630", "CTAXCLASS5", _sageViewWrapper.GetValue("AR0024", "TAXSTTS5"), false, fieldIds, values);

            // Update the item number
            PutValueToField("OE0630", "ITEMNO", item, true, fieldIds, values);

            // CATEGORY comes from the item, while LOCATION and PRICELIST default from the customer
            // record.
            PutValueToField("OE0630", "CATEGORY", _sageViewWrapper.GetValue("IC0310", "CATEGORY"), false, fieldIds, values);
            PutValueToField("OE0630", "LOCATION", _sageViewWrapper.GetValue("AR0024", "LOCATION"), false, fieldIds, values);
            PutValueToField("OE0630", "PRICELIST", _sageViewWrapper.GetValue("AR0024", "PRICLIST"), false, fieldIds, values);

            // Update the rest of the lines that were passed in.
            PutValueToField("OE0630", "ORDERQTY", qty, true, fieldIds, values);
            // CURRENCY and PRICELIST are read back from OE0630, so a caller override of either
            // also changes which IC0480 record supplies the default unit.
            PutValueToField("OE0630", "ORDERUNIT", GetOrderUnitOfMeasure(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "CURRENCY"), _sageViewWrapper.GetValue<string>("OE0630", "PRICELIST")), false, fieldIds, values);
            PutValueToField("OE0630", "ORDERWUNIT", _sageViewWrapper.GetValue("IC0310", "WEIGHTUNIT"), false, fieldIds, values);
            // Weight is unit weight times the item's weight conversion times qty, e.g. UNITWGT
            // 2.5, WEIGHTCONV 1 and qty 4 give 10.
            PutValueToField("OE0630", "ORDERWGHT", (_sageViewWrapper.GetValue<decimal>("IC0310", "UNITWGT") * _sageViewWrapper.GetValue<decimal>("IC0310", "WEIGHTCONV")) * qty, false, fieldIds, values);

            // ORDERUNIT is read back after the put, so a caller-supplied unit takes precedence
            // over the looked-up one.
            string conversionUnit = _sageViewWrapper.GetValue("OE0630", "ORDERUNIT").ToString();

            decimal conversion = 0;

            // An empty unit skips the IC0750 lookup and uses a factor of 1, while a named unit
            // with no IC0750 row for the item throws.
            if (!string.IsNullOrEmpty(conversionUnit))
            {
                _sageViewWrapper.Put("IC0750", "ITEMNO", itemNo);
                _sageViewWrapper.Put("IC0750", "UNIT", conversionUnit);
                ExceptionExtensions.Check<AccpacInterfaceException>(_sageViewWrapper.Read("IC0750"), " Error calculating AccpacCalcCustPrice. Could not find Unit of Measure [{0}].", conversionUnit);

                // This factor multiplies each IC0290 cost below.
                conversion = _sageViewWrapper.GetValue<decimal>("IC0750", "CONVERSION");
            }
            else
                conversion = 1;

            // Get the cost
            if (_sageViewWrapper.GetValue<bool>("IC0310", "STOCKITEM"))
            {
                // For non-stock items no key is put and all costs are zero.
                _sageViewWrapper.Put("IC0290", "ITEMNO", itemNo);
                // The location is read from OE0630, so it is the customer's default unless the
                // caller overrode LOCATION.
                _sageViewWrapper.Put("IC0290", "LOCATION", _sageViewWrapper.GetValue("OE0630", "LOCATION"));
            }

            // either not a stock item, or no cost info
            if (!_sageViewWrapper.GetValue<bool>("IC0310", "STOCKITEM") || !_sageViewWrapper.Read("IC0290"))
            {
                PutValueToField("OE0630", "STDCOST", 0, false, fieldIds, values);
                PutValueToField("OE0630", "MOSTREC", 0, false, fieldIds, values);
                PutValueToField("OE0630", "ALTCOST1", 0, false, fieldIds, values);
                PutValueToField("OE0630", "ALTCOST2", 0, false, fieldIds, values);
                PutValueToField("OE0630", "AVGCOST", 0, false, fieldIds, values);
                PutValueToField("OE0630", "LASTCOST", 0, false, fieldIds, values);
            }
            else
            {
                // Costs are scaled by the unit conversion, e.g. a standard cost of 3 with a
                // conversion of 12 puts 36 into STDCOST.
                PutValueToField("OE0630", "STDCOST", _sageViewWrapper.GetValue<decimal>("IC0290", "STDCOST") * conversion, false, fieldIds, values);
                PutValueToField("OE0630", "MOSTREC", _sageViewWrapper.GetValue<decimal>("IC0290", "RECENTCOST") * conversion, false, fieldIds, values);
                PutValueToField("OE0630", "ALTCOST1", _sageViewWrapper.GetValue<decimal>("IC0290", "COST1") * conversion, false, fieldIds, values);
                PutValueToField("OE0630", "ALTCOST2", _sageViewWrapper.GetValue<decimal>("IC0290", "COST2") * conversion, false, fieldIds, values);
                PutValueToField("OE0630", "AVGCOST", _sageViewWrapper.GetValue<decimal>("IC0290", "AVGCOST") * conversion, false, fieldIds, values);
                PutValueToField("OE0630", "LASTCOST", _sageViewWrapper.GetValue<decimal>("IC0290", "LASTCOST") * conversion, false, fieldIds, values);
            }

            // tax
            PutValueToField("OE0630", "ITAXCLASS1", GetTaxCodeForItem(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "TAXAUTH1")), false, fieldIds, values);
            // Each item tax class is looked up against the authority now held in OE0630, so
            // TAXAUTH overrides carry through, and an empty authority gives class 0.
            PutValueToField("OE0630", "ITAXCLASS2", GetTaxCodeForItem(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "TAXAUTH2")), false, fieldIds, values);
            PutValueToField("OE0630", "ITAXCLASS3", GetTaxCodeForItem(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "TAXAUTH3")), false, fieldIds, values);
            PutValueToField("OE0630", "ITAXCLASS4", GetTaxCodeForItem(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "TAXAUTH4")), false, fieldIds, values);
            PutValueToField("OE0630", "ITAXCLASS5", GetTaxCodeForItem(itemNo, _sageViewWrapper.GetValue<string>("OE0630", "TAXAUTH5")), false, fieldIds, values);

            // Tax-included flags default to 0 unless the caller passes ITAXINCL values.
            PutValueToField("OE0630", "ITAXINCL1", 0, false, fieldIds, values);
            PutValueToField("OE0630", "ITAXINCL2", 0, false, fieldIds, values);
            PutValueToField("OE0630", "ITAXINCL3", 0, false, fieldIds, values);
            PutValueToField("OE0630", "ITAXINCL4", 0, false, fieldIds, values);
            PutValueToField("OE0630", "ITAXINCL5", 0, false, fieldIds, values);

            #endregion Initialise the order reqd for price calculation (OE0630).

            // Process
            _sageViewWrapper.Put("OE0630", "PROCESSCMD", 101);
            // Exceptions from the process step are swallowed, and the outcome is judged from the
            // view's last return code instead.
            try
            {
                _sageViewWrapper.SimpleOperation("OE0630", AccpacOperation.eProcess);
            }
            catch (Exception)
            {
                // Do nothing
            }

            // Any code other than 66 or 0 ends in the empty-array branch.
            int returnValue = _sageViewWrapper.GetLastReturnCode("OE0630");

            if (returnValue == 66) // 66 = no record
            {
                // With throwOnError true the condition is false and the check throws; otherwise
                // the method goes on to return defaults.
                ExceptionExtensions.Check<AccpacInterfaceException>(!throwOnError, "Error calculating AccpacCalcCustPrice. No pricelist record could be found for the customer/item [{0} / {1}].", customer, item);

                // With no return fields, the caller gets a single 0 in place of a price.
                if (returnFlds == null || returnFlds.Length == 0)
                    return new object[] { 0 };
                else
                {
                    object[] result = new object[returnFlds.Length];

                    // Requested fields are read from OE0630 as the unsuccessful process step left
                    // them.
                    for (int i = 0; i < returnFlds.Length; i++)
                        result[i] = _sageViewWrapper.GetValue("OE0630", returnFlds[i]);

                    return result;
                }
            }
            else if (returnValue == 0) // 0 = success
            {
                // Without return fields only CALCPRICE comes back, and
                // Functions.AccpacCalcCustPrice unwraps that one-element array into the bare
                // value.
                if (returnFlds == null || returnFlds.Length == 0)
                    return new object[] { _sageViewWrapper.GetValue("OE0630", "CALCPRICE") };
                else
                {
                    object[] result = new object[returnFlds.Length];

                    for (int i = 0; i < returnFlds.Length; i++)
                        result[i] = _sageViewWrapper.GetValue("OE0630", returnFlds[i]);

                    return result;
                }
            }
            else // unknown return code - do nothing.
                return new object[] { };
        }

        #region Local Methods.

        /// <summary>
        /// Writes one field. Unless forceValue is true, the first fieldIds entry equal to fieldId
        /// (an ordinal, case-sensitive match) supplies the value at the same index in values;
        /// otherwise defaultValue is written. E.g. fieldIds {"PRICELIST"} with values {"RETAIL"}
        /// replaces the customer's price list, while CUSTNO, ITEMNO and ORDERQTY are passed with
        /// forceValue true and ignore caller values.
        /// </summary>
        private void PutValueToField(string viewId, string fieldId, object defaultValue, bool forceValue, string[] fieldIds, object[] values)
        {
            // Becomes true once a caller value has been written.
            bool value = false;

            if (!forceValue && fieldIds != null)
            {
                for (int i = 0; i < fieldIds.Length; i++)
                {
                    if (fieldIds[i] == fieldId)
                    {
                        _sageViewWrapper.Put(viewId, fieldId, values[i]);
                        value = true;
                        // Stopping at the first match means a repeated field id later in the array
                        // is ignored.
                        break;
                    }
                }
            }

            if (!value) // field not in the passed in values  - or the value of the field does not matter.
                _sageViewWrapper.Put(viewId, fieldId, defaultValue);
        }

        // This returns the taxcode for an item based on the tax authority
        // Most of the time this does not matter as taxcode is the same
        // for every tax authority.
        private int GetTaxCodeForItem(string item, string taxAuthority)
        {
            // IC0330 is opened and closed on each call, so one price calculation does this five
            // times.
            try
            {
                // An empty item or authority returns 0 without a read, and the finally block still
                // runs.
                if (string.IsNullOrEmpty(item) || string.IsNullOrEmpty(taxAuthority))
                    return 0;

                _sageViewWrapper.OpenView("IC0330", "IC0330");

                // Set the Item key
                _sageViewWrapper.Put("IC0330", "ITEMNO", item);

                // Set the Tax Class
                _sageViewWrapper.Put("IC0330", "AUTHORITY", taxAuthority);

                // A missing item/authority row also gives 0.
                if (_sageViewWrapper.Read("IC0330"))
                    return _sageViewWrapper.GetValue<int>("IC0330", "SALESTAXCL");
                else
                    return 0;
            }
            finally
            {
                _sageViewWrapper.CloseView("IC0330");
            }
        }

        /// <summary>
        /// Returns the price list's default unit (DEFBUNIT) for this currency, item and price list,
        /// or the item's stocking unit when no IC0480 record exists.
        /// </summary>
        private string GetOrderUnitOfMeasure(string item, string currency, string pricelist)
        {
            try
            {
                // IC0480 is keyed by currency, item and price list, and all three are put before
                // the Read.
                _sageViewWrapper.Put("IC0480", "CURRENCY", currency);
                _sageViewWrapper.Put("IC0480", "ITEMNO", item);
                _sageViewWrapper.Put("IC0480", "PRICELIST", pricelist);

                if (_sageViewWrapper.Read("IC0480"))
                    return _sageViewWrapper.GetValue<string>("IC0480", "DEFBUNIT");

                // No price list record; fall back to the item's stocking unit.
                _sageViewWrapper.OpenView("IC0310", "IC0310_UOM_LOOKUP");
                // The fallback uses a second IC0310 instance under its own name, so the shared
                // IC0310 record keeps its position for the WEIGHTUNIT, UNITWGT and STOCKITEM reads
                // that follow in AccpacCalcCustPrice.
                _sageViewWrapper.Put("IC0310_UOM_LOOKUP", "ITEMNO", item);
                _sageViewWrapper.Read("IC0310_UOM_LOOKUP");
                return _sageViewWrapper.GetValue<string>("IC0310_UOM_LOOKUP", "STOCKUNIT");
            }
            finally
            {
                _sageViewWrapper.CloseView("IC0310_UOM_LOOKUP");
            }
        }

        #endregion Local Methods.

        #region IDisposable Members

        /// <summary>
        /// Closes the views opened by this class plus IC0330, and only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _sageViewWrapper.CloseView("AR0024");
                    _sageViewWrapper.CloseView("OE0630");
                    _sageViewWrapper.CloseView("IC0310");
                    _sageViewWrapper.CloseView("IC0330");
                    _sageViewWrapper.CloseView("IC0750");
                    _sageViewWrapper.CloseView("IC0290");

                    _sageViewWrapper.CloseView("IC0480");
                    _sageViewWrapper.CloseView("TX0003");
                }
            }

            // Set regardless of the disposing argument, so whichever call comes first decides
            // whether views are closed.
            disposed = true;
        }

        /// <summary>
        /// The class has no finalizer, so views are closed only through this call.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion IDisposable Members
    }
}
