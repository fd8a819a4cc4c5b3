using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
  /// <summary>
  /// The sysopts read/write seam: secret values in the application's preferences table are
  /// encrypted in place. Each secret column's context is formed here, and the preference
  /// readers and writers go through this class.
  /// </summary>
  /// <remarks>
  /// Null or empty values pass through unchanged; a stored BLOB that is not an envelope is
  /// legacy plaintext and is returned as it is.
  /// </remarks>
  public sealed class SysOptsSecrets
  {
    /// <summary>The sysopts table.</summary>
    public const string TABLE = "SYSOPTS";

    /// <summary>OPTION of the API auth client secrets list.</summary>
    public const string API_AUTH_CLIENT_SECRETS = "APIAUTHCLIENTSECRETS";

    /// <summary>OPTION of the authentication token signing certificate (BLOB).</summary>
    public const string AUTH_SIGNING_CERTIFICATE = "AUTHSIGNINGCERTIFICATE";

    /// <summary>OPTION of the authentication token encryption certificate (BLOB).</summary>
    public const string AUTH_ENCRYPTION_CERTIFICATE = "AUTHENCRYPTIONCERTIFICATE";

    /// <summary>The protector.</summary>
    private readonly ISecretProtector _protector;

    /// <param name="protector">The tenant-bound protector.</param>
    public SysOptsSecrets(ISecretProtector protector)
    {
      _protector = protector ?? throw new System.ArgumentNullException(nameof(protector));
    }

    /// <summary>Reads a secret string through the protector.</summary>
    /// <param name="stored">The stored column value (possibly null or an envelope or plaintext).</param>
    /// <param name="column">The sysopts OPTION, used only to form the SecretContext.</param>
    /// <returns>The plain secret string, or the stored value unchanged when there was no secret.</returns>
    public string ReadString(string stored, string column)
    {
      // A null or empty value is returned as it is, so an unset option never reaches the
      // protector.
      if (string.IsNullOrEmpty(stored))
        return stored;
      // Unlike ReadBytes, strings get no envelope test here; any legacy plaintext handling for
      // strings is left to the protector.
      return _protector.Unprotect(stored, Context(column));
    }

    /// <summary>Protects a secret string for writing back to its column.</summary>
    /// <param name="plainText">The plain secret; null or empty passes through unchanged.</param>
    /// <param name="column">The sysopts OPTION, used only to form the SecretContext.</param>
    /// <returns>The string to store: the protected value, or the input when there was no secret.</returns>
    public string WriteString(string plainText, string column)
    {
      // Empty input is stored as given, so writing an empty option never produces an envelope.
      if (string.IsNullOrEmpty(plainText))
        return plainText;
      return _protector.Protect(plainText, Context(column));
    }

    /// <summary>Reads a secret BLOB: an enveloped value is unprotected, anything else is legacy plaintext.</summary>
    /// <param name="stored">The stored column value (possibly null, an envelope, or plaintext).</param>
    /// <param name="column">The sysopts OPTION, used only to form the SecretContext.</param>
    /// <returns>The plain secret bytes, or the stored value unchanged when there was no secret.</returns>
    public byte[] ReadBytes(byte[] stored, string column)
    {
      // Only BLOBs recognised as envelopes are unprotected; any other bytes are legacy plaintext
      // and pass through, so a value stored before encryption still reads.
      if (stored == null || stored.Length == 0 || !SecretEnvelope.IsEnvelope(stored))
        return stored;
      return _protector.UnprotectBytes(stored, Context(column));
    }

    /// <summary>Protects a secret BLOB for writing back to its column.</summary>
    /// <param name="plainText">The plain secret; null or empty passes through unchanged.</param>
    /// <param name="column">The sysopts OPTION, used only to form the SecretContext.</param>
    /// <returns>The bytes to store: an envelope, or the input when there was no secret.</returns>
    public byte[] WriteBytes(byte[] plainText, string column)
    {
      if (plainText == null || plainText.Length == 0)
        return plainText;
      return _protector.ProtectBytes(plainText, Context(column));
    }

    /// <summary>The SecretContext for one sysopts secret column (tenant 1).</summary>
    private static SecretContext Context(string column)
    {
      // Tenant 1 and the table name are fixed, so the context differs only by OPTION; a value
      // protected under one OPTION is read with that same OPTION.
      return SecretContext.ForColumn(1, TABLE, column);
    }
  }
}
