/*
 * Contract for encoding a Bitmap as a byte array.
 */
using System.Drawing;

namespace Pelrobex.Connectors.Runtime
{
  public interface IConnectorBitmapEncoder
  {
    byte[] Encode(Bitmap bitmap);
  }
}
