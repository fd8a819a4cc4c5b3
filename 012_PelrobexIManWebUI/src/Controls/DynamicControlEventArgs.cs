/*
 * Event data carrying one control, set at construction and exposed read-only through
 * DynamicControl.
 */
using System;
using System.Web.UI;

namespace Pelrobex.IManWebUI.Controls
{
    public class DynamicControlEventArgs : EventArgs
    {
        private readonly Control _dynamicControl;

        public DynamicControlEventArgs(Control dynamicControl)
        {
            _dynamicControl = dynamicControl;
        }

        public Control DynamicControl => _dynamicControl;
    }
}
