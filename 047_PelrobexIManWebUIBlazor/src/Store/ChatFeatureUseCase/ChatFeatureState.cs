/*
 * Fluxor feature state: whether chat is enabled, and whether that is loaded.
 */
using Fluxor;

namespace Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase
{
    [FeatureState]
    public record ChatFeatureState
    {
        public bool Enabled { get; init; }

        public bool IsLoaded { get; init; }
    }
}
