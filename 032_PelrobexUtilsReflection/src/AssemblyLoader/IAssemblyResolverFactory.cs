namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    /// <summary>
    /// Gives out a resolver for collectible or non-collectible loading.
    /// </summary>
    public interface IAssemblyResolverFactory
    {
        IAssemblyResolver GetAssemblyResolver(bool isCollectible);
    }
}
