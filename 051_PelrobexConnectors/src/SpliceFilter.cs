/*
 * Describes one filter as a view id, a field id, an option and a case flag; Clone copies these
 * four values into a new, separate instance.
 */
using System;

namespace Pelrobex.Connectors
{
    public class SpliceFilter : ICloneable
    {
        public string ViewId { get; set; }

        public string FieldId { get; set; }

        public string Option { get; set; }

        public bool IgnoreCase { get; set; }

        public object Clone()
        {
            return new SpliceFilter
            {
                ViewId = ViewId,
                FieldId = FieldId,
                Option = Option,
                IgnoreCase = IgnoreCase
            };
        }
    }
}
