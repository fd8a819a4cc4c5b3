/*
 * Holds one checkbox change: its transform hash, the item's value and text, and its new checked
 * state.
 */
namespace Pelrobex.IManWebUI
{
    public class CheckedChangedItem
    {
        public string TransformHash { get; set; }
        public string Value { get; set; }
        public string Text { get; set; }
        public bool Checked { get; set; }
    }
}
