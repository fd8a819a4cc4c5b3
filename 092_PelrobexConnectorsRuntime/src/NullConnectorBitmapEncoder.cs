/*
 * Bitmap encoder that ignores its input and returns null for every bitmap, so callers receive no
 * encoded bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Pelrobex.Connectors.Runtime
{
    public class NullConnectorBitmapEncoder : IConnectorBitmapEncoder
    {
        public byte[] Encode(Bitmap bitmap)
        {
            return null;
        }
    }
}
