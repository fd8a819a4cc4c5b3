namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// The conversation the current tool call belongs to.
/// </summary>
public interface IConversationContext
{
    /// <summary>
    /// May be null or blank; the store then uses its shared folder.
    /// </summary>
    string ConversationId { get; }
}
