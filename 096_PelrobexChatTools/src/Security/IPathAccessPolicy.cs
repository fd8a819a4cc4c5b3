namespace Pelrobex.Chat.Tools.Security
{
    /// <summary>
    /// Decides whether a filesystem path is reachable under the
    /// allowed roots.
    /// </summary>
    public interface IPathAccessPolicy
    {
        /// <summary>
        /// Returns the validated path if access is permitted.
        /// </summary>
        string Validate(string path);
    }
}
