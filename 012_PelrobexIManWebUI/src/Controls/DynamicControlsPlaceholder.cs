using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Missing control (the setup page and the IO controller coordinator hold their loaded control in it): a placeholder
    /// that recreates the controls added to it on postback, user controls from their virtual path and other controls
    /// from their type, with their ids, and raises ControlRestored for each.
    /// </summary>
    public class DynamicControlsPlaceholder : PlaceHolder
    {
        public event DynamicControlEventHandler ControlRestored;

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            foreach (Triplet child in (Triplet[])state[1])
            {
                string path = (string)child.First;
                Control control = path != null
                    ? Page.LoadControl(path)
                    : (Control)Activator.CreateInstance(Type.GetType((string)child.Second, true));
                control.ID = (string)child.Third;
                Controls.Add(control);
                ControlRestored?.Invoke(this, new DynamicControlEventArgs(control));
            }
        }

        protected override object SaveViewState()
        {
            List<Triplet> children = new List<Triplet>();
            foreach (Control control in Controls)
            {
                UserControl userControl = control as UserControl;
                children.Add(new Triplet(userControl?.AppRelativeVirtualPath, control.GetType().AssemblyQualifiedName, control.ID));
            }
            return new object[] { base.SaveViewState(), children.ToArray() };
        }
    }
}
