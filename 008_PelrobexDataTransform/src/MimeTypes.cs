namespace Pelrobex.Utils.Net
{
    /// <summary>
    /// MIME types by file name; hands the lookup on to MimeKit's table (application/octet-stream when the
    /// extension is unknown).
    /// </summary>
    public static class MimeTypes
    {
        public static string GetMimeType(string fileName)
        {
            return MimeKit.MimeTypes.GetMimeType(fileName);
        }
    }
}
