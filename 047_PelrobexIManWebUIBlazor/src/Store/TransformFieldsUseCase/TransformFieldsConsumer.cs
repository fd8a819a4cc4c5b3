/*
 * Bundles what a transform fields consumer needs: the Fluxor dispatcher, plus callbacks that
 * supply the transform hash and the fields slice and receive a fields DTO. The hash and slice are
 * held as functions, so each read sees their current values rather than those at construction.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;

public sealed class TransformFieldsConsumer
{
    private readonly IDispatcher _dispatcher;
    private readonly Func<string> _transformHash;
    private readonly Func<TransformFieldsEntry> _slice;
    private readonly Action<TransformFieldsDto> _onFields;

    public TransformFieldsConsumer(IDispatcher dispatcher, Func<string> transformHash, Func<TransformFieldsEntry> slice, Action<TransformFieldsDto> onFields)
    {
        _dispatcher = dispatcher;
        _transformHash = transformHash;
        _slice = slice;
        _onFields = onFields;
    }
}
