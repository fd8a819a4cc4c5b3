// Stand-in for the MSMQ.Messaging package: the rights MessageQueue.SetPermissions grants. The
// file-backed queues take the permissions of their folder, so the rights are not kept.
using System;

namespace MSMQ.Messaging
{
    [Flags]
    public enum MessageQueueAccessRights
    {
        GenericRead = 1,
        GenericWrite = 2
    }
}
