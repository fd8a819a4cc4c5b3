/*
 * Marks whether a chat message came from the user or the assistant.
 */
namespace Pelrobex.IManWebUI.Blazor.Model;

public enum ChatAuthorRole
{
    User,
    Assistant
}
