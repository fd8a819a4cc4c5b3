using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Pelrobex.Utils.Configuration;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Secrets;

namespace Pelrobex.Utils.Windows.Configuration
{
	/// <summary>
	/// Gives the IMan account read access to the private key file of the HTTPS certificate, and
	/// can put the key's default access back: Administrators full control, Authenticated Users
	/// read.
	/// </summary>
	public class CertificatePermission : IPermissionConfiguration
	{
		private const string WEB_HOSTING_STORE = "WebHosting";
		/// <summary>
		/// The certificate looked for when the configuration names none.
		/// </summary>
		private const string HTTPS_FRIENDLY_NAME = "PelrobexHttpsCertificate";
		private const FileSystemRights PERMISSION = FileSystemRights.Read;

		private readonly ConfigurationServices _configurationServices;
		private readonly string _storeName;
		private readonly string _administrators;
		private readonly string _readers;
		private X509Certificate2 _certificate;
		private UserIdentity _newLogon;
		private UserIdentity _oldLogon;

		/// <summary>
		/// A null account stands for BUILTIN\Administrators or Authenticated Users.
		/// </summary>
		public CertificatePermission(X509Certificate2 certificate, string administrators, string readers)
			: this(null, certificate, null, administrators, readers)
		{
		}

		/// <summary>
		/// Without a certificate, the one the configuration names (by subject), or else the one
		/// with the HTTPS friendly name, is read from the local machine store storeName (null:
		/// WebHosting).
		/// </summary>
		public CertificatePermission(ConfigurationServices configurationServices, X509Certificate2 certificate, string storeName, string administrators, string readers)
		{
			_configurationServices = configurationServices;
			_certificate = certificate;
			_storeName = storeName ?? WEB_HOSTING_STORE;
			_administrators = administrators;
			_readers = readers;
		}

		public bool IsDefaultUser { get { throw new NotSupportedException(); } }
		public UserIdentity CurrentUser { get { throw new NotSupportedException(); } }

		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			if (!CheckCertificate(message))
				return;

			string keyFile = PrivateKeyFile;
			// As for folders, the old account's entry is removed only when it has one, and only
			// then is it put back by Rollback.
			if (oldLogon != null && RemoveAccess(keyFile, oldLogon.QualifiedLogin))
				_oldLogon = oldLogon;

			AddAccess(keyFile, new NTAccount(newLogon.QualifiedLogin), PERMISSION);
			_newLogon = newLogon;

			message.Add(new SecurityChangeResult() { Message = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_ADD, PERMISSION, keyFile) });
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			if (_newLogon == null && _oldLogon == null)
				return;

			string keyFile = PrivateKeyFile;
			if (_newLogon != null)
				RemoveAccess(keyFile, _newLogon.QualifiedLogin);

			if (_oldLogon != null)
			{
				AddAccess(keyFile, new NTAccount(_oldLogon.QualifiedLogin), PERMISSION);
				message.Add(new SecurityChangeResult() { Message = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_RESTORE, PERMISSION, keyFile) });
			}
		}

		public void PostConfig(List<SecurityChangeResult> message) { }

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			if (oldLogon == null || !CheckCertificate(messages))
				return;

			string keyFile = PrivateKeyFile;
			RemoveAccess(keyFile, oldLogon.QualifiedLogin);
			messages.Add(new SecurityChangeResult() { Message = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_REMOVE, PERMISSION, keyFile) });
		}

		/// <summary>
		/// Replaces every entry on the private key: inheritance is cut and only the two default
		/// entries stay.
		/// </summary>
		public void ResetHttpsDefaultPermissions()
		{
			FileInfo keyFile = new FileInfo(PrivateKeyFile);
			FileSecurity security = new FileSecurity();
			security.SetAccessRuleProtection(true, false);
			security.AddAccessRule(new FileSystemAccessRule(Account(_administrators, WellKnownSidType.BuiltinAdministratorsSid), FileSystemRights.FullControl, AccessControlType.Allow));
			security.AddAccessRule(new FileSystemAccessRule(Account(_readers, WellKnownSidType.AuthenticatedUserSid), FileSystemRights.Read, AccessControlType.Allow));
			keyFile.SetAccessControl(security);
		}

		private X509Certificate2 Certificate
		{
			get
			{
				if (_certificate == null)
				{
					using (MachineCertificateStore store = MachineCertificateStore.Open(_storeName, OpenFlags.ReadOnly))
					{
						string name = CertificateName;
						_certificate = (name != null
							? store.Certificates.Find(X509FindType.FindBySubjectName, name, false).Cast<X509Certificate2>()
							: store.Certificates.Cast<X509Certificate2>().Where(c => store.FriendlyName(c) == HTTPS_FRIENDLY_NAME))
							.FirstOrDefault(c => c.HasPrivateKey);
					}
				}
				return _certificate;
			}
		}

		private string CertificateName
		{
			get
			{
				var configuration = _configurationServices?.ConfigurationProvider;
				return configuration != null && configuration.IsHttpsCertificateNameExist ? configuration.HttpsCertificateName : null;
			}
		}

		/// <summary>
		/// CNG keys are kept under Crypto\Keys, CryptoAPI keys under Crypto\RSA\MachineKeys.
		/// </summary>
		private string PrivateKeyFile
		{
			get
			{
				X509Certificate2 certificate = Certificate ?? throw new InvalidOperationException(string.Format(UtilsWindowsRsrc.CONFIG_MISSING_HTTPS_CERT, CertificateName ?? HTTPS_FRIENDLY_NAME));
				string crypto = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "Crypto");
				using (RSA rsa = certificate.GetRSAPrivateKey())
				{
					if (rsa is RSACng cng)
						return Path.Combine(crypto, "Keys", cng.Key.UniqueName);

					return Path.Combine(crypto, "RSA", "MachineKeys", ((RSACryptoServiceProvider)rsa).CspKeyContainerInfo.UniqueKeyContainerName);
				}
			}
		}

		private bool CheckCertificate(List<SecurityChangeResult> messages)
		{
			if (Certificate != null)
				return true;

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_MISSING_HTTPS_CERT, CertificateName ?? HTTPS_FRIENDLY_NAME);
			messages.Add(new SecurityChangeResult() { ChangeResultStatus = SecurityChangeResultStatus.Warning, Message = msg });
			return false;
		}

		private static IdentityReference Account(string name, WellKnownSidType defaultSid)
		{
			return name != null ? (IdentityReference)new NTAccount(name) : new SecurityIdentifier(defaultSid, null);
		}

		private static void AddAccess(string keyFile, IdentityReference account, FileSystemRights rights)
		{
			FileInfo file = new FileInfo(keyFile);
			FileSecurity security = file.GetAccessControl();
			AclCanonicalizer.EnsureCanonical(security);
			security.AddAccessRule(new FileSystemAccessRule(account, rights, AccessControlType.Allow));
			file.SetAccessControl(security);
		}

		/// <summary>
		/// False when the account had no explicit entry to remove.
		/// </summary>
		private static bool RemoveAccess(string keyFile, string account)
		{
			FileInfo file = new FileInfo(keyFile);
			FileSecurity security = file.GetAccessControl();
			AclCanonicalizer.EnsureCanonical(security);
			NTAccount identity = new NTAccount(account);
			bool held = security.GetAccessRules(true, false, typeof(NTAccount)).Cast<FileSystemAccessRule>()
				.Any(r => r.AccessControlType == AccessControlType.Allow && r.IdentityReference.Equals(identity));
			if (held)
			{
				security.PurgeAccessRules(identity);
				file.SetAccessControl(security);
			}
			return held;
		}
	}
}
