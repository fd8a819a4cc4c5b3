namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// Writes and resolves the tools' persisted intermediate outputs, scoped to the conversation that produced
/// them. A tool writes one here by name and hands the handle back, so the payload never rides through the
/// conversation.
/// </summary>
public interface IChatArtifactStore
{
    /// <summary>
    /// Returns the handle the file was stored under, which may differ from the name passed.
    /// </summary>
    string Write(string conversationId, string name, string content);

    /// <summary>
    /// Returns the full path of an existing file in the conversation's folder, or throws for a bad,
    /// escaping or missing handle.
    /// </summary>
    string ResolveForRead(string conversationId, string handle);
}
