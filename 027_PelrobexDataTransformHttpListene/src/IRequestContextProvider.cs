/*
 * Abstracts obtaining a typed RequestContext through one parameterless method.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public interface IRequestContextProvider<T>
    {
        RequestContext<T> GetContext();
    }
}
