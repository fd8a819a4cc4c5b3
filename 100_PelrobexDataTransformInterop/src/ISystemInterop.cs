/*
 * COM dual interface holding a system id, user name, password, company id and trace flag as
 * settable values, with no checks on them.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("9CD7A4E3-AFAB-49BE-B25E-C01D052DA31F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISystemInterop
    {
        string SystemId { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        string CompanyId { get; set; }

        bool Trace { get; set; }
    }
}
