/*
 * Holds tab and control enable flags, which RedirectWriter serializes to JSON for the client
 * layout script.
 */
using System.Collections.Generic;

namespace Pelrobex.IManWebUI
{
    public class TransformLayoutModel
    {
        public bool[] TabsEnabled { get; set; }
        public List<CtlEnable> Controls { get; set; }
    }

    public class CtlEnable
    {
        public string Id { get; set; }
        public bool Enabled { get; set; }
    }
}
