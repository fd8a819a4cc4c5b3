/*
 * Plain holder for system and login settings plus a trace flag, exposed to COM through
 * ISystemInterop; values are stored as given with no checks.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("0E9D34FC-4EBD-4F8C-82C5-8DE27C285744")]
    [ProgId("PelrobexData.SystemInterop")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SystemInterop : ISystemInterop
    {
        public string SystemId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string CompanyId { get; set; }

        public bool Trace { get; set; }
    }
}
