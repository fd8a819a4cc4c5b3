using System;
using System.Collections.Generic;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class OAuthPage
{

  [Inject]
  protected NavigationManager NavigationManager { get; set; }

  private NavigationManager navigationManager;
  private string? _pageRoute;

  /// <summary>
  /// Event for handling errors in the page and passing them to the parent component.
  /// </summary>
  private EventCallback<Exception> eAppError_OnError;
  private SfGrid<OAuthViewModelDto> _grid = new SfGrid<OAuthViewModelDto>();
  private OAuthEditForm? _currentEditForm = new OAuthEditForm();

  /// <summary>
  /// Holds the currently created or changing OAuth configuration. This is used 
  /// to track the current state of the object being edited or created.
  /// </summary>
  private OAuthViewModelDto _currentEditingViewModel = new OAuthViewModelDto();


  /// <summary>
  /// Page route parameter, determining the base or sub-page to be visited when
  /// this component is rendered on the server. 
  /// </summary>
  [Parameter]
  public string? pageRoute { get; set; }

  /// <summary>
  /// Event for handling errors in the page and passing them to the parent component.
  /// </summary>
  [Parameter]
  public EventCallback<Exception> OnError { get; set; }

  private SfGrid<OAuthViewModelDto> Grid
  {
    get => _grid;
    set => _grid = value;
  }

  private OAuthEditForm? CurrentEditForm
  {
    get => _currentEditForm;
    set => _currentEditForm = value;
  }

  private OAuthViewModelDto CurrentEditingViewModel
  {
    get => _currentEditingViewModel;
    set => _currentEditingViewModel = value;
  }

  /// <summary>
  /// The edit dialog is given a fixed width of 300 pixels; EditDialogSettings always returns this
  /// same instance.
  /// </summary>
  private readonly DialogSettings _EditDialogSettings = new DialogSettings
  {
    Width = "300px"
  };

  protected DialogSettings EditDialogSettings => _EditDialogSettings;

  /// <summary>
  /// Handles the action begin event for the OAuth grid.
  /// When a row is being saved, null text values are replaced with empty
  /// strings and null dictionaries with empty ones.
  /// </summary>
  /// <param name="args">Event arguments containing the request type and data.</param>
  public void HandleActionBegin(ActionEventArgs<OAuthViewModelDto> args)
  {
    try
    {
      // Only Save requests are touched; other grid actions such as Add, Delete or Cancel pass
      // through with their data unchanged.
      if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
      {
        var data = args.Data;
        // Data can be null for a save event, so the null-to-empty step is skipped then rather than
        // throwing.
        if (data != null)
        {
          // Each ?? keeps a value already set and replaces only null, so a field the user cleared
          // to an empty string and one never set both reach the save as "".
          data.OAuthId = data.OAuthId ?? String.Empty;
          data.Description = data.Description ?? String.Empty;
          data.TokenURL = data.TokenURL ?? String.Empty;
          data.AuthoriseURL = data.AuthoriseURL ?? String.Empty;
          data.TokenPath = data.TokenPath ?? String.Empty;
          data.TestUrl = data.TestUrl ?? String.Empty;
          data.PersistentToken = data.PersistentToken ?? String.Empty;
          // A new empty dictionary is created for each null map, so two rows never share one map
          // instance through this step.
          data.Body = data.Body ?? new Dictionary<String, String>();
          data.TokenRequestHeaders = data.TokenRequestHeaders ?? new Dictionary<String, String>();
          data.AuthRequestHeaders = data.AuthRequestHeaders ?? new Dictionary<String, String>();
          data.RefreshRequestBody = data.RefreshRequestBody ?? new Dictionary<String, String>();
        }
      }
    }
    catch (Exception ex)
    {
      // The handler is synchronous, so the error is sent to the parent through InvokeAsync without
      // waiting; HandleActionBegin returns before OnError has run.
      InvokeAsync(async () => await OnError.InvokeAsync(ex));
    }
  }

  /// <summary>
  /// Grid failures go to the same OnError callback as page errors, so the parent sees one error
  /// stream.
  /// </summary>
  private void OnFailure(FailureEventArgs args)
  {
    InvokeAsync(async () => await OnError.InvokeAsync(args.Error));
  }

}
