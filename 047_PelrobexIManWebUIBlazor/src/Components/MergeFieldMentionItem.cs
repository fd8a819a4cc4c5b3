/*
 * Plain data holder of five strings for one merge-field suggestion: record, field name, type,
 * inserted text and shown text.
 */
namespace Pelrobex.IManWebUI.Blazor.Components
{
    public class MergeFieldMentionItem
    {
        public string RecordId { get; set; }
        public string FieldName { get; set; }
        public string DataType { get; set; }
        public string InsertText { get; set; }
        public string DisplayText { get; set; }
    }
}
