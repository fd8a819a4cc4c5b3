namespace Pelrobex.Chat.Tools.Security;

/// <summary>
/// Supplies the directories IMan may read or write within - allow-list.
/// </summary>
public interface IAllowedRootsProvider
{
    /// <summary>Gets the permitted root directories.</summary>
    IReadOnlyList<string> GetAllowedRoots();
}

/// <summary>Decides whether a client path is permitted.</summary>
public interface IPathAccessPolicy
{
    /// <summary>Validates a client path.</summary>
    /// <param name="path">The path to validate.</param>
    /// <returns>Null when the path is permitted; otherwise a reason for the tool to report.</returns>
    string? Validate(string path);
}
