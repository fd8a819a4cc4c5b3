/*
 * Sends all NLog output, Trace through Fatal, to an HttpRequestTarget wrapped in an asynchronous
 * buffer. The target persists entries through a QueueSend. The public overloads differ only in how
 * that QueueSend is built, either from its own message system or from a supplied queue factory and
 * event log writer. Both use a fixed tenant with Id 1 and empty names.
 */
using NLog;
using NLog.Config;
using NLog.Targets.Wrappers;
using Pelrobex.Data.Transform.HttpListener.Loggers;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;

namespace Pelrobex.Data.Transform.HttpListener
{
    public class NLogConfig
    {
        public static void ConfigureNLog()
        {
            // A new message system is created here, so it is a separate instance from the
            // container's singleton IMessageSystem.
            IMessageSystem messageSystem = new MessageSystem();
            ITenantProvider staticStrategyProvider = new StaticTenantProvider();
            ILogQueueNameProvider logQueueNameProvider = new LogQueueNameProvider();

            ConfigureNLog(new QueueSend(messageSystem, staticStrategyProvider, logQueueNameProvider));
        }

        /// <summary>
        /// As ConfigureNLog(), sending through the host's message queue factory; an entry that
        /// cannot be sent goes to the event log writer.
        /// </summary>
        public static void ConfigureNLog(IMessageQueueFactory messageQueueFactory, IEventLogWriter eventLogWriter)
        {
            ConfigureNLog(new QueueSend(messageQueueFactory, new StaticTenantProvider(), new LogQueueNameProvider(), eventLogWriter));
        }

        private static void ConfigureNLog(ILogPersister logPersister)
        {
            var config = new LoggingConfiguration();

            HttpRequestTarget target = new HttpRequestTarget(logPersister);
            // Grow lets the queue expand beyond 10 entries instead of dropping or blocking, so
            // bursts are kept at the cost of memory.
            var asyncTarget = new AsyncTargetWrapper(target) { Name = "httpRequestTarget", QueueLimit = 10, OverflowAction = AsyncTargetWrapperOverflowAction.Grow };

            config.AddRule(LogLevel.Trace, LogLevel.Fatal, asyncTarget);

            // Assigning the configuration replaces any earlier NLog setup and applies the new rule
            // at once.
            LogManager.Configuration = config;
        }
        private class StaticTenantProvider : ITenantProvider
        {
            public ITenantInfo GetTenant()
            {
                return new StaticStrategy();
            }
        }
        private class StaticStrategy : ITenantInfo
        {
            /// <summary>
            /// Every log entry is tagged with tenant 1, with an empty name and file-system id.
            /// </summary>
            private const int TENANT_ID = 1;
            public int Id => TENANT_ID;
            public string Name => string.Empty;
            public string FileSystemTenantId => string.Empty;
        }
    }
}
