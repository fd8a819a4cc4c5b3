/*
 * Edits one lookup table. On start it trims the table's text properties, builds an editable list
 * of fields, and splits the integration jobs into associated and unassociated lists using the
 * table's existing authorisations. The user moves jobs between the two lists and edits fields in a
 * grid. On save, the edited field is copied into that list and DenormalizeFields writes every
 * field back onto numbered table properties by reflection, then rebuilds the authorisation
 * dictionary from the associated jobs. A job load error recorded in JobsLoadError stops that
 * rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.Utils;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Grids.Internal;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupTablesEditForm : ComponentBase
{
    private SfGrid<LookupTableFieldDto>? _grid;
    private SfGrid<LookupTableFieldDto>? Grid { get => _grid; set => _grid = value; }
    
    /// <summary>
    /// Set by OnFieldChanged and read by OnSave, so OnSave does nothing until a field change has
    /// been reported.
    /// </summary>
    private LookupTableFieldDto? _currentEditField;
    private LookupTableFieldDto? CurrentEditField { get => _currentEditField; set => _currentEditField = value; }

    [Parameter] public LookupTableDto LookupTable { get; set; }

    /// <summary>
    /// Static, so one validator instance is shared by every instance of this component.
    /// </summary>
    static readonly LookupTableFieldValidator _validator = new LookupTableFieldValidator();
    
    [Inject]
    private IntegrationEssenceDataManager IntegrationEssenceDataManager { get; set; }
    
    /// <summary>
    /// The working copy that grid edits update; DenormalizeFields projects it back onto
    /// LookupTable.
    /// </summary>
    protected List<LookupTableFieldDto> NormalizedFields { get; private set; }
    private List<IntegrationEssenceDto> AssociatedJobs { get; set; } = new();
    private List<IntegrationEssenceDto> UnassociatedJobs { get; set; } = new();
    /// <summary>
    /// Both selection sets hold IntegrationId values, not job objects, and are cleared after each
    /// move.
    /// </summary>
    private HashSet<string> SelectedUnassociatedJobs { get; set; } = new();
    private HashSet<string> SelectedAssociatedJobs { get; set; } = new();
    private string? JobsLoadError { get; set; }

    protected DialogSettings DialogParams { get; } = new DialogSettings { MinHeight = "500px", Width = "800px" };

    protected override async Task OnInitializedAsync()
    {
        InitializeForm();

        if (LookupTable == null) LookupTable = new();

        // Null-conditional trims leave null values as null instead of throwing.
        LookupTable.LookupId = LookupTable.LookupId?.Trim();
        LookupTable.Description = LookupTable.Description?.Trim();
        LookupTable.LookupValueLabel = LookupTable.LookupValueLabel?.Trim();

        NormalizedFields = NormalizeFields();

        // Load security/job data
        await LoadSecurityData();
    }

    private async Task LoadSecurityData()
    {
        try
        {
            var getAllRequest = new Syncfusion.Blazor.DataManagerRequest();
            // ReadAsync may return either a DataResult wrapping the rows or the rows directly;
            // both shapes are handled below, and a null or mismatched result becomes an empty
            // list.
            object allResult = await IntegrationEssenceDataManager.ReadAsync(getAllRequest);
            List<IntegrationEssenceDto> allIntegrationEssences = allResult is DataResult dataResult
                ? (dataResult.Result as IEnumerable<IntegrationEssenceDto>)?.ToList() ?? new()
                : (allResult as IEnumerable<IntegrationEssenceDto>)?.ToList() ?? new();

            // Ensure the dictionary is initialized
            if (LookupTable.LookupAuthorisation == null)
                LookupTable.LookupAuthorisation = new Dictionary<string, Pelrobex.Data.Model.LookupAuthorisations.LookupAuthorisationsDto>();

            // A job counts as associated when its IntegrationId matches the JobId of any existing
            // authorisation, whatever that authorisation's dictionary key is.
            var associatedJobIds = LookupTable.LookupAuthorisation.Values.Select(x => x.JobId).ToHashSet();

            AssociatedJobs = allIntegrationEssences.Where(x => associatedJobIds.Contains(x.IntegrationId)).ToList();
            UnassociatedJobs = allIntegrationEssences.Where(x => !associatedJobIds.Contains(x.IntegrationId)).ToList();
        }
        catch (Exception ex)
        {
            // On any load failure both lists are emptied and the error is shown; a later save
            // keeps LookupAuthorisation as it is rather than rebuilding it from the empty list.
            AssociatedJobs = new();
            UnassociatedJobs = new();
            JobsLoadError = $"Error loading jobs: {ex.Message}";
        }
    }
    
    private void AssignSelectedJobs()
    {
        // ToList snapshots the matches first, so removing items from UnassociatedJobs does not
        // disturb the enumeration.
        foreach (var job in UnassociatedJobs.Where(x => SelectedUnassociatedJobs.Contains(x.IntegrationId)).ToList())
        {
            UnassociatedJobs.Remove(job);
            AssociatedJobs.Add(job);
        }
        SelectedUnassociatedJobs.Clear();
    }

    private void UnassignSelectedJobs()
    {
        // Mirror of AssignSelectedJobs, with the same snapshot so that removal is safe during the
        // loop.
        foreach (var job in AssociatedJobs.Where(x => SelectedAssociatedJobs.Contains(x.IntegrationId)).ToList())
        {
            AssociatedJobs.Remove(job);
            UnassociatedJobs.Add(job);
        }
        SelectedAssociatedJobs.Clear();
    }
    
    public void DenormalizeFields()
    {
        // Project normalized fields back to denormalized columns
        foreach (var field in NormalizedFields)
        {
            // Ids are padded to two digits, so field Id 3 writes Fld03Name, Fld03Enabled,
            // Fld03Type and Fld03Def. A name with no matching property is skipped silently by
            // SetFieldInLookupTable.
            var fieldIndex = field.Id.ToString("00");
            
            // A null definition is stored as null rather than as the JSON text "null".
            var serializedDef = field.DefinitionObject != null 
                ? System.Text.Json.JsonSerializer.Serialize(field.DefinitionObject) 
                : null;

            SetFieldInLookupTable(LookupTable, $"Fld{fieldIndex}Name", field.Name);
            SetFieldInLookupTable(LookupTable, $"Fld{fieldIndex}Enabled", field.Enabled);
            SetFieldInLookupTable(LookupTable, $"Fld{fieldIndex}Type", field.FieldType);
            SetFieldInLookupTable(LookupTable, $"Fld{fieldIndex}Def", serializedDef);
        }

        // Jobs that failed to load were never shown, so the table keeps the authorisations it has.
        if (JobsLoadError != null) return;

        // Maps JobId to the old authorisation so its Id can be kept. TryAdd keeps the first entry
        // when two share a JobId, and null entries or entries with a null JobId are dropped.
        var existingAuthorisations = new Dictionary<string, Pelrobex.Data.Model.LookupAuthorisations.LookupAuthorisationsDto>();
        foreach (var authorisation in LookupTable.LookupAuthorisation.Values)
        {
            if (authorisation?.JobId != null)
                existingAuthorisations.TryAdd(authorisation.JobId, authorisation);
        }
        
        // Clear and rebuild security - preserve existing ones
        LookupTable.LookupAuthorisation = new Dictionary<string, Pelrobex.Data.Model.LookupAuthorisations.LookupAuthorisationsDto>();
        
        // New keys are "0", "1", … in AssociatedJobs order, so the old dictionary keys are not
        // kept. For example, two associated jobs always end up under keys "0" and "1".
        var auditIndex = 0;

        // Add authorizations only for associated jobs
        foreach (var job in AssociatedJobs)
        {
            // Check if there's an existing authorization for this job
            if (existingAuthorisations.TryGetValue(job.IntegrationId, out var existingAuth))
            {
                // Preserve the existing authorization (including its Id)
                LookupTable.LookupAuthorisation[auditIndex.ToString()] = new()
                {
                    Id = existingAuth.Id,  // Keep the existing ID
                    JobId = job.IntegrationId
                };
            }
            else
            {
                // New authorization (no ID yet)
                LookupTable.LookupAuthorisation[auditIndex.ToString()] = new()
                {
                    Id = 0,  // New records start with Id = 0
                    JobId = job.IntegrationId
                };
            }
            auditIndex++;
        }
    }
    
    /// <summary>
    /// An empty or null string gives the default for the type, and so does JSON that fails to
    /// parse. Valid JSON for a field type outside the three listed gives null instead.
    /// </summary>
    private object? CreateDefinitionObject(DynamicFieldType fieldType, string? serializedDef)
    {
        if (string.IsNullOrEmpty(serializedDef))
        {
            return CreateDefaultDefinition(fieldType);
        }

        try
        {
            return fieldType switch
            {
                DynamicFieldType.eStringFld => System.Text.Json.JsonSerializer.Deserialize<StringFieldDefinitionDto>(serializedDef),
                DynamicFieldType.eNumericFld => System.Text.Json.JsonSerializer.Deserialize<NumericFieldDefinitionDto>(serializedDef),
                DynamicFieldType.eCheckBox => System.Text.Json.JsonSerializer.Deserialize<BooleanFieldDefinitionDto>(serializedDef),
                _ => null
            };
        }
        catch
        {
            // If deserialization fails, return default
            return CreateDefaultDefinition(fieldType);
        }
    }
    
    /// <summary>
    /// Reads a public instance property by name and returns default(T) when no such property
    /// exists.
    /// </summary>
    private T? GetFieldFromLookupTable<T>(LookupTableDto lookupTableDto, string fieldName)
    {
        var property = lookupTableDto.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
        return property != null ? Converter.ConvertTo<T>(property.GetValue(lookupTableDto)) : default(T);
    }

    /// <summary>
    /// Property names that do not exist are ignored rather than raising an error.
    /// </summary>
    private void SetFieldInLookupTable<T>(LookupTableDto lookupTableDto, string fieldName, T value)
    {
        var property = lookupTableDto.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
        property?.SetValue(lookupTableDto, value);
    }
    
    private async Task OnFieldChanged(LookupTableFieldDto updatedField)
    {
        CurrentEditField = updatedField;
    }

    /// <summary>
    /// Nothing is saved when no field was reported as changed or the changed field fails
    /// validation.
    /// </summary>
    private async Task OnSave()
    {
        if (CurrentEditField != null && ValidateField(CurrentEditField))
        {
            // The edited copy is matched to its list entry by Id. An Id not in NormalizedFields
            // leaves the grid in edit mode and writes nothing.
            var fieldToUpdate = NormalizedFields.FirstOrDefault(f => f.Id == CurrentEditField.Id);
            if (fieldToUpdate != null)
            {
                fieldToUpdate.Name = CurrentEditField.Name;
                fieldToUpdate.Enabled = CurrentEditField.Enabled;
                fieldToUpdate.FieldType = CurrentEditField.FieldType;
                fieldToUpdate.DefinitionObject = CurrentEditField.DefinitionObject;

                // Rewrites every field's columns and the authorisations, not only the field just
                // edited.
                DenormalizeFields();
                
                // Edit mode is closed before Refresh, so the grid reloads showing the committed
                // values.
                await Grid.CloseEditAsync();
                await Grid.Refresh();
            }
        }
    }
}
