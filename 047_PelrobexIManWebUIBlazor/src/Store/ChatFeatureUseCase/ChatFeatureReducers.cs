/*
 * Both reducers mark the flag as loaded; a failed read turns chat off, so IsLoaded with Enabled
 * false means either disabled or unreadable.
 */
using Fluxor;

namespace Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase
{
    /// <summary>The chat feature flag could not be read; chat stays off.</summary>
    public class LoadChatFeatureFailureAction
    {
    }

    public static class ChatFeatureReducers
    {
        [ReducerMethod]
        public static ChatFeatureState OnLoaded(ChatFeatureState state, LoadChatFeatureSuccessAction action) =>
            state with { Enabled = action.Enabled, IsLoaded = true };

        /// <summary>
        /// IsLoaded is set here too, so a failed read is not taken for one still pending.
        /// </summary>
        [ReducerMethod]
        public static ChatFeatureState OnFailed(ChatFeatureState state, LoadChatFeatureFailureAction action) =>
            state with { Enabled = false, IsLoaded = true };
    }
}
