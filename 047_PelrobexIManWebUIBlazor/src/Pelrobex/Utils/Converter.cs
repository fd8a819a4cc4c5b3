using System;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils
{
    // used as a generic string conversion for values, for serializing data to the data base
    // you may need to manually convert certain values that you want to store into appropriate field values and not rely on the conversion below
    // for example, an ENUM value can be stored as a string, it would be better to convert it into an appropriate integer type and store it
    // its defined number value
    public static class Converter
    {
        // ISO Date time format with fraction (used by default by Newtonsoft JSON serialzier)
        private const string ISO_DATE_TIME_REGEX = @"^(?:[1-9]\d{3}-(?:(?:0[1-9]|1[0-2])-(?:0[1-9]|1\d|2[0-8])|(?:0[13-9]|1[0-2])-(?:29|30)|(?:0[13578]|1[02])-31)|(?:[1-9]\d(?:0[48]|[2468][048]|[13579][26])|(?:[2468][048]|[13579][26])00)-02-29)(T|\s)(?:[01]\d|2[0-3]):[0-5]\d:[0-5]\d(.[0-9]+)?(?:Z|[+-][01]\d:[0-5]\d)$";


        private static DateTime _baseVBDate;
        private static Regex _isoDateTime;
        /// <summary>
        /// DBNull and null both yield defaultValue; any other value goes through
        /// Convert.ChangeType.
        /// </summary>
        public static T ConvertNullDBNull<T>(object value, T defaultValue)
        {
            if (value == System.DBNull.Value || value == null)
            {
                return defaultValue;
            }

            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        public static T ConvertTo<T>(string value)
        {

            Type oType = typeof(T);


            // Enum text must be a defined name in exact case, or an integer that is a defined
            // member; "7" throws unless 7 is one.
            if (oType.IsEnum)
            {
                int iValue = 0;
                if (System.Enum.IsDefined(typeof(T), value) || (int.TryParse(value, out iValue) && System.Enum.IsDefined(typeof(T), iValue)))
                {
                    return (T)System.Enum.Parse(oType, value, true);
                }
                throw new System.InvalidCastException();

            }
            else if (oType == typeof(bool))
            {
                // Integer text is true when non-zero, e.g. "2" gives true and "0" false; other
                // text falls through to bool.Parse.
                if (int.TryParse(value, out int numVal))
                {
                    return (T)(object)(numVal != 0);
                }

            }
            try
            {
                // Calls T's public static Parse(string) by reflection; if T has none or parsing
                // throws, the failure is swallowed and ChangeType is tried.
                return (T)oType.GetMethod("Parse",[typeof(string)]).Invoke(null, [value]);
            }
            catch (Exception ex)
            { }
            return (T)System.Convert.ChangeType(value, oType);

        }
        public static T ConvertTo<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            Type oType = typeof(T);

            // Unlike the string overload, an undefined enum value does not throw here but falls
            // through to the paths below.
            if (oType.IsEnum)
            {
                string sValue = value.ToString();
                int iValue = 0;
                if (System.Enum.IsDefined(typeof(T), sValue) || (int.TryParse(sValue, out iValue) && System.Enum.IsDefined(typeof(T), iValue)))
                {
                    return (T)System.Enum.Parse(oType, sValue, true);
                }
            }
            else if (oType == typeof(bool) && int.TryParse(value.ToString(), out int numVal))
            {
                return (T)(object)(numVal != 0);
            }
            try
            {
                // A non-string value makes Invoke throw, which is swallowed, so only ChangeType
                // applies to it.
                return (T)oType.GetMethod("Parse", [typeof(string)]).Invoke(null, [value]);
            }
            catch (Exception ex) { }
            return (T)System.Convert.ChangeType(value, oType);

        }
    }
}
