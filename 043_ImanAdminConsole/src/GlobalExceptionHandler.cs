/*
 * Call Register to hook both the UI-thread and the AppDomain unhandled-exception events. Each
 * event goes to WriteError, which logs through the injected ILogger and then writes an ErrorEntry
 * through EventLogWriter. The exception's type name becomes the entry's Source.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;

namespace ImanAdminConsole
{
    /// <summary>
    /// Catches exceptions that reach the Windows Forms message loop or AppDomain level and writes
    /// them to the administration log and to the Windows Application event log.
    /// </summary>
    internal sealed class GlobalExceptionHandler
    {
        private readonly ConfigurationServices _configurationServices;
        private readonly ILogger<GlobalExceptionHandler> _logger;

        public GlobalExceptionHandler(ConfigurationServices configurationServices, ILogger<GlobalExceptionHandler> logger)
        {
            _configurationServices = configurationServices;
            _logger = logger;
        }

        /// <summary>
        /// Call this once: each call adds another subscription, so a second call would log every
        /// exception twice.
        /// </summary>
        public void Register()
        {
            System.Windows.Forms.Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            WriteError(e.Exception, e.Exception.GetType().Name);
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, so the cast can yield null, while the type
            // name still comes from the raw object.
            WriteError(e.ExceptionObject as Exception, e.ExceptionObject.GetType().Name);
        }

        private void WriteError(Exception exception, string source)
        {
            _logger.LogError(exception, "Unhandled exception in AdminConsole");

            ErrorEntry errorEntry = new ErrorEntry
            {
                LogType = LogEntryType.Error,
                Source = source
            };

            // Without an Exception the entry keeps its type and Source but gets no ErrorReason;
            // otherwise the resource format receives a newline and the message.
            if (exception != null)
                errorEntry.ErrorReason = string.Format(IManAdminRsrc.UNRECOVERABLE_EXCEPTION,
                    Environment.NewLine, exception.Message);

            new EventLogWriter(_configurationServices).WriteErrorToEventLog(errorEntry, false);
        }
    }
}
