/*
 * Holds the startup path until the database is available: as a background service it runs
 * IStartupRetry over the validator's readiness check, logs each failed attempt, and only after the
 * retry returns marks the shared readiness state as ready so code waiting on it can proceed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Pelrobex.Utils.Data;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public sealed class DatabaseStartupHostedService : BackgroundService
    {
        private readonly IDatabaseReadinessValidator _validator;
        private readonly IDatabaseReadinessState _readinessState;
        private readonly ILogger<DatabaseStartupHostedService> _logger;
        private readonly IStartupRetry _retry;

        public DatabaseStartupHostedService(
            IDatabaseReadinessValidator validator,
            IDatabaseReadinessState readinessState,
            IStartupRetry retry,
            ILogger<DatabaseStartupHostedService> logger)
        {
            // Null dependencies are rejected here, so a misregistered service fails when it is
            // constructed rather than later in the background loop.
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _readinessState = readinessState ?? throw new ArgumentNullException(nameof(readinessState));
            _retry = retry ?? throw new ArgumentNullException(nameof(retry));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await RunDatabaseChecksAsync(stoppingToken);
        }

        private async Task RunDatabaseChecksAsync(CancellationToken stoppingToken)
        {
            // ExecuteAsync is expected to return only after a successful check; each
            // failed attempt is logged as a warning with its number and the delay before the next
            // one.
            await _retry.ExecuteAsync(
                action: _validator.EnsureReady,
                onRetry: (ex, attempt, delaySeconds) => _logger.LogWarning(ex, "Database not ready (attempt {Attempt}). Retrying in {Delay}s.", attempt, delaySeconds),
                cancellationToken: stoppingToken);
            
            // If the retry throws, for example when stoppingToken is cancelled, this line is
            // skipped and the readiness state is left untouched.
            _readinessState.MarkReady();
        }
    }
}
