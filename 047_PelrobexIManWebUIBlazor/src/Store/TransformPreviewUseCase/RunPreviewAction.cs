using Pelrobex.IManWebUI.Blazor.Store;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase
{
    /// <summary>
    /// Starts a preview run for one transform.
    /// </summary>
    public class RunPreviewAction
    {
        private readonly string _transformHash;

        public string TransformHash => _transformHash;
    }
}
