using System;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Delegate raised when an IOController definition changes.
    /// </summary>
    public delegate void ControllerChange(object sender, EventArgs e);
}
