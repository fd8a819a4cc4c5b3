/*
 * Holds the filter comparer names and the client script and resource name fragments for the filter
 * box, and maps a comparer name to its short operator symbol.
 */
using System;


namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class FilterBoxConstants
    {
        /// <summary>
        /// Comparer names in a fixed order; every name except NoFilter has its own case in
        /// GetRepString.
        /// </summary>
        internal static string[] ComparerList = new string[] { "NoFilter", "Equals", "NotEquals", "LessThan", "LessThanOrEqualTo", "GreaterThan", "GreaterThanOrEqualTo", "Like", "Match" };
        
        internal const string ClientItemOnSelect = "window.sfEGridfilterTextCellFnCall(this)";
        internal const string FilterImage = "filter.png";
        internal const string DateTimeImage = "calendar.png";
        internal const string ScriptsName = "Syncfusion.Web.UI.WebControls.Grid.ClientScripts.";

        /// <summary>
        /// Each resource prefix ends with a dot, so appending a file name gives a dotted name; for
        /// example, ScriptResourceLocation plus FilterBoxScript ends in
        /// Resources.Scripts.FilterBoxScript.js.
        /// </summary>
        internal const string CSSResourceLocation = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.CSS.";
        internal const string ImagesResourceLocation = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Images.";
        internal const string ScriptResourceLocation = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts.";
        internal const string FilterBoxScript = "FilterBoxScript.js";
        #region GetRepString

        /// <summary>
        /// Gets the rep string.
        /// </summary>
        /// <param name="filterType">Type of the filter.</param>
        internal static String GetRepString(String filterType)
        {
            // Matching is exact and case-sensitive. LessThanOrEqualTo gives <=, and Like gives *.
            // Lowercase lessthanorequalto, NoFilter, Match, null and any unknown name all give an
            // empty string.
            switch (filterType)
            {
                case "Equals":
                    return "=";
                case "NotEquals":
                    return "!=";
                case "LessThan":
                    return "<";
                case "LessThanOrEqualTo":
                    return "<=";
                case "GreaterThan":
                    return ">";
                case "GreaterThanOrEqualTo":
                    return ">=";
                case "Like":
                    return "*";
                case "Match":
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }        

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterBoxConstants"/> class.
        /// </summary>
        public FilterBoxConstants() { }
    }

}
