namespace Pelrobex.Utils.FileSystem.Aws;

/// <summary>
/// Where the IAM Roles Anywhere client certificate is loaded from.
/// </summary>
public enum CertSourceKind
{
    PfxFile,
    WindowsStore,
    EmbeddedPfx
}
