using System.Collections.Generic;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class GroupUIControlOption : ControlOptions
    {
        /// <summary>
        /// One entry per offered rule, so client script can show rule attributes without a round
        /// trip.
        /// </summary>
        public GroupAttributeValues[] GroupAttributes { get; set; }
        /// <summary>
        /// Set only on the form path, not for grid rendering.
        /// </summary>
        public string DateTimeStamp { get; set; }
    }

    /// <summary>
    /// Class to hold all of the attribute values for a user group
    /// </summary>
    public class GroupAttributeValues
    {
        public string GroupId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Attribute name to value, taken from the rule's attribute collection.
        /// </summary>
        public IDictionary<string, object> Values { get; set; }
    }
}
