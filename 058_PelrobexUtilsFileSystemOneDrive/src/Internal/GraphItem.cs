/*
 * Holds one drive item's identity, name, byte size, folder flag and optional last-modified and
 * created timestamps.
 */
using System;

namespace Pelrobex.Utils.FileSystem.OneDrive.Internal
{
    internal sealed class GraphItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public bool IsFolder { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        public DateTimeOffset? Created { get; set; }
    }
}
