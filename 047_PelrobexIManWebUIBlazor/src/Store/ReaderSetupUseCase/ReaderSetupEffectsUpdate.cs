/*
 * Maps each user edit action to its own request type and endpoint, then hands the request to the
 * shared PostAsync. Every edit therefore ends in one of two actions: an updated setup snapshot or
 * a save failure. Each handler copies the action's fields into the request unchanged, with no
 * validation or defaults added here. Each handler returns PostAsync's task directly rather than
 * awaiting it.
 */
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

public partial class ReaderSetupEffects
{
    [EffectMethod]
    public Task HandleUpdateReaderOptionsAction(UpdateReaderOptionsAction action, IDispatcher dispatcher)
    {
        var request = new UpdateReaderOptionsRequest
        {
            TransformHash = action.TransformHash,
            Options = action.Options,
            NamespaceDeclarations = action.NamespaceDeclarations
        };

        return PostAsync(UPDATE_URL, request, action.TransformHash, dispatcher);
    }

    [EffectMethod]
    public Task HandleUpdateReaderIOControllerAction(UpdateReaderIOControllerAction action, IDispatcher dispatcher)
    {
        // A null Properties or Monitor is copied into the request as null. Whether that leaves the
        // facet unchanged is decided by the server, not here.
        var request = new UpdateReaderIOControllerRequest
        {
            TransformHash = action.TransformHash,
            ControllerType = action.ControllerType,
            Properties = action.Properties,
            Monitor = action.Monitor
        };

        return PostAsync(UPDATE_IOCONTROLLER_URL, request, action.TransformHash, dispatcher);
    }

    [EffectMethod]
    public Task HandleResetReadPositionAction(ResetReadPositionAction action, IDispatcher dispatcher)
    {
        // The request carries only the hash, because the reset direction is chosen by the endpoint
        // and not by a request field.
        var request = new ResetReadPositionRequest
        {
            TransformHash = action.TransformHash
        };
        // With ToStart set to true the request goes to the reset-to-zero endpoint; with false it
        // goes to the reset-to-now endpoint.
        var url = action.ToStart ? RESET_READ_POSITION_TO_ZERO_URL : RESET_READ_POSITION_TO_NOW_URL;

        return PostAsync(url, request, action.TransformHash, dispatcher);
    }

    [EffectMethod]
    public Task HandleUpdateReaderRecordAction(UpdateReaderRecordAction action, IDispatcher dispatcher)
    {
        var request = new UpdateReaderRecordRequest
        {
            TransformHash = action.TransformHash,
            RecordHash = action.RecordHash,
            Attributes = action.Attributes
        };

        return PostAsync(UPDATE_RECORD_URL, request, action.TransformHash, dispatcher);
    }

    [EffectMethod]
    public Task HandleAssociateHttpListenerAction(AssociateHttpListenerAction action, IDispatcher dispatcher)
    {
        // The endpoint id is passed through as given. The reply is handled like every other
        // update, so the new association shows up in the returned setup snapshot.
        var request = new AssociateHttpListenerRequest
        {
            TransformHash = action.TransformHash,
            EndpointId = action.EndpointId
        };

        return PostAsync(ASSOCIATE_HTTP_LISTENER_URL, request, action.TransformHash, dispatcher);
    }
}
