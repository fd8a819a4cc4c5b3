/*
 * COM dual interface for a transform id and three settable integer options; no range is checked on
 * the integers here.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("12E3E9A7-6367-414B-A524-64F11152D116")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropertyBag
    {
        string TransformId { get; set; }

        int ImportType { get; set; }

        int UpdateOperation { get; set; }

        int ErrorAction { get; set; }
    }
}
