/*
 * Distinguishes SSH-based servers from plain FTP servers.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public enum FTPServerType
{
    SSH,
    FTP
}
