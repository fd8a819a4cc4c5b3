namespace Autofac.Integration.Web
{
    /// <summary>
    /// Provides application and per-request lifetime scopes.
    /// </summary>
    public interface IContainerProvider
    {
        /// <summary>
        /// Ends the current request's lifetime scope.
        /// </summary>
        void EndRequestLifetime();

        /// <summary>
        /// Application-wide container, alive longer than any single request.
        /// </summary>
        IContainer ApplicationContainer { get; }

        /// <summary>
        /// Scope for the current request only; it ends with EndRequestLifetime.
        /// </summary>
        ILifetimeScope RequestLifetime { get; }
    }

    /// <summary>
    /// Gives access to the container provider.
    /// </summary>
    public interface IContainerProviderAccessor
    {
        IContainerProvider ContainerProvider { get; }
    }
}
