namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

/// <summary>
/// Reloads the integration the server has open for this user.
/// </summary>
public record GetIntegrationAction;

/// <summary>
/// Reloads the open integration for the load dialog.
/// </summary>
public record GetLoadIntegrationDialogDataAction;

/// <summary>
/// Saves the open integration as its saved (not autosaved) copy.
/// </summary>
public record SaveIntegrationSavedAction;

/// <summary>
/// The job definition's parameter values, save settings or report group documents changed; each
/// autosaves the open integration.
/// </summary>
public record UpdateJobDefinitionParameterValuesAction;

public record UpdateJobDefinitionSaveSettingsAction;

public record UpdateReportGroupDocumentDefinitionValuesAction;
