namespace Pelrobex.Utils
{
    /// <summary>
    /// Handles the read, write and flush events an EventableMemoryStream raises.
    /// </summary>
    public delegate void EventableStreamEventHandler(object sender, EventableMemoryStreamEventArgs e);
}
