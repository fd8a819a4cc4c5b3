/*
 * Holds a merge field's name and data type as plain strings.
 */
namespace Pelrobex.IManWebUI.Blazor.Components
{
    public class MergeField
    {
        public string Name { get; set; }
        public string DataType { get; set; }
    }
}
