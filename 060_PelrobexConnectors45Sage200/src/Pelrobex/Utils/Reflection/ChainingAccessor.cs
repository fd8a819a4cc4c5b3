/*
 * Reads or writes a nested member in two steps. The chain accessor gets an intermediate object
 * from the target. The impl accessor then gets or sets its member on that intermediate.
 */
namespace Pelrobex.Utils.Reflection
{
    public sealed class ChainingAccessor : IMemberAccessor
    {
        private readonly IMemberAccessor _chain;
        private readonly IMemberAccessor _impl;

        public ChainingAccessor(IMemberAccessor impl, IMemberAccessor chain)
        {
            _impl = impl;
            _chain = chain;
        }

        public object Get(object target)
        {
            return _impl.Get(_chain.Get(target));
        }

        public void Set(object target, object value)
        {
            // The chain is only read here, never set, so a write changes the intermediate object
            // returned by _chain in place.
            _impl.Set(_chain.Get(target), value);
        }
    }
}
