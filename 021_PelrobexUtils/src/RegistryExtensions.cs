using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Thin wrappers over advapi32 registry calls that take raw handles. Handles from GetKey are
    /// released with CloseKey.
    /// </summary>
    public class RegistryExtensions
    {
        public enum ExportKeyFormat
        {
            // Contains ALL sub-keys and values, can be recursive
            RegStandardFormat = 0x0001, // shall inherit security

            // Contains ALL sub-keys and values, can be recursive - must contain the security information
            RegLatestFormat = 0x0002, // shall inherit security

            // Contains ALL sub-keys and values, can be recursive
            RegNoCompression = 0x0004 // shall inherit security
        }

        public enum RestoreKeyFormat
        {
            // Disabling the lazy-flushing of a root key (HKEY_USERS or HKEY_LOCAL_MACHINE). Operation can fail otherwise
            RegForceRestore = 0x0008, // shall (not) inherit security

            // Entire registry hive (HKEY_LOCAL_MACHINE or HKEY_USERS) is volatile
            RegWholeHiveVolatile = 0x0001 // shall (not) inherit security
        }

        /// <summary>
        /// Predefined root key handles, passed directly as hKey.
        /// </summary>
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        private const int SePrivilegeEnabled = 0x00000002;
        private const int TokenQuery = 0x00000008;
        private const int TokenAdjustPrivileges = 0x00000020;

        private const uint FormatMessageFromSystem = 4096;    //Source: System.Runtime.InteropServices.Marshal

        private const string SeBackupName = "SeBackupPrivilege";
        private const string SeRestoreName = "SeRestorePrivilege";

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        private static extern int RegSaveKeyEx(
            UIntPtr hKey,
            String fileName,
            IntPtr lpSecurityAttributes,
            Int32 flags);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        private static extern int RegRestoreKey(
            UIntPtr hKey,
            String fileName,
            Int32 flags);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegDeleteTree(
            UIntPtr hKey,
            string lpSubkey
        );

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegCloseKey(UIntPtr hKey);

        [DllImport("advapi32.dll", EntryPoint = "AdjustTokenPrivileges", ExactSpelling = true, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AdjustTokenPrivileges(IntPtr htok, [MarshalAs(UnmanagedType.Bool)] bool disall,
            ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

        [DllImport("advapi32.dll", EntryPoint = "OpenProcessToken", ExactSpelling = true, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool LookupPrivilegeValue(string host, string name,
            ref long pluid);

        /// <summary>
        /// Pack = 1 keeps the LUID at offset 4, matching a one-entry TOKEN_PRIVILEGES: count,
        /// 8-byte LUID, attributes, 16 bytes in all. Default packing would move the LUID to offset
        /// 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        private const int KEY_READ = 0x20019;
        private const int KEY_WRITE = 0x20006;
        private const int KEY_QUERY_VALUE = 0x0001;
        private const int KEY_SET_VALUE = 0x0002;
        private const int KEY_ENUMERATE_SUB_KEYS = 0x0008;
        private const int KEY_ALL_ACCESS = 0xf003f;
        private const int KEY_WOW64_64KEY = 0x0100;
        private const int KEY_WOW64_32KEY = 0x0200;


        private const int REG_NONE = 0;            // No value type
        private const int REG_SZ = 1;            // Unicode nulll terminated string
        private const int REG_EXPAND_SZ = 2;            // Unicode nulll terminated string

        // (win32 maps to registry version of nulll terminated string)
        private const int REG_BINARY = 3;            // Free form binary
        private const int REG_DWORD = 4;            // 32-bit number
        private const int REG_DWORD_BIG_ENDIAN = 5;            // 32-bit number
        private const int REG_LINK = 6;            // Symbolic Link (nulll terminated Unicode ("%%" registry
                                               // path)
        private const int REG_MULTI_SZ = 7;            // nulll terminated string pointing to next string
                                               // then double nulll
        private const int REG_RESOURCE_LIST = 8;            // Resource list in the resource map
        private const int REG_FULL_RESOURCE_DESCRIPTOR = 9;    // Resource list in the hardware description
        private const int REG_RESOURCE_REQUIREMENTS_LIST = 10;
        private const int REG_QWORD = 11;                   // 64-bit number

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegQueryValueEx(UIntPtr hKey, [In] String lpValueName, IntPtr lpReserved, out int lpType, [Out] Byte[] lpData, ref int lpcbData);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegOpenKeyEx(UIntPtr hKey, String subKey, Int32 ulOptions, Int32 samDesired, out UIntPtr hkResult);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, [Out] StringBuilder lpBuffer, uint nSize, string[] arguments);

        public static UIntPtr GetKey(UIntPtr hive, String registryPath, bool access64BitRegistry)
        {
            UIntPtr hkey = UIntPtr.Zero;
            // The WOW64 flag selects the 64-bit or 32-bit view explicitly, so the result does not
            // depend on the bitness of this process. The key is opened for reading only.
            var flags = KEY_READ | (access64BitRegistry ? KEY_WOW64_64KEY : KEY_WOW64_32KEY);
            var result = RegOpenKeyEx(hive, registryPath, 0, flags, out hkey);

            if (result != 0)
            {
                throw new Win32Exception(result, String.Format(UtilsWindowsRsrc.REG_EXT_COULD_NOT_OPEN_KEY, registryPath));
            }
            return hkey;
        }

        /// <summary>
        /// Queries a value in a given registry key.
        /// Key must have been opened with QUERY_VALUE rights.
        /// win32 equivalent: RegQueryValueEx
        /// </summary>
        /// <param name="value">nulll to retrieve the key's default value</param>
        public static object RegQueryValue(UIntPtr key, String value)
        {
            int result;
            //receive buffer
            int type = 0;
            // Starts at 65000 bytes. On 234 (ERROR_MORE_DATA) the buffer doubles: 65000, 130000,
            // 260000, and so on. realCount is reset on each retry because the call overwrites it.
            int count = 65000;
            int realCount = count;
            var data = new byte[count];

            //data buffer was too small, increase buffer to 
            //twice the size and try again. keep trying till 
            //result is no longer ERROR_MORE_DATA
            while ((result = RegQueryValueEx(key, value, IntPtr.Zero, out type, data, ref realCount)) == 234)
            {
                count *= 2;
                realCount = count;
                data = new byte[count];
            }

            //couldn't find registry value
            if (result == 2)
            {
                throw new Win32Exception(result, String.Format(UtilsWindowsRsrc.REG_EXT_REG_VAL_NOT_EXISTS, value));
            }

            //an error occured
            else if (result != 0)
            {
                throw new Win32Exception(result, String.Format(UtilsWindowsRsrc.REG_EXT_REG_VAL_ERROR, value));
            }

            //call was successful.
            else
            {
                //convert the data to appropriate .net datatype and return it
                switch (type)
                {
                    case REG_NONE:
                    case REG_BINARY:
                        return data;

                    // Little-endian DWORD built from the first four bytes and returned as a boxed
                    // int. Bytes 01 02 00 00 give 0x0201 = 513.
                    case REG_DWORD:
                        return
                            data[0] |
                            (data[1] << 8) |
                            (data[2] << 16) |
                            (data[3] << 24);

                    // The same bytes read in reverse order. Bytes 00 00 02 01 give 513.
                    case REG_DWORD_BIG_ENDIAN:
                        return
                            data[3] |
                            (data[2] << 8) |
                            (data[1] << 16) |
                            (data[0] << 24);

                    case REG_QWORD:
                        uint lodword = (
                            (uint)data[0] |
                            ((uint)data[1] << 8) |
                            ((uint)data[2] << 16) |
                            ((uint)data[3] << 24)
                            );

                        uint hidword = (
                            (uint)data[4] |
                            ((uint)data[5] << 8) |
                            ((uint)data[6] << 16) |
                            ((uint)data[7] << 24)
                            );

                        // The high dword is shifted by 32 (0x20) and combined with the low dword.
                        // Bytes 01 00 00 00 01 00 00 00 give 0x100000001 = 4294967297.
                        return (long)((((ulong)hidword) << 0x20) | lodword);

                    case REG_SZ:
                        // Decodes only the byte count the call reported, not the whole buffer.
                        return Encoding.Unicode.GetString(data, 0, realCount).TrimEnd('\0');

                    case REG_EXPAND_SZ:
                        // References such as %SystemRoot% are expanded with this process's
                        // environment.
                        return Environment.ExpandEnvironmentVariables(
                            Encoding.Unicode.GetString(data, 0, realCount).TrimEnd('\0'));

                    case REG_MULTI_SZ:
                        string stringData = Encoding.Unicode.GetString(data, 0, realCount);
                        List<String> strList = new List<String>();
                        int pos1 = 0;
                        int pos2 = stringData.IndexOf('\0', pos1);

                        // Splits on NUL and stops at the first empty entry, which ends the list.
                        // "a\0b\0\0" yields ["a", "b"]. An empty entry in the middle also ends the
                        // list.
                        while (pos2 > pos1)
                        {
                            strList.Add(stringData.Substring(pos1, pos2 - pos1));
                            pos1 = pos2 + 1;
                            pos2 = stringData.IndexOf('\0', pos1);
                        }

                        return strList.ToArray();

                    default:
                        // Other types, such as REG_LINK, are rejected.
                        throw new NotSupportedException();
                }


            }
        }

        /// <summary>
        /// Saves a copy of a given registry key to a file.
        /// Key must have been opened with QUERY_VALUE rights.
        /// 
        /// To successfully invoke this method, caller must have SE_BACKUP_NAME privilege enabled 
        /// (see AdjustTokenPrivileges). 
        /// 
        /// win32: RegSaveKeyEx
        /// </summary>
        /// <param name="overrideFile">If <c>true</c>, the file will be deleted if it exists, otherwise IOException will be raised with the information that the file already exists</param>
        public static void BackupRegKeyToFile(UIntPtr hKey, String fileName, ExportKeyFormat flags, bool overrideFile)
        {
            try
            {
                // The file is cleared before saving because RegSaveKeyEx fails when the file
                // already exists.
                DeleteExistingFile(fileName, overrideFile);
                // The privilege is enabled in the process token on every call. The adjustment
                // result is not checked, so a missing privilege shows up as the RegSaveKeyEx
                // error.
                SetPrivileges(new[] { SeBackupName });
                var result = RegSaveKeyEx(hKey, fileName, IntPtr.Zero, (int)flags);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
            }
            catch (Win32Exception)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    String.Format(UtilsWindowsRsrc.REG_EXT_FAILED_TO_EXPORT, Environment.NewLine, hKey), ex);
            }
        }

        private static void DeleteExistingFile(String fileName, bool overrideFile)
        {
            if (File.Exists(fileName))
            {
                if (overrideFile)
                {
                    File.Delete(fileName);
                }
                else
                {
                    throw new IOException(
                        String.Format(
                            UtilsWindowsRsrc.REG_EXT_EXPORT_FILE_ALREADY_EXISTS,
                            fileName));
                }
            }
        }

        /// <summary>
        /// Restores a given registry key from a save file. The target key must exist and
        /// current user must have KEY_ALL_ACCESS rights to it.
        /// 
        /// To successfully invoke this method, caller must have SE_RESTORE_NAME and SE_BACKUP_NAME privileges
        /// enabled (see AdjustTokenPrivileges). 
        /// win32: [RegRestoreKey](http://msdn.microsoft.com/en-us/library/windows/desktop/ms724900(v=vs.85).aspx)
        /// </summary>
        public static void RestoreRegKeyFromFile(UIntPtr hKey, String fileName, RestoreKeyFormat flags)
        {
            try
            {
                //privilege is needed for restoring both volatile and non-volatile keys
                SetPrivileges(new[] { SeBackupName, SeRestoreName });

                var result = RegRestoreKey(hKey, fileName, (int)flags);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
            }
            catch (Win32Exception)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    String.Format(UtilsWindowsRsrc.REG_EXT_FAILED_TO_RESTORE, Environment.NewLine, hKey), ex);
            }
        }

        public static void DeleteKey(UIntPtr hKey, String subKey)
        {
            // Deletes the subkey with all its subkeys and values. A null subKey removes the
            // contents of hKey itself.
            var result = RegDeleteTree(hKey, subKey);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
        }

        public static void CloseKey(UIntPtr hKey)
        {
            RegCloseKey(hKey);
        }

        /// <summary>
        /// Opens the token once per privilege and enables one privilege at a time, because the
        /// struct holds a single entry. Failures to open, look up or adjust are ignored.
        /// </summary>
        private static void SetPrivileges(IEnumerable<String> lookupPrivilegeValues)
        {
            if (lookupPrivilegeValues == null) { throw new ArgumentNullException("lookupPrivilegeValues"); }

            foreach (var privilege in lookupPrivilegeValues)
            {
                IntPtr processHandle = Process.GetCurrentProcess().Handle;
                IntPtr tokenHandle = IntPtr.Zero;
                if (OpenProcessToken(processHandle, TokenAdjustPrivileges | TokenQuery, ref tokenHandle))
                {
                    TokPriv1Luid tokenPrivileges;
                    tokenPrivileges.Count = 1;
                    tokenPrivileges.Luid = 0;
                    tokenPrivileges.Attr = SePrivilegeEnabled;

                    if (LookupPrivilegeValue(null, privilege, ref tokenPrivileges.Luid))
                    {
                        AdjustTokenPrivileges(tokenHandle, false, ref tokenPrivileges, 0, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
        }

        private static StringBuilder RetrieveErrorMessage(Int32 errorCode)
        {
            // The capacity and nSize must stay equal, because nSize tells the call how many
            // characters it may write.
            StringBuilder lpMsgBuf = new StringBuilder(101);

            FormatMessage(
                FormatMessageFromSystem,
                IntPtr.Zero,
                (uint)errorCode,
                0, //languages: best language will be used
                lpMsgBuf,
                101,
                null
            );

            return lpMsgBuf;
        }
    }
}
