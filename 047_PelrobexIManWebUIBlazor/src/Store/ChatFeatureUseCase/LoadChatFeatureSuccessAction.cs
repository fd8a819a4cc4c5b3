/*
 * Action carrying the loaded chat-enabled flag, fixed at construction.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase
{
    public class LoadChatFeatureSuccessAction(bool enabled)
    {
        private readonly bool _enabled = enabled;

        public bool Enabled => _enabled;
    }
}
