namespace Autofac.Integration.Web.Forms
{
    /// <summary>
    /// Injects dependencies into a target object.
    /// </summary>
    public interface IInjectionBehavior
    {
        /// <summary>
        /// Dependencies are resolved from the given context and set on the target object.
        /// </summary>
        void InjectDependencies(IComponentContext context, object target);
    }
}
