using System.Collections.Generic;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor
{
    /// <summary>
    /// Names shared by the editors and setup forms: the path attributes of a reader field (the XML names of
    /// GlobalResources XML_ATTR_XML_READ_XPATH / XML_ATTR_XML_READ_ISRELATIVE) and the header names whose
    /// values are masked.
    /// </summary>
    public static class Constants
    {
        public const string AttributeXPath = "xpath";

        public const string AttributeIsRelative = "isrelative";

        /// <summary>Header and body entries of these names hold credential material and are masked.</summary>
        public const string DefaultSecret = "secret";

        public const string DefaultPassword = "password";

        public static class GridConstants
        {
            public static class ToolbarItemGridConstants
            {
                /// <summary>The system connector grid: the edit commands, a cache refresh and the load log.</summary>
                public static List<object> SystemConnectorsToolbarItems => new()
                {
                    "Add",
                    "Edit",
                    "Delete",
                    new ItemModel { Id = "RefreshConnectors", Text = "Refresh connectors", TooltipText = "Reload the connector list" },
                    new ItemModel { Id = "LoadLog", Text = "Load log", TooltipText = "Show the connector load log" }
                };
            }
        }
    }
}
