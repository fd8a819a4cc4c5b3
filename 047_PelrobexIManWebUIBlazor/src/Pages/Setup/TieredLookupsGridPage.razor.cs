/*
 * Runs a Syncfusion grid of tiered lookup key definitions and steps in before the grid carries out
 * its own save and delete actions. A save is checked against the edit form held in
 * _currentEditForm and is cancelled when that form reports invalid. A delete is cancelled and
 * turned into a confirmation dialog that stores the row in _itemToDelete. Only the confirm handler
 * then passes that row and the typed confirmation text to the data manager, then refreshes the
 * grid. Exceptions from the handlers and grid failures go to the parent through OnError, scheduled
 * with InvokeAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Pelrobex.Data;
using Pelrobex.Data.Lookups;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/Setup/TieredLookupSetup")]
    public partial class TieredLookupsGridPage : ComponentBase
    {
        #region Components
        /// <summary>
        /// Grid reference, used after a confirmed delete to reload its rows.
        /// </summary>
        private SfGrid<LookupKeyDefinitionDto> _tieredLookupsGrid { get; set; }

        /// <summary>
        /// Edit form for the record being edited; when it is null, a save goes ahead with no
        /// validation and no preparation step.
        /// </summary>
        private TieredLookupEditForm _currentEditForm { get; set; }

        #endregion

        #region Variables
        /// <summary>
        /// Text the user types in the delete dialog; it gates CanConfirmDelete and is also passed
        /// along to RemoveAsync.
        /// </summary>
        private string _deleteConfirmationValue;
        /// <summary>
        /// Row captured when a delete is requested; it stays set after the dialog closes and is
        /// replaced by the next delete request.
        /// </summary>
        private LookupKeyDefinitionDto _itemToDelete;
        private bool ShowDelete { get; set; } = false;
        /// <summary>
        /// Needs both the open dialog and the confirmation word that 038's delete requires
        /// (TieredLookupDeleteRequest.DELETE_CONFIRMATION_TEXT), so hiding the dialog also removes the right to confirm.
        /// </summary>
        protected bool CanConfirmDelete => ShowDelete is true
            && _deleteConfirmationValue == TieredLookupDeleteRequest.DELETE_CONFIRMATION_TEXT;

        private readonly Syncfusion.Blazor.Grids.DialogSettings DialogSettings = new()
        {
            Width = "500px",
        };

        #endregion

        #region Injections

        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        [Inject]
        protected TieredLookupDataManager TieredLookupDataManager { get; set; }

        #endregion

        #region Parameters

        [Parameter]
        public string pageRoute { get; set; }

        /// <summary>
        /// Parent callback that receives every exception caught in this page and every grid
        /// failure.
        /// </summary>
        [Parameter]
        public EventCallback<Exception> OnError { get; set; }

        #endregion

        #region Grid Event Methods
        /// <summary>
        /// Runs before the grid performs an action; setting args.Cancel stops the grid's built-in
        /// handling of that action.
        /// </summary>
        public void HandleActionBegin(ActionEventArgs<LookupKeyDefinitionDto> args)
        {
            try
            {
                if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
                {
                    var record = args.Data;
                    Console.WriteLine($"tieredLookup - is null - {record == null} ");
                    if (record != null)
                    {
                        // Null id and value become empty strings, so validation and the save work
                        // with non-null text.
                        record.LookupId = record.LookupId ?? string.Empty;
                        record.LookupValue = record.LookupValue ?? string.Empty;

                        // Use the stored edit form reference directly
                        if (_currentEditForm != null && !_currentEditForm.IsValid())
                        {
                            Console.WriteLine("Form validation failed. Cancelling save operation.");
                            // Cancelling the save leaves the grid in edit mode instead of
                            // committing the invalid record.
                            args.Cancel = true;
                            return;
                        }

                        // Call the save preparation method if the form is valid
                        if (_currentEditForm != null)
                        {
                            // Preparation runs only after validation has passed, so an invalid
                            // record is never prepared.
                            _currentEditForm.PrepareSave();
                        }

                        Console.WriteLine("HandleActionBegin - Save Preparation Complete");
                    }
                }
                else if (args.RequestType == Syncfusion.Blazor.Grids.Action.Delete)
                {
                    // The row must be kept here because the grid's own delete is cancelled and the
                    // real removal happens later in Delete_Success_Click.
                    _itemToDelete = args.Data;
                    args.Cancel = true; // Prevent Syncfusion's default delete action
                    ShowDelete = true;  // Show the confirmation dialog
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error occurred: " + ex.Message);
                // The handler is synchronous, so the callback is scheduled through InvokeAsync
                // rather than awaited; the exception is not rethrown, so the grid carries on.
                InvokeAsync(async () =>
                {
                    await OnError.InvokeAsync(ex);
                });
            }
        }
        /// <summary>
        /// Cancel path: it only closes the dialog and leaves _itemToDelete and the typed text as
        /// they are.
        /// </summary>
        private async Task Delete_Click(string data)
        {
            ShowDelete = false;
            await Task.CompletedTask;
        }
        /// <summary>
        /// Confirm path: the dialog is hidden first, then the stored row is removed; the grid
        /// refresh runs only after RemoveAsync completes, so a failed removal skips the refresh.
        /// </summary>
        private async Task Delete_Success_Click(string data)
        {
            ShowDelete = false;
            await TieredLookupDataManager.RemoveAsync(null, _itemToDelete, null, _deleteConfirmationValue);
            _tieredLookupsGrid.Refresh();
            await Task.CompletedTask;
        }
        public void HandleDataBinding(Syncfusion.Blazor.Grids.BeforeDataBoundArgs<LookupKeyDefinitionDto> args)
        {
            try
            {
            }
            catch (Exception ex)
            {
                InvokeAsync(async () =>
                {
                    await OnError.InvokeAsync(ex);
                });
            }
        }

        /// <summary>
        /// Failures in grid data operations are passed on to OnError with the grid's own error
        /// object.
        /// </summary>
        public void HandleFailure(Syncfusion.Blazor.Grids.FailureEventArgs args)
        {
            InvokeAsync(async () =>
            {
                await OnError.InvokeAsync(args.Error);
            });
        }
        #endregion

    }

}
