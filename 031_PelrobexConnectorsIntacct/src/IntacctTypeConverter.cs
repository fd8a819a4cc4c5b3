/*
 * Parses a value's string form as a DateTime using the current culture, rethrowing any failure,
 * including a null value, as an IntacctException.
 */
using System;

namespace Pelrobex.Connectors.Intacct
{
    public class IntacctTypeConverter
    {
        public static DateTime ParseDate(object value)
        {
            try
            {
                return DateTime.Parse(value.ToString());
            }
            catch (Exception ex)
            {
                throw new IntacctException(string.Format(IntacctRsrc.DATE_CONVERSION_EXCEPTION, Environment.NewLine, ex.Message));
            }
        }
    }
}
