/*
 * Plain data holder of four strings for a fixed merge-field entry: inserted text, shown text, type
 * and group id.
 */
namespace Pelrobex.IManWebUI.Blazor.Components
{
    public class MergeFieldStaticItem
    {
        public string InsertText { get; set; }
        public string DisplayText { get; set; }
        public string DataType { get; set; }
        public string GroupId { get; set; }
    }
}
