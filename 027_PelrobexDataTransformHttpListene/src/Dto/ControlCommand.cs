/*
 * Names an entity and the kind of change to it, as built by ControlQueueReceiver for the
 * dispatcher.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Dto
{
    using System;

    [Serializable]
    public class ControlCommand
    {
        public ControlCommandType CommandType { get; set; }

        public string EntityId { get; set; }
    }
}
