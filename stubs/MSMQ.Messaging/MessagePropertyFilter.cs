// Stand-in for the MSMQ.Messaging package: which message properties a receive retrieves. The
// stand-in reads every property from the message file, so the filter only records the choice.
namespace MSMQ.Messaging
{
    public class MessagePropertyFilter
    {
        public bool CorrelationId { get; set; } = true;

        public bool TimeToBeReceived { get; set; } = true;
    }
}
