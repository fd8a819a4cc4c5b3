/*
 * Messages for the flatten use case, in three groups, each with a request, a success and a failure
 * message. The groups are loading the flatten setup, changing the record it flattens to, and
 * changing the join type. Every message carries a transform hash. Only the load success carries
 * data back (a FlattenSetupDto), while the two change successes carry just the hash. A setup that
 * reflects a change therefore has to be obtained some other way, such as another load. Failures
 * add an error string, and all values are fixed at construction.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;

// ---- Load ---------------------------------------------------------------

public class LoadFlattenSetupAction
{
    private readonly string _transformHash;

    /// <summary>
    /// Load request that carries only the hash, with no validation.
    /// </summary>
    public LoadFlattenSetupAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Completed load, holding the setup DTO that was fetched.
/// </summary>
public class LoadFlattenSetupSuccessAction
{
    private readonly string _transformHash;
    private readonly FlattenSetupDto _setup;

    public LoadFlattenSetupSuccessAction(string transformHash, FlattenSetupDto setup)
    {
        _transformHash = transformHash;
        _setup = setup;
    }

    public string TransformHash => _transformHash;
    public FlattenSetupDto Setup => _setup;
}

public class LoadFlattenSetupFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed load. The error text is stored as given.
    /// </summary>
    public LoadFlattenSetupFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

// ---- ChangeFlattenTo ----------------------------------------------------

public class ChangeFlattenToAction
{
    private readonly string _transformHash;
    private readonly string _flattenToRecordId;

    /// <summary>
    /// Asks to change the flatten target to the record with the given id. Both strings are stored
    /// unchecked, so either may be null or empty.
    /// </summary>
    public ChangeFlattenToAction(string transformHash, string flattenToRecordId)
    {
        _transformHash = transformHash;
        _flattenToRecordId = flattenToRecordId;
    }

    public string TransformHash => _transformHash;
    public string FlattenToRecordId => _flattenToRecordId;
}

/// <summary>
/// Confirms the change by hash alone. It does not echo the record id or return an updated setup.
/// </summary>
public class ChangeFlattenToSuccessAction
{
    private readonly string _transformHash;

    public ChangeFlattenToSuccessAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

public class ChangeFlattenToFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed change of target, holding the hash and the error text.
    /// </summary>
    public ChangeFlattenToFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

// ---- ChangeFlattenJoinType ----------------------------------------------

public class ChangeFlattenJoinTypeAction
{
    private readonly string _transformHash;
    private readonly bool _joinType;

    /// <summary>
    /// Asks to set the join type, which is carried as a plain boolean rather than a named value.
    /// </summary>
    public ChangeFlattenJoinTypeAction(string transformHash, bool joinType)
    {
        _transformHash = transformHash;
        _joinType = joinType;
    }

    public string TransformHash => _transformHash;
    public bool JoinType => _joinType;
}

/// <summary>
/// Confirms the join-type change by hash alone, without carrying the new value.
/// </summary>
public class ChangeFlattenJoinTypeSuccessAction
{
    private readonly string _transformHash;

    public ChangeFlattenJoinTypeSuccessAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Failed join-type change, holding the hash and the error text.
/// </summary>
public class ChangeFlattenJoinTypeFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public ChangeFlattenJoinTypeFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}
