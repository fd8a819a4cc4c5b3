using System.Collections.Concurrent;

namespace Pelrobex.InternalServices.Integration.Controllers;

/// <summary>
/// Serialises the mutating requests of one designer per tenant and user: read-modify-write
/// sequences against the single loaded-definition slot must not interleave.
/// </summary>
public class LoadedDefinitionRequestGate
{
	private readonly ConcurrentDictionary<string, SemaphoreSlim> _gates = new();

	public SemaphoreSlim For(int tenantId, string userId)
	{
		// The key joins tenant id and user id with "|", e.g. tenant 7 and user "u1" give "7|u1".
		// Entries are never removed, so one semaphore per pair lives for the life of this object.
		return _gates.GetOrAdd($"{tenantId}|{userId}", _ => new SemaphoreSlim(1, 1));
	}
}
