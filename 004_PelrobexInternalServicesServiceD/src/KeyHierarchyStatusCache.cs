using Microsoft.Extensions.Logging;
using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// The service's own view of whether the key hierarchy can be unlocked. There is
/// one view per process, and it is refreshed from the hierarchy rather than held
/// for the life of the process: an operator who restores the certificate, or
/// re-keys the service, puts the service back into service without restarting it.
/// </summary>
public sealed class KeyHierarchyStatusCache : IKeyHierarchyStatusSource
{
	// How long a held answer is reused before the hierarchy is checked again.
	private static readonly TimeSpan RECHECK_INTERVAL = TimeSpan.FromMinutes(1);

	private readonly IKeyHierarchyReadinessValidator _validator;
	private readonly ILogger<KeyHierarchyStatusCache> _logger;
	private readonly Func<DateTime> _clock;
	private readonly object _sync = new();

	private KeyHierarchyStatus? _current;
	private DateTime _checkedUtc;

	public KeyHierarchyStatusCache(
		IKeyHierarchyReadinessValidator validator,
		ILogger<KeyHierarchyStatusCache> logger)
		: this(validator, logger, () => DateTime.UtcNow)
	{
	}

	/// <summary>The injectable form of the cache - <paramref name="clock"/> supplies the current UTC time.</summary>
	public KeyHierarchyStatusCache(
		IKeyHierarchyReadinessValidator validator,
		ILogger<KeyHierarchyStatusCache> logger,
		Func<DateTime> clock)
	{
		_validator = validator ?? throw new ArgumentNullException(nameof(validator));
		_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		_clock = clock ?? throw new ArgumentNullException(nameof(clock));
	}

	/// <summary>
	/// The current answer. The lock serialises writes to <see cref="_current"/>
	/// and <see cref="_checkedUtc"/>.
	/// </summary>
	public KeyHierarchyStatus Current
	{
		get
		{
			lock (_sync)
			{
				// The clock is read inside the lock, so two callers cannot both see a stale answer
				// and both run the check.
				var now = _clock();
				// The first read always checks; after that an answer is reused until a full minute
				// has passed, e.g. checked at 10:00:00, a read at 10:00:59 reuses it and a read at
				// 10:01:00 checks again.
				if (_current is null || now - _checkedUtc >= RECHECK_INTERVAL)
				{
					_current = Check();
					// The time of the check is recorded only after it returns, and a failed check
					// still counts, so a throwing validator is retried at most once a minute.
					_checkedUtc = now;
				}

				return _current;
			}
		}
	}

	/// <summary>
	/// A check that throws is logged and reported as a hierarchy that has not been
	/// initialised, rather than thrown to the caller.
	/// </summary>
	private KeyHierarchyStatus Check()
	{
		try
		{
			// The validator runs while the lock is held, so a slow check delays every reader for
			// its duration.
			return _validator.Check();
		}
		catch (Exception ex)
		{
			// The detail is logged internally and is never returned to the caller.
			_logger.LogWarning(ex, "The secrets key hierarchy could not be checked.");
			// A failure is reported as not initialised, which callers treat like any other locked
			// answer until the next recheck.
			return KeyHierarchyStatus.NotInitialised(1);
		}
	}
}
