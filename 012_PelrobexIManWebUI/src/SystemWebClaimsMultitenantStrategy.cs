/*
 * Identifies the Autofac tenant from the user's DataKey claim, parsed as an integer. The result is
 * cached in a static AsyncLocal, so it is captured once per async flow and then reused.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using Autofac.Multitenant;

namespace Pelrobex.IManWebUI
{
  public class SystemWebClaimsMultitenantStrategy : ITenantIdentificationStrategy
  {
    private static readonly AsyncLocal<int?> _tenantId = new AsyncLocal<int?>();
    private const string DATA_KEY_CLAIM_TYPE = "DataKey";

    private readonly IHttpContextUserAccessor _httpContextUserAccessor;

    public SystemWebClaimsMultitenantStrategy(IHttpContextUserAccessor httpContextUserAccessor)
    {
      _httpContextUserAccessor = httpContextUserAccessor;
    }

    public bool TryIdentifyTenant(out object tenantId)
    {
      // Only a missing value triggers a capture, so a null result is retried on the next call,
      // while a captured 0 stays cached.
      if (!_tenantId.Value.HasValue)
      {
        _tenantId.Value = CaptureTenantId(_httpContextUserAccessor);
      }

      // Zero is treated the same as no tenant.
      if (_tenantId.Value == null || _tenantId.Value == 0)
      {
        tenantId = null;
        return false;
      }

      tenantId = _tenantId.Value.Value;
      return true;
    }

    private static int? CaptureTenantId(IHttpContextUserAccessor httpContextUserAccessor)
    {
      var claimsPrincipal = httpContextUserAccessor.GetUser();
      if (claimsPrincipal == null)
      {
        return null;
      }

      // SingleOrDefault throws if the user has more than one DataKey claim.
      var dataKeyClaim = claimsPrincipal.Claims.SingleOrDefault(c => c.Type == DATA_KEY_CLAIM_TYPE)?.Value;
      if (string.IsNullOrEmpty(dataKeyClaim))
      {
        return null;
      }

      // Trailing dots are removed before parsing, so "42." gives 42; a non-numeric value gives no
      // tenant.
      if (!int.TryParse(dataKeyClaim.TrimEnd('.'), out int dataKeyId))
      {
        return null;
      }

      return dataKeyId;
    }
  }
}
