namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// Provides options to state the type of UI environment transform
    /// field descriptions where required.
    /// </summary>
    public enum eRuntimeFormat
    {
        /// <summary>
        /// Runtime format is a 'Form'.
        /// </summary>
        eFormFormat = 1,
        /// <summary>
        /// Runtime format is a table.
        /// </summary>
        eTableCellFormat = 2,
        /// <summary>
        /// Runtime format is a jQGrid.
        /// </summary>
        eJQGridFormat = 3
    }
}
