/*
 * Reads and writes one member on a target object passed in.
 */
namespace Pelrobex.Utils.Reflection
{
    public interface IMemberAccessor
    {
        object Get(object target);
        void Set(object target, object value);
    }


}
