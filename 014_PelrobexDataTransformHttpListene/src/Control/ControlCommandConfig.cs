/*
 * Holds the ControlQueueReceiver passed to Register in a static field shared by the whole process;
 * each later call replaces the previous one.
 */
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;

namespace Pelrobex.Data.Transform.HttpListener.Control
{
    public class ControlCommandConfig
    {
        private static ControlQueueReceiver _controlQueueReceiver;

        public static void Register(ControlQueueReceiver controlQueueReceiver)
        {
            _controlQueueReceiver = controlQueueReceiver;
        }
    }
}
