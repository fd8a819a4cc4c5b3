/*
 * Sends a transform status with an empty error to a tenant/job's Xml and JSON groups. It uses the
 * same "ReceiveTransformStatusFromSignalR" message as TransactionFactoryDataProducer but needs
 * only a hub context and ids.
 */
using Microsoft.AspNetCore.SignalR;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.InternalServices.DataService.Model;

namespace Pelrobex.InternalServices.DataService.Data;

public static class TransformStatusSignaller
{
    private static readonly IReadOnlyList<DataSetFormat> _dataSetFormats =
        new[] { DataSetFormat.Xml, DataSetFormat.JSON };

    public static async Task SendStatus(
        IHubContext<DataServiceHub> hubContext,
        int tenantId,
        string jobId,
        string transformHash,
        TransformStatusOptions status)
    {
        var transformStatus = new TransformStatus
        {
            TransformHash = transformHash,
            Status = status,
            Error = string.Empty
        };

        // The sends are awaited one by one, so an exception on the Xml group means the JSON group
        // is never sent to.
        foreach (var dataSetFormat in _dataSetFormats)
        {
            var messageGroup = new SignalRGroup(tenantId, jobId, dataSetFormat).ToString();
            await hubContext.Clients.Group(messageGroup)
                .SendAsync("ReceiveTransformStatusFromSignalR", transformStatus);
        }
    }
}
