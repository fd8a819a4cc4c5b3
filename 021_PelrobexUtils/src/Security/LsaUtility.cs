/*
 * Each public call opens the local LSA policy, turns the account name into a binary SID, makes one
 * LSA call and closes the policy handle in a finally block. Any nonzero NTSTATUS is mapped to a
 * Win32 error code and thrown as Win32Exception. The one exception is CheckRight, which reports an
 * account that holds no rights as lacking the right.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// Reads, grants and removes account rights ("SeServiceLogonRight", for example) in the local
	/// security policy through the LSA API.
	/// </summary>
	public static class LsaUtility
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct LSA_UNICODE_STRING
		{
			/// <summary>
			/// Both lengths are in bytes, not characters, and Length excludes the terminating null.
			/// </summary>
			public ushort Length;
			public ushort MaximumLength;
			public IntPtr Buffer;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct LSA_OBJECT_ATTRIBUTES
		{
			public int Length;
			public IntPtr RootDirectory;
			public IntPtr ObjectName;
			public uint Attributes;
			public IntPtr SecurityDescriptor;
			public IntPtr SecurityQualityOfService;
		}

		/// <summary>
		/// Both access rights are requested together when the policy is opened, whichever operation
		/// follows.
		/// </summary>
		private const int POLICY_LOOKUP_NAMES = 0x00000800;
		private const int POLICY_CREATE_ACCOUNT = 0x00000010;
		/// <summary>
		/// Returned by LsaEnumerateAccountRights for an account that holds no rights at all.
		/// </summary>
		private const uint STATUS_OBJECT_NAME_NOT_FOUND = 0xC0000034;

		[DllImport("advapi32.dll")]
		private static extern uint LsaOpenPolicy(IntPtr systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

		[DllImport("advapi32.dll")]
		private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, uint countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaRemoveAccountRights(IntPtr policyHandle, byte[] accountSid, bool allRights, LSA_UNICODE_STRING[] userRights, uint countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaEnumerateAccountRights(IntPtr policyHandle, byte[] accountSid, out IntPtr userRights, out uint countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaFreeMemory(IntPtr buffer);

		[DllImport("advapi32.dll")]
		private static extern uint LsaClose(IntPtr policyHandle);

		[DllImport("advapi32.dll")]
		private static extern int LsaNtStatusToWinError(uint status);

		public static bool CheckRight(string account, string right)
		{
			IntPtr policy = OpenPolicy();
			try
			{
				// An account name that cannot be resolved throws from Sid before the LSA call; the
				// outer finally still closes the policy.
				uint status = LsaEnumerateAccountRights(policy, Sid(account), out IntPtr rights, out uint count);
				if (status == STATUS_OBJECT_NAME_NOT_FOUND)
					return false;
				Check(status);

				try
				{
					// The rights come back as a contiguous array of LSA_UNICODE_STRING, which is
					// stepped through by the struct's size.
					int size = Marshal.SizeOf(typeof(LSA_UNICODE_STRING));
					for (int i = 0; i < count; i++)
					{
						LSA_UNICODE_STRING held = (LSA_UNICODE_STRING)Marshal.PtrToStructure(new IntPtr(rights.ToInt64() + i * size), typeof(LSA_UNICODE_STRING));
						// Length is in bytes, so halving it gives the character count. The
						// comparison is exact and case-sensitive.
						if (Marshal.PtrToStringUni(held.Buffer, held.Length / 2) == right)
							return true;
					}
					return false;
				}
				finally
				{
					// LSA allocated this buffer; it is freed even when a match returns early.
					LsaFreeMemory(rights);
				}
			}
			finally
			{
				LsaClose(policy);
			}
		}

		/// <summary>
		/// remove true takes the right away from the account; false grants it.
		/// </summary>
		public static void SetRight(string account, string right, bool remove)
		{
			LSA_UNICODE_STRING[] rights = new LSA_UNICODE_STRING[1];
			rights[0].Buffer = Marshal.StringToHGlobalUni(right);
			// Two bytes per UTF-16 character: "SeServiceLogonRight" has 19 characters, which gives
			// 38, and MaximumLength is 40 to cover the terminating null.
			rights[0].Length = (ushort)(right.Length * 2);
			rights[0].MaximumLength = (ushort)(rights[0].Length + 2);

			IntPtr policy = OpenPolicy();
			try
			{
				byte[] sid = Sid(account);
				// With allRights false, removal takes away only the named right and leaves the
				// account's other rights.
				Check(remove ? LsaRemoveAccountRights(policy, sid, false, rights, 1) : LsaAddAccountRights(policy, sid, rights, 1));
			}
			finally
			{
				LsaClose(policy);
				// The string buffer is freed after the policy closes, also when Sid or the LSA
				// call throws.
				Marshal.FreeHGlobal(rights[0].Buffer);
			}
		}

		private static IntPtr OpenPolicy()
		{
			LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
			attributes.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));
			// A zero system name opens the policy of the local machine.
			Check(LsaOpenPolicy(IntPtr.Zero, ref attributes, POLICY_LOOKUP_NAMES | POLICY_CREATE_ACCOUNT, out IntPtr policy));
			return policy;
		}

		private static byte[] Sid(string account)
		{
			// NTAccount.Translate throws IdentityNotMappedException for a name it cannot resolve.
			SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier));
			byte[] binary = new byte[sid.BinaryLength];
			sid.GetBinaryForm(binary, 0);
			return binary;
		}

		private static void Check(uint status)
		{
			// Zero is success; any other status is thrown, warnings included.
			if (status != 0)
				throw new Win32Exception(LsaNtStatusToWinError(status));
		}
	}
}
