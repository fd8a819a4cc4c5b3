using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// Client options for one counter field, serialized to JSON for the init array.
    /// </summary>
    public class CounterUIControlOption : ControlOptions
    {
        /// <summary>
        /// Property that specifies the counter Id, which is used to
        /// retrieve the next available counter value.
        /// </summary>
        public string CounterId { get; set; }

        /// <summary>
        /// Property that specifies the length of the counter with zero
        /// padding.
        /// </summary>
        public int FieldLength { get; set; }
    }
}
