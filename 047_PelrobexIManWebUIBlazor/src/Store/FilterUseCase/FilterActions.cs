/*
 * Messages for loading and saving a filter definition, each keyed by transform hash. A load
 * request is answered by a success message holding a FilterDefinitionDto or a failure message
 * holding an error. An update request carries the edited definition, and it ends in either an
 * updated message with the saved definition or a save-failure message. All fields are set in the
 * constructors and are read-only afterwards.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FilterUseCase;

public class LoadFilterAction
{
    private readonly string _transformHash;

    /// <summary>
    /// Carries only the hash, with no check on it.
    /// </summary>
    public LoadFilterAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Completed load, holding the definition that was fetched.
/// </summary>
public class LoadFilterSuccessAction
{
    private readonly string _transformHash;
    private readonly FilterDefinitionDto _filter;

    public LoadFilterSuccessAction(string transformHash, FilterDefinitionDto filter)
    {
        _transformHash = transformHash;
        _filter = filter;
    }

    public string TransformHash => _transformHash;
    public FilterDefinitionDto Filter => _filter;
}

public class LoadFilterFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed load. The error text is kept as passed.
    /// </summary>
    public LoadFilterFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

public class UpdateFilterAction
{
    private readonly string _transformHash;
    private readonly FilterDefinitionDto _filter;

    /// <summary>
    /// Holds the edited definition to save. Neither argument is validated.
    /// </summary>
    public UpdateFilterAction(string transformHash, FilterDefinitionDto filter)
    {
        _transformHash = transformHash;
        _filter = filter;
    }

    public string TransformHash => _transformHash;
    public FilterDefinitionDto Filter => _filter;
}

/// <summary>
/// Successful save, carrying the definition as saved.
/// </summary>
public class FilterUpdatedAction
{
    private readonly string _transformHash;
    private readonly FilterDefinitionDto _filter;

    public FilterUpdatedAction(string transformHash, FilterDefinitionDto filter)
    {
        _transformHash = transformHash;
        _filter = filter;
    }

    public string TransformHash => _transformHash;
    public FilterDefinitionDto Filter => _filter;
}

/// <summary>
/// Failed save, holding only the hash and the error.
/// </summary>
public class FilterSaveFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public FilterSaveFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}
