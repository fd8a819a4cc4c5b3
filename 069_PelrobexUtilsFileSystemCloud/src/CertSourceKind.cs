/*
 * Names where a client certificate comes from: a PFX file, the Windows store, or an embedded PFX.
 */
namespace Pelrobex.Utils.FileSystem.Cloud;

public enum CertSourceKind
{
    PfxFile,
    WindowsStore,
    EmbeddedPfx
}
