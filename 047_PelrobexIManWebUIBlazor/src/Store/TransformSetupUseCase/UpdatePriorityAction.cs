/*
 * Immutable message with a transform hash and an int priority; the value, including zero or a
 * negative, is stored unchecked, as in PriorityUpdatedAction.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class UpdatePriorityAction
    {
        private readonly string _transformHash;
        private readonly int _priority;

        public UpdatePriorityAction(string transformHash, int priority)
        {
            _transformHash = transformHash;
            _priority = priority;
        }

        public string TransformHash => _transformHash;
        public int Priority => _priority;
    }
}
