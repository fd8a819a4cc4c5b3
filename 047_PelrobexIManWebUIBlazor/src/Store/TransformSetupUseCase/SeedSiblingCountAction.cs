/*
 * Immutable message carrying a transform hash and an int sibling count, the same type as
 * TransformSetupEntry.SiblingCount; the count is stored without any range check.
 */
using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase
{
    public class SeedSiblingCountAction
    {
        private readonly string _transformHash;
        private readonly int _siblingCount;

        public SeedSiblingCountAction(string transformHash, int siblingCount)
        {
            _transformHash = transformHash;
            _siblingCount = siblingCount;
        }

        public string TransformHash => _transformHash;
        public int SiblingCount => _siblingCount;
    }
}
