/*
 * Parses OpenSSH private-key text into a Chilkat SshKey, setting the passphrase first and only
 * when one is given.
 */
using Chilkat;

namespace Pelrobex.Utils.FTP
{
  public static class SshKeyLoader
  {
    public static SshKey Load(string privateKey, string password)
    {
      var sshKey = new SshKey();
      
      if (!string.IsNullOrEmpty(password))
      {
        sshKey.Password = password;
      }

      ChilkatErrorHandler.HandleChilkatResult(sshKey.FromOpenSshPrivateKey(privateKey), sshKey);

      return sshKey;
    }
  }
}
