/*
 * Converts a System.Drawing bitmap to PNG bytes for connector icons, going through BMP as an
 * intermediate so that SkiaSharp can decode it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Pelrobex.Connectors.Runtime;
using SkiaSharp;


namespace Pelrobex.InternalServices.MetaData;

/// <summary>
/// Encodes bitmaps to PNG via SkiaSharp.
/// </summary>
public class SkiaSharpConnectorBitmapEncoder : IConnectorBitmapEncoder
{
    public byte[] Encode(Bitmap bitmap)
    {
        using var stream = new MemoryStream();
        // BMP is written and the stream rewound to position 0 so that FromEncodedData reads from
        // the start. A null decode is turned into an exception.
        bitmap.Save(stream, ImageFormat.Bmp);
        stream.Position = 0;
        using SKImage image = SKImage.FromEncodedData(stream)
                              ?? throw new InvalidOperationException("SkiaSharp could not decode the bitmap stream.");
        using SKData data = image.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }
}
