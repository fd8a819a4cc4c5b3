namespace Pelrobex.Chat.Tools.Security
{
    /// <summary>
    /// Supplies the list of path roots the chat agent is allowed to read
    /// from and write to.
    /// </summary>
    public interface IAllowedRootsProvider
    {
        /// <summary>
        /// The shape of each root string is not fixed by this contract; it only returns the list of
        /// permitted roots.
        /// </summary>
        IReadOnlyList<string> GetAllowedRoots();
    }
}
