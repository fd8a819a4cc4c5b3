/*
 * Represents a Windows account as a domain and user name, or as a UPN, and builds the login
 * strings that the configuration steps pass to Windows. Parse splits a string into its parts.
 * QualifiedLogin, GetNTLogon and GetResolvedName join the parts again, each in its own form. A
 * domain counts as local when it is empty, "." or the machine name.
 */
using System;
using System.Security.Principal;
using System.DirectoryServices;

namespace Pelrobex.Utils.Security
{
	public class UserIdentity
	{
		public string Domain { get; set; }

		private const string LOCAL_DOMAIN = ".";
		private const char DOMAIN_SEPARATOR = '\\';

		public bool LocalDomain 
		{
			get { return IsDomainLocal(Domain); }
		}

		public string UserName { get; set; }
		public string FullName { get; set; }
		public string Password { get; set; }
		public bool IsUPN { get; private set; }

		public string QualifiedLogin
		{
			get
			{
				if (IsUPN)
				{
					return UserName;
				}

				// Local accounts are qualified with the machine name. For example, Parse("svc")
				// gives domain "." and a QualifiedLogin of MACHINE\svc. A UPN is returned
				// unchanged.
				return LocalDomain ? Environment.MachineName + "\\" + UserName : Domain + "\\" + UserName;
			}
		}

		public string GetResolvedName()
		{
			DirectoryEntry userEntry = UserAccount.UserDirectoryEntry(this);
			return (LocalDomain ? Environment.MachineName : Domain.ToUpper()) + "\\" + userEntry.Name;
		}

		public bool Equals(UserIdentity value)
		{
			// User names are compared case-sensitively, and any two local domain forms count as
			// equal. So .\svc equals MACHINE\svc.
			return UserName == value.UserName && (Domain == value.Domain || (IsDomainLocal(Domain) && IsDomainLocal(value.Domain)));
		}

		public string GetNTLogon()
		{
			// Unlike QualifiedLogin, this keeps "." as it is, so Parse("svc") gives .\svc here. A
			// UPN has an empty domain and gives the bare name.
			return string.IsNullOrEmpty(Domain) ? UserName : Domain + "\\" + UserName;
		}

		/// <summary>
		/// Resolve domain\user into a UserIdentity object.
		/// </summary>
		/// <param name="qualifiedUserName">Domain\User</param>
		public static UserIdentity Parse(string qualifiedUserName)
		{
			UserIdentity user = new UserIdentity();

			if (IsUPNFormat(qualifiedUserName))
			{
				user.UserName = qualifiedUserName;
				user.IsUPN = true;
				user.Domain = string.Empty;
			}
			else
			{
				user.IsUPN = false;
				// Any name containing @ has already been taken as a UPN. Only the first backslash
				// splits the rest, so a\b\c gives domain a and user b\c.
				int loginSeparator = qualifiedUserName.IndexOf(DOMAIN_SEPARATOR);
				if (loginSeparator == -1)
				{
					user.Domain = LOCAL_DOMAIN;
					user.UserName = qualifiedUserName;
				}
				else
				{
					user.Domain = qualifiedUserName.Substring(0, loginSeparator);
					user.UserName = qualifiedUserName.Substring(loginSeparator + 1);
				}
			}

			return user;
		}

		private static bool IsDomainLocal(string domain)
		{
			return string.IsNullOrEmpty(domain) || domain == LOCAL_DOMAIN || Environment.MachineName == domain;
		}

		private static bool IsUPNFormat(string userName)
		{
			return userName.Contains("@");
		}
	}
}
