/*
 * One named string value with a default and a flag marking it sensitive; the class holds data
 * only.
 */
namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class ExpandoStringParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public bool IsSensitive { get; set; }
    }
}
