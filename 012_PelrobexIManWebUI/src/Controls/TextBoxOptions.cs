/*
 * Adds a maximum length and an autocomplete flag to the shared control options.
 */
namespace Pelrobex.IManWebUI.Controls
{
    public class TextBoxOptions : ControlOptions
    {
        public int MaxLength { get; set; }

        public bool AutoComplete { get; set; }
    }
}
