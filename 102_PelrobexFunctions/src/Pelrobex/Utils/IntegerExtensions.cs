namespace Pelrobex.Utils
{
    /// <summary>
    /// English ordinals for messages that name a position, such as the tier a tiered lookup failed on.
    /// </summary>
    internal static class IntegerExtensions
    {
        /// <summary>
        /// 1 gives "1st", 2 "2nd", 3 "3rd", 11 to 13 "11th" to "13th", 22 "22nd".
        /// </summary>
        public static string Ordinal(this int number)
        {
            int lastTwo = number % 100;
            if (lastTwo >= 11 && lastTwo <= 13)
                return number + "th";

            switch (number % 10)
            {
                case 1: return number + "st";
                case 2: return number + "nd";
                case 3: return number + "rd";
                default: return number + "th";
            }
        }
    }
}
