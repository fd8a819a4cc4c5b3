/*
 * Code for a grid page of web behaviours whose edit dialog fills the whole screen. Before the grid
 * saves a row, HandleActionBegin replaces null string fields with empty strings. Any exception
 * raised there is passed to the OnError callback instead of propagating.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.WebBehaviours;
using Syncfusion.Blazor.Grids;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class WebserviceBehaviourPage : ComponentBase
    {
        #region Injected Properties

        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        #endregion Injected Properties

        #region Parameters

        [Parameter]
        public string pageRoute { get; set; }

        #endregion Parameters

        #region Private Fields

        EventCallback<Exception> onError;

        #endregion Private Fields

        #region Private Attributes

        private SfGrid<WebBehaviourDto> Grid { get; set; }

        private WebBehaviourEditForm CurrentEditForm { get; set; }

        /// <summary>
        /// One settings instance per page, returned by EditDialogSettings: full height and width,
        /// with a close icon.
        /// </summary>
        private readonly DialogSettings dialogSettings = new()
        {
            Height = "100%",
            Width = "100%",
            ShowCloseIcon = true
        };

        #endregion Private Attributes

        #region Parameter Events

        [Parameter]
        public EventCallback<Exception> OnError { get => onError; set => onError = value; }

        #endregion Parameter Events

        #region Protected Methods

        protected DialogSettings EditDialogSettings => dialogSettings;

        #endregion Protected Methods

        #region Event Grid Events

        // Normalize null strings before entity is added or updated so that grid validation rules don't
        // flag null values (it defaults most string props to ""); server-side still validates via entity checks.
        public void HandleActionBegin(ActionEventArgs<WebBehaviourDto> args)
        {
            try
            {
                // Only save requests are touched, and other grid actions such as delete or cancel
                // pass through unchanged.
                if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
                {
                    WebBehaviourDto entity = args.Data;
                    if (entity != null)
                    {
                        // The ??= assignments replace only nulls, so entered text, including empty
                        // strings, is kept as it is.
                        entity.BehaviourId ??= string.Empty;
                        entity.Description ??= string.Empty;
                        entity.BaseUrl ??= string.Empty;
                        entity.TestUrl ??= string.Empty;
                        entity.ErrorIDPath ??= string.Empty;
                        entity.ErrorMessagePath ??= string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // The callback is started through InvokeAsync and not awaited, so
                // HandleActionBegin returns at once and the discard drops the task.
                _ = InvokeAsync(async () =>
                {
                    await OnError.InvokeAsync(ex);
                });
            }
        }

        #endregion Event Grid Events
    }
}
