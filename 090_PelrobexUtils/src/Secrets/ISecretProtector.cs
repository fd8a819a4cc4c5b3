using System.Collections.Generic;

namespace Pelrobex.Utils.Secrets {
  /// <summary>
  /// Protects and unprotects stored secrets.
  /// </summary>
  public interface ISecretProtector {
    /// <summary>
    /// Protects text into the storage form for the context.
    /// </summary>
    string Protect(string plainText, SecretContext context);

    /// <summary>
    /// Unprotects a storage string.
    /// </summary>
    string Unprotect(string envelope, SecretContext context);

    /// <summary>Protects arbitrary bytes.</summary>
    byte[] ProtectBytes(byte[] plainText, SecretContext context);

    /// <summary>Unprotects protected bytes.</summary>
    byte[] UnprotectBytes(byte[] envelope, SecretContext context);

    /// <summary>
    /// Unprotects many values in one call.
    /// </summary>
    IReadOnlyList<string> UnprotectBatch(IReadOnlyList<ProtectedValue> values);
  }

  /// <summary>Which kind of owner a secret attribute belongs to.</summary>
  public enum SecretAttributeScope { IOController, TaskOption }

  /// <summary>Where the value lives: selects the storage form.</summary>
  public enum SecretContextKind { Column, FileAttribute }

  /// <summary>Kind of payload dictionary.</summary>
  public enum SecretDictionaryKind { Headers, Body, Json }
}
