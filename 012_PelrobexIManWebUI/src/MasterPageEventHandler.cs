namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Delegate definition for MasterPage event handlers.
    /// </summary>
    public delegate void MasterPageEventHandler(object sender, MasterPageEventArgs e);
}
