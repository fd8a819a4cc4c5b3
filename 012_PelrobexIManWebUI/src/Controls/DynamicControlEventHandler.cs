using System;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Delegate definition for dynamic control event handlers.
    /// </summary>
    [Serializable]
    public delegate void DynamicControlEventHandler(object sender, DynamicControlEventArgs e);
}
