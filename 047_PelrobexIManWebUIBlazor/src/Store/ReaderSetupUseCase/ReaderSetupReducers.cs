using Fluxor;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformDetails;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Fluxor reducers for the reader setup state.
/// </summary>
public static class ReaderSetupReducers
{
    [ReducerMethod]
    public static ReaderSetupEntry OnLoad(ReaderSetupEntry state, LoadReaderSetupAction action)
        => state with { IsLoading = true, ErrorMessage = null };

    [ReducerMethod]
    public static ReaderSetupEntry OnLoadSuccess(ReaderSetupEntry state, LoadReaderSetupSuccessAction action)
        => state with { Setup = action.Setup, IsLoading = false, ErrorMessage = null };

    [ReducerMethod]
    public static ReaderSetupEntry OnLoadFailure(ReaderSetupEntry state, LoadReaderSetupFailureAction action)
        => state with { IsLoading = false, ErrorMessage = action.ErrorMessage };

    /// <summary>An update hands back the saved setup.</summary>
    [ReducerMethod]
    public static ReaderSetupEntry OnUpdated(ReaderSetupEntry state, ReaderSetupUpdatedAction action)
        => state with { Setup = action.Setup, ErrorMessage = null };

    [ReducerMethod]
    public static ReaderSetupEntry OnSaveFailure(ReaderSetupEntry state, ReaderSetupSaveFailureAction action)
        => state with { ErrorMessage = action.ErrorMessage };
}
