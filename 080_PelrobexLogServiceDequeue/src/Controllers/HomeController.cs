/*
 * Gives a GET endpoint that builds a sample ErrorEntry and sends it to a private message queue.
 * When ASPNETCORE_TESTQUEUENAME is unset, this is the same queue ErrorEntryHub reads, so the entry
 * travels from the queue through the hub to subscribed clients. The response body is the request's
 * Authorization header.
 */
using Pelrobex.Log.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;


namespace Pelrobex.LogService.Dequeue.Controllers;


[Route("/[controller]")]
[ApiController]

public class HomeController : Controller
{
    [HttpGet]
    public IActionResult Index([FromQuery] string? integrationId)
    {
        // The process id becomes part of the hub group name; with no query value, TenantId 1 gives
        // group "1_test".
        var processId = integrationId ?? "test";
        string messageIdentifier = new Guid().ToString();
        string errorReason = "Error Reason for test SignalR receive from blazor - yarp - logService - messageIdentifier- " + messageIdentifier;


        IMessageSystem messageSystem = new MessageSystem();
        // A new queue handle is opened on every request rather than using the singleton from
        // dependency injection.
        var messageQueue = messageSystem.MessageQueueFactory.Create(".\\PRIVATE$\\PelrobexLogViewQueue");


        try
        {
            ErrorEntry newEntry = new()
            {
                ProcessId = processId,
                InstanceId = 789,
                LogType = Resources.LogEntryType.Error,
                ResultCode = "-1",
                Source = "Src",
                TransformId = "TFM1",
                ErrorReason = errorReason,
                TenantId = 1
            };
            SendMessage(messageSystem, newEntry, messageQueue, messageIdentifier);

        }
        catch (Exception) { }

        // Any exception from sending is caught above, so this line is reached whether or not the
        // send worked.
        return Ok(this.HttpContext.Request.Headers["Authorization"].ToString());
    }
    private void SendMessage(IMessageSystem _messageSystem, ErrorEntry logEntry, IMessageQueue messageQueue, string messageIdentifier)
    {
        IMessage<ErrorEntry> message = _messageSystem.MessageFactory.Create<ErrorEntry>(logEntry);
        // Gives the message a 30-second receive window.
        message.TimeToBeReceived = TimeSpan.FromSeconds(30);
        // The label carries the same identifier that is embedded in ErrorReason.
        message.Label = messageIdentifier;
        messageQueue.Send(message);
    }
}
