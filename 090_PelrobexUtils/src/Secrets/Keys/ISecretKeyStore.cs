using System.Collections.Generic;

namespace Pelrobex.Utils.Secrets.Keys {
  /// <summary>Key lifecycle states.</summary>
  public enum SecretKeyState { Retired, Active, Pending }

  /// <summary>
  /// Store of the secret keys behind the "v1." envelope, scoped by tenant.
  /// </summary>
  public interface ISecretKeyStore {
    /// <summary>Active key for a tenant and scope.</summary>
    SecretKeyRecord GetActive(int tenantId, string scope);

    /// <summary>Every active key for a tenant across all scopes.</summary>
    IReadOnlyList<SecretKeyRecord> GetActiveAll(int tenantId);

    /// <summary>Key by keyRef - the decrypt path, so envelopes stay decryptable after rotation.</summary>
    SecretKeyRecord GetByRef(uint keyRef);

    /// <summary>Every key regardless of tenant or state.</summary>
    IReadOnlyList<SecretKeyRecord> GetAll();

    /// <summary>Adds a key and returns its keyRef.</summary>
    uint Add(SecretKeyRecord record);

    /// <summary>Updates a key.</summary>
    void Update(SecretKeyRecord record);
  }
}
