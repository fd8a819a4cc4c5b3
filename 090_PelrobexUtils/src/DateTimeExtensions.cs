using Pelrobex.Utils;
namespace Pelrobex.Utils
{
    using System;

    /// <summary>
    /// Simple set of extensions for types to make programming tasks a little easier
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Both ends of the range are inclusive.
        /// </summary>
        public static bool IsInRange(this DateTime dateToCheck, DateTime startDate, DateTime endDate)
        {
            return dateToCheck >= startDate && dateToCheck <= endDate;
        }
    }
}
