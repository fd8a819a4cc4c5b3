/*
 * Adds a typed read to Transaction: the field value is turned into a string and converted to T by
 * Converter.ConvertTo, so a null field value throws before conversion.
 */
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.InteropThunk
{
    public static class TransactionThunkerExtensions
    {
        public static T GetFieldValues<T>(this Transaction transaction, string fieldName)
        {
            return Converter.ConvertTo<T>(transaction.GetFieldValues(ref fieldName).ToString());
        }
    }
}
