/*
 * Contract for reading and writing a value on a target object.
 */
namespace Pelrobex.Utils.Reflection
{
    public interface IMemberAccessor
    {
        object Get(object target);

        void Set(object target, object value);
    }
}
