/*
 * Plain settable holder for a transform id and three integer options, exposed to COM through
 * IPropertyBag with no validation or defaults beyond the type defaults.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("9C7DB697-7218-46F2-86BB-295A4883073A")]
    [ProgId("PelrobexData.PropertyBag")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PropertyBag : IPropertyBag
    {
        public string TransformId { get; set; }

        public int ImportType { get; set; }

        public int UpdateOperation { get; set; }

        public int ErrorAction { get; set; }
    }
}
