using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Utils
{
    public static class Converter
    {
        // basic ISO/RFC3339 expression as specified by the SQL Web Data Connector protocol
        private const string ISO_DATE_TIME_REGEX = @"^(?:[1-9]\d{3}-(?:(?:0[1-9]|1[0-2])-(?:0[1-9]|1\d|2[0-8])|(?:0[13-9]|1[0-2])-(?:29|30)|(?:0[13578]|1[02])-31)|(?:[1-9]\d(?:0[48]|[2468][048]|[13579][26])|(?:[2468][048]|[13579][26])00)-02-29)(T|\s)(?:[01]\d|2[0-3]):[0-5]\d:[0-5]\d(.[0-9]+)?(?:Z|[+-][01]\d:[0-5]\d)$";

        /// <summary>
        /// OLE Automation date epoch: 1.5 becomes 1899-12-31 12:00.
        /// </summary>
        private static DateTime _baseVBDate = new DateTime(1899, 12, 30);
        
        /// <summary>
        /// Shared by both ConvertTo overloads and keyed by destination type; filled on first use
        /// per type.
        /// </summary>
        public static Dictionary<Type, MethodInfo> _parseMethods = new Dictionary<Type, MethodInfo>();

        /// <summary>
        /// Accepts date, then 'T' or whitespace, then time, an optional fraction and Z or an
        /// offset; days are checked per month, including Feb 29 in leap years only.
        /// </summary>
        private static Regex _isoDateTime = new Regex(ISO_DATE_TIME_REGEX, RegexOptions.Compiled);

        public static T ConvertNullDBNull<T>(object value, T defaultValue)
        {
            if (value == DBNull.Value || value == null)
                return defaultValue;

            return (T)Convert.ChangeType(value, typeof(T));
        }

        public static string DateToSQLFormat(string date)
        {
            // be a bit lenient in what we accept
            // could be an ISO date already (WDC 2.0 protocol specifies that we'd be given 1 hour previous dates in this format)
            // could be a 'VB OLE' style date (where days 1-today are whole dates, everything before that is a fraction
            // could be a 'normal' system date (which .Net may have an opinion on, but hopefully not!)
            if (_isoDateTime.IsMatch(date))
                return date;

            DateTime full = DateTime.MinValue;
            double olefull = 0;

            // Numeric text is read as an OLE date, so "0.25" returns "1899-12-30 06:00:00".
            if (Double.TryParse(date, out olefull))
            {
                // fraction of a day, no actual date
                full = Converter._baseVBDate.AddDays(olefull);
            }
            else
            {
                // None of the microorms are going to parse a time on its own
                DateTime justTime = DateTime.MinValue;
                // Prefixing a date lets a bare time parse; only the time is returned, so "14:05"
                // gives "14:05:00".
                if (DateTime.TryParse("01/01/0001 " + date, out justTime))
                    return new DateTime(justTime.Ticks).ToString("HH:mm:ss");

                if (!DateTime.TryParse(date, out full))
                    throw new FormatException(string.Format(UtilsRsrc.CONVERTER_DATE_TO_SQL_INVALID_FORMAT, date));
            }

            // A value at exactly midnight is returned as date only.
            if (full.TimeOfDay != TimeSpan.Zero)
                return full.ToString("yyyy-MM-dd HH:mm:ss");
            else
                return full.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Enum names must match case exactly to pass IsDefined; numeric text must be a defined
        /// value.
        /// </summary>
        public static T ConvertTo<T>(string value)
        {
            Type dest = typeof(T);
            if (dest.IsEnum)
            {
                int selectedVal = 0;
                if (!Enum.IsDefined(typeof(T), value) && !(int.TryParse(value, out selectedVal) && Enum.IsDefined(typeof(T), selectedVal)))
                    throw new InvalidCastException();
                return (T)Enum.Parse(dest, value, true);
            }

            // bool would have been treated as a string above but there could be multiple representations in the source data
            if (dest == typeof(bool))
            {
                int intVal = 0;
                if (int.TryParse(value, out intVal))
                    return (T)(object)(intVal != 0 ? true : false);
            }

            try
            {
                // there will almost certainly be a lot of calls to convert data of this type
                // cache the method when we figure out what it is to avoid checking it every call
                MethodInfo method;

                // Invoke wraps parse errors in TargetInvocationException, which is swallowed
                // below, so the exception callers see comes from ChangeType.
                if (_parseMethods.TryGetValue(dest, out method))
                        return (T)method.Invoke(null, new object[] { value });
                                
                method = dest.GetMethod("Parse", new[] { (typeof(string)) });
                if (method != null)
                {
                    _parseMethods.Add(dest, method);

                    return (T)method.Invoke(null, new object[] { value });
                }
            }
            catch (Exception) {}

            return (T)Convert.ChangeType(value, dest);
        }

        /// <summary>
        /// A null value returns default(T), e.g. 0 for long.
        /// </summary>
        public static T ConvertTo<T>(this object value)
        {
            if (value == null)
                return default(T);

            Type dest = typeof(T);
            if (dest.IsEnum)
            {
                string stringValue = value.ToString();
                int selectedVal = 0;
                if (!Enum.IsDefined(typeof(T), stringValue) && !(int.TryParse(stringValue, out selectedVal) && Enum.IsDefined(typeof(T), selectedVal)))
                    throw new InvalidCastException(string.Format(UtilsRsrc.CONVERTER_CANNOT_CONVERT_ENUM, value, dest.Name));

                return (T)Enum.Parse(dest, stringValue, true);
            }

            // there could be multiple representations of bool in the source data
            if (dest == typeof(bool))
            {
                int intVal = 0;
                if (int.TryParse(value.ToString(), out intVal))
                    return (T)(object)(intVal != 0 ? true : false);
            }

            try
            {
                // there will almost certainly be a lot of calls to convert data of this type
                // cache the method when we figure out what it is to avoid checking it every call
                MethodInfo method;
                
                // value is passed as object; a non-string makes Invoke throw, so ChangeType
                // handles it.
                if (_parseMethods.TryGetValue(dest, out method))
                    return (T)method.Invoke(null, new object[] { value });
                        
                method = dest.GetMethod("Parse", new[] { (typeof(string)) });
                if (method != null)
                {
                    _parseMethods.Add(dest, method);

                    return (T)method.Invoke(null, new object[] { value });
                }
            }
            catch (Exception) {}

            return (T)Convert.ChangeType(value, dest);
        }

        /// <summary>
        /// Only FormatException becomes UtilException; unlisted field types throw
        /// ArgumentException.
        /// </summary>
        public static object ConvertFrom(IntManFieldTypeEnum fieldType, object value)
        {
            try
            {
                switch (fieldType)
                {
                    case IntManFieldTypeEnum.eBoolean:
                        return Converter.ConvertTo<bool>(value);

                    case IntManFieldTypeEnum.eDate:
                        return Converter.ConvertTo<DateTime>(value);

                    case IntManFieldTypeEnum.eDecimal:
                        return Converter.ConvertTo<decimal>(value);

                    case IntManFieldTypeEnum.eLongInt:
                        return Converter.ConvertTo<long>(value);

                    case IntManFieldTypeEnum.eString:
                        return Converter.ConvertTo<string>(value);

                    default:
                        throw new ArgumentException(UtilsRsrc.CONVERTER_CANNOT_CONVERT_BINARY);
                }
            }
            catch (FormatException)
            {
                throw new UtilException(String.Format(UtilsRsrc.ERROR_FIELD_CONVERSION, value, fieldType));
            }
        }
    }
}
