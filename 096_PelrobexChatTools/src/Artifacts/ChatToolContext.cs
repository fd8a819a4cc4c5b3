/*
 * Bundles the services one tool call uses and fills a default for each one left null. The default
 * store and inspector are built over the same file system, a missing path policy becomes DenyAll,
 * and the conversation context may stay null, which makes ConversationId null.
 */
using Pelrobex.Chat.Tools.Security;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// The per-call services a tool gets - filesystem, artifact store, inspector, and (for backend-proxying
/// tools) the conversation context for tenant scoping.
/// </summary>
public class ChatToolContext
{
    public ChatToolContext(
        IChatArtifactStore artifactStore = null,
        IArtifactInspector inspector = null,
        IConversationContext conversationContext = null,
        IPathAccessPolicy pathPolicy = null,
        IFileSystem fileSystem = null)
    {
        // Assigned first because the default store and inspector below are built over this
        // property.
        FileSystem = fileSystem ?? new FileSystem();
        ArtifactStore = artifactStore ?? new ChatArtifactStore(FileSystem);
        Inspector = inspector ?? new InProcessArtifactInspector(ArtifactStore, FileSystem);
        ConversationContext = conversationContext;
        PathPolicy = pathPolicy ?? PathAccessPolicy.DenyAll;
    }

    public IFileSystem FileSystem { get; }
    public IChatArtifactStore ArtifactStore { get; }
    public IArtifactInspector Inspector { get; }
    public IConversationContext ConversationContext { get; }
    public IPathAccessPolicy PathPolicy { get; }

    public string ConversationId => ConversationContext?.ConversationId;
}
