namespace Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase
{
    /// <summary>
    /// Asks whether the chat feature is enabled; answered by LoadChatFeatureSuccessAction.
    /// </summary>
    public class LoadChatFeatureAction
    {
    }
}
