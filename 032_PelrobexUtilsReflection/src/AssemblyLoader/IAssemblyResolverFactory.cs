namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    /// <summary>
    /// Gives out a resolver for collectible or non-collectible loading.
    /// </summary>
    public interface IAssemblyResolverFactory
    {
        IAssemblyResolver GetAssemblyResolver(bool isCollectible);

        /// <summary>
        /// Drops the resolvers that can be renewed, so the next load picks up fresh connector files.
        /// </summary>
        void Recycle();
    }
}
