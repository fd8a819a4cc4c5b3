/*
 * Kinds of setup entity, from file systems and mail servers to connectors.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;

public enum SetupEntity
{
    FileSystem,
    Ftp,
    Smtp,
    Pop,
    HttpListenerEndpoint,
    WebserviceBehaviour,
    EmailGroup,
    DatabaseConnection,
    SystemConnector
}
