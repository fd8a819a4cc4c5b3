using System.Collections.Generic;

namespace Pelrobex.Utils.Cryptography {
  /// <summary>
  /// Service providing access to the Auth Server credentials
  /// </summary>
  public interface IAuthServerCredentials {
    /// <summary>
    /// Gets the certificate used to verify signatures from the Auth Server
    /// </summary>
    byte[] AuthSigningCertificate { get; }
    /// <summary>
    /// Gets the certificate used to encrypt a payload for the Auth Server
    /// </summary>
    byte[] AuthEncryptionCertificate { get; }
    /// <summary>
    /// Gets the client secret used by the server to access the Auth Server
    /// </summary>
    /// <returns>Decrypted client secret</returns>
    string GetClientSecret();
    /// <summary>
    /// Updates client secrets used by server to connect to Auth Server.
    /// </summary>
    /// <param name="clientSecrets">Contains both the client ID and secret</param>
    bool UpdateClientSecret(Dictionary<string, string> clientSecrets);
  }
}
