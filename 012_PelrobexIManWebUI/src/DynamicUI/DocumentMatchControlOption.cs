/*
 * Settings holder that extends ControlOptions with options for a document-match control. It has no
 * behaviour of its own, only auto-properties.
 */
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class DocumentMatchControlOption : ControlOptions
    {
        public string HiddenValueControl { get; set; }
        public int InstanceId { get; set; }
        public bool AllowNoMatch { get; set; }
        public string FilterField { get; set; }
        public string TextField { get; set; }
        public string DataField { get; set; }
    }
}
