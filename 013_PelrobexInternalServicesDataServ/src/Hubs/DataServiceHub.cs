/*
 * SignalR hub through which clients cancel running transforms and join or leave job message
 * groups, and through which data results, transform status and trace events are pushed to a group.
 * Group names are passed through SignalRGroup so that senders and receivers address the same
 * group. Cancellation is routed to the shared ITransformCancellationRegistry under a key built
 * from the caller's tenant claim.
 */
using Microsoft.AspNetCore.SignalR;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.InternalServices.DataService.Services;
using Pelrobex.JobDefinition.Data;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.DataService.Hubs
{
    public class DataServiceHub : Hub
    {
        private readonly ITransformCancellationRegistry _cancellationRegistry;

        public DataServiceHub(ITransformCancellationRegistry cancellationRegistry)
        {
            _cancellationRegistry = cancellationRegistry;
        }

        /// <summary>
        /// Returns whatever the registry's Cancel reports for the key. The tenant comes from the
        /// connection's claims, not from the arguments, so a caller can only address keys under its
        /// own tenant. With no tenant claim, a HubException is raised to the caller.
        /// </summary>
        public Task<bool> CancelTransform(string jobId, string transformHash)
        {
            var tenantId = TenantClaim.From(Context.User) ?? throw new HubException("Tenant could not be determined.");
            var key = TransformCancellationKey.For(tenantId, jobId, transformHash);
            return Task.FromResult(_cancellationRegistry.Cancel(key));
        }

        public async Task JoinJob(string messageGroup)
        {
            messageGroup = NormalizeGroupName(messageGroup);
            await Groups.AddToGroupAsync(Context.ConnectionId, messageGroup);
        }

        public async Task UnJoinJob(string messageGroup)
        {
            messageGroup = NormalizeGroupName(messageGroup);
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, messageGroup);
        }

        public async Task SendDataToSignalR(string messageGroup, DataServiceResult dataServiceResult)
        {
            // Unlike JoinJob, the name is always wrapped with SignalRGroup(1, ..., Xml), even if
            // it already has the formatted shape.
            messageGroup = new SignalRGroup(1, messageGroup, DataSetFormat.Xml).ToString();
            await Clients.Group(messageGroup).SendAsync("ReceiveDataFromSignalR", dataServiceResult);
        }

        public async Task SendTransformStatusToSignalR(string messageGroup, TransformStatus transformStatus)
        {
            messageGroup = new SignalRGroup(1, messageGroup, DataSetFormat.Xml).ToString();
            await Clients.Group(messageGroup).SendAsync("ReceiveTransformStatusFromSignalR", transformStatus);
        }

        public async Task SendTrace(string messageGroup, TraceEventArgs tracerDto)
        {
            messageGroup = new SignalRGroup(1, messageGroup, DataSetFormat.Xml).ToString();
            await Clients.Group(messageGroup).SendAsync("ReceiveTrace", tracerDto);
        }

        /// <summary>
        /// Keeps a name that already has the formatted shape and wraps any other name. For example,
        /// "1_abc_Json" splits into three parts, the first parses as an int and the last is Json,
        /// so it is returned unchanged. "1_abc" has only two parts, so it is wrapped. A null input
        /// throws at Split.
        /// </summary>
        private string NormalizeGroupName(string input)
        {
            var groupNameAsArray = input.Split("_");
            if (groupNameAsArray.Length >= 3 && int.TryParse($"{groupNameAsArray[0]}", out int _))
            {
                if (groupNameAsArray[groupNameAsArray.Length - 1].Equals("Xml", StringComparison.OrdinalIgnoreCase)
                    || groupNameAsArray[groupNameAsArray.Length - 1].Equals("Json", StringComparison.OrdinalIgnoreCase))
                {
                    return input;
                }
                else
                {
                    return new SignalRGroup(1, input, DataSetFormat.Xml).ToString();
                }
            }
            else
            {
                return new SignalRGroup(1, input, DataSetFormat.Xml).ToString();
            }
        }
    }
}
