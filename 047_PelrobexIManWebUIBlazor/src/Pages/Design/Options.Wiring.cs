using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design
{
    /// <summary>
    /// The Options tab's store wiring: the header it reads, and the completions its handlers answer
    /// (add, load, delete, autosave prompts, description changes).
    /// </summary>
    public partial class Options
    {
        /// <summary>The Load button's titles.</summary>
        private static class Resources
        {
            public const string LoadButtonTitle = "Load";
            public const string ReloadButtonTitle = "Reload";
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            State.Select(s => s.Header);
            SubscribeToAction<AddIntegrationCompleteAction>(AddComplete);
            SubscribeToAction<AddFailedWithAutosavedIntegrationAction>(AddFailedWithAutosaved);
            SubscribeToAction<LoadIntegrationCompleteAction>(LoadComplete);
            SubscribeToAction<LoadFailedWithAutosavedIntegrationAction>(LoadFailedWithAutosaved);
            SubscribeToAction<UpdateJobDescriptionAction>(UpdateDescription);
            SubscribeToAction<DeleteIntegrationCompleteAction>(_ => DeleteComplete());
            SubscribeToAction<ExceptionOccuredAction>(_ => { if (ShowDelete) DeleteFailed(); });
        }
    }
}
