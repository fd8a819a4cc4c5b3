/*
 * Immutable message pairing a transform hash with an int priority; it has the same fields as
 * UpdatePriorityAction but is a separate type, and no range check is applied.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class PriorityUpdatedAction
    {
        private readonly string _transformHash;
        private readonly int _priority;

        public PriorityUpdatedAction(string transformHash, int priority)
        {
            _transformHash = transformHash;
            _priority = priority;
        }

        public string TransformHash => _transformHash;
        public int Priority => _priority;
    }
}
