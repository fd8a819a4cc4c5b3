/*
 * Wraps file-system helpers behind an injected IFileSystem: deleting, free-space checks, name and
 * path validation, unique name generation and file comparison. Temp-file creation calls kernel32
 * directly, and its failure code is turned into text by GetLastFormattedError and GetErrorMessage.
 * GenerateFileName calls GenerateUniqueFileName only when the target already exists, then
 * validates the result. Failures come back as UtilException or InvalidFileNameException, with
 * messages from UtilsRsrc.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils
{
	public class FileUtil
	{
		/// <summary>
		/// At most five characters may run from the last duplicate marker to the end of the base
		/// name for the text after the marker to count as a counter.
		/// </summary>
		private  const int UNIQUIFIER_MARK_POSITION = 5;
		/// <summary>
		/// Divisor from bytes to whole megabytes; integer division drops the remainder.
		/// </summary>
		private const int FILE_WRAP_MEGA_BYTE_SZ = 1024 * 1024;	//1MB

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern uint GetTempFileName(string tmpPath, string prefix, uint uniqueIdOrZero, StringBuilder tmpFileName);

		// Formats a win32 error code into a readable message.
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, [MarshalAs(UnmanagedType.LPTStr)] ref string lpBuffer, int nSize, IntPtr[] Arguments);

		[DllImport("kernel32.dll")]
		private static extern uint GetLastError();

		public static void DeleteFile(IFileSystem fileSystem, string path)
		{
			try
			{
				fileSystem.File.Delete(path);
			}
			catch (Exception e)
			{
				throw new UtilException(string.Format(UtilsRsrc.FILE_UTIL_DELETE_FILE_EXCEPTION, path, Environment.NewLine, e.Message));
			}
		}

        public static string FileVersion(string filePath)
        {
            return FileVersionInfo.GetVersionInfo(filePath).FileVersion;
        }

		public static string GetTempFileName(string path, string prefix)
		{
			FileIOPermission fIOP = new FileIOPermission(FileIOPermissionAccess.Write, path);
			// Write access to the folder is demanded before the native call, so a missing
			// permission throws a SecurityException instead of reaching kernel32.
			fIOP.Demand();
			// 260 characters is MAX_PATH, the size of the buffer the native call writes the full
			// name into.
			StringBuilder tempFileName = new StringBuilder(260);
			// Zero means failure; passing 0 as the unique id makes the system choose the name and
			// create the empty file.
			if (GetTempFileName(path, prefix, 0, tempFileName) == 0)
			{
				string lastError = GetLastFormattedError(); 
				throw new UtilException(string.Format(UtilsRsrc.FILE_UTIL_CANNOT_CREATE_TEMP_FILE, path,
					Environment.NewLine, lastError));
			}
			return tempFileName.ToString();
		}

		public static long DriveFreeSpaceMB(IFileSystem fileSystem, string path)
		{
			// The path's root picks the drive; for example, 5,368,709,120 free bytes / 1,048,576
			// gives 5120.
			return fileSystem.DriveInfo.New(fileSystem.Path.GetPathRoot(path)).AvailableFreeSpace / FILE_WRAP_MEGA_BYTE_SZ;
		}

		public static bool FileNameIsValid(IFileSystem fileSystem, string fileName, bool throwOnInvalid)
		{
			// Only ArgumentException from the Path calls is caught, so invalid characters return
			// false even when throwOnInvalid is true.
			try
			{
				string directoryName = fileSystem.Path.GetDirectoryName(fileName);
				if (directoryName.IndexOfAny(fileSystem.Path.GetInvalidPathChars()) >= 0)
				{
					return false;
				}
				if (fileSystem.Path.GetFileName(fileName).IndexOfAny(fileSystem.Path.GetInvalidFileNameChars()) >= 0)
				{
					return false;
				}
				return true;
			}
			catch (ArgumentException e)
			{
				if (throwOnInvalid)
				{
					throw new InvalidFileNameException(string.Format(UtilsRsrc.INVALID_FILE_NAME, fileName, e.Message), e);
				}
				return false;
			}
		}

		public static bool IsValidPath(IFileSystem fileSystem, string path, bool exactPath = true)
		{
			try
			{
				// The full path is computed on both branches so that malformed input throws and
				// becomes false.
				var fullPath = fileSystem.Path.GetFullPath(path);
				if (exactPath)
				{
					// A relative path has an empty root, and a root made only of slashes trims to
					// empty, so both are rejected here.
					return !string.IsNullOrEmpty(fileSystem.Path.GetPathRoot(path).Trim('\\', '/')) &&
							fileSystem.Path.IsPathValid(fullPath);
				}

				return fileSystem.Path.IsPathValid(path);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static string GenerateFileName(IFileSystem fileSystem, string path, string fileName, bool generateUnique)
		{
			// The non-short-circuit & always runs File.Exists; the name is replaced only when the
			// file exists and generateUnique is true.
			if (fileSystem.File.Exists(fileSystem.Path.Combine(path, fileName)) & generateUnique)
			{
				fileName = GenerateUniqueFileName(fileSystem, path, fileName);
			}
			// Only the exception can stop this call, because the return value is discarded.
			FileNameIsValid(fileSystem, fileName, throwOnInvalid: true);
			return fileSystem.Path.Combine(path, fileName);
		}

		public static string GenerateUniqueFileName(IFileSystem fileSystem, string path, string fileName)
		{
			string retStr = string.Empty;
			string tempDupStr = fileSystem.Path.GetFileNameWithoutExtension(fileName);
			string extension = fileSystem.Path.GetExtension(fileName);
			int dupLastIndex = tempDupStr.LastIndexOf(GlobalResources.FILE_WRAP_DUP_FILE_MARKER);
			int tempDupLength = tempDupStr.Length;
			// A trailing counter is accepted only when the marker lies past index 1 and near the
			// end. For example, "report" followed by the marker and "3" has its tail stripped back
			// to "report".
			if (dupLastIndex > 1 &&
			    dupLastIndex < tempDupLength &&
			    tempDupLength - dupLastIndex <= UNIQUIFIER_MARK_POSITION)
			{
				int dupToAppend = 0;
				if (!int.TryParse(tempDupStr.Substring(dupLastIndex + 1), out dupToAppend))
				{
					// A non-numeric tail means the marker belongs to the real name, so nothing is
					// stripped.
					dupLastIndex = 0;
				}
			}
			else
			{
				dupLastIndex = 0;
			}
			// Zero serves as the "no counter" value, which the > 1 check keeps apart from a real
			// marker position.
			if (dupLastIndex != 0)
			{
				tempDupStr = tempDupStr.Substring(0, dupLastIndex);
			}
			int index = 0;
			// Counting restarts at 1. If the names with counters 1 and 2 already exist in path,
			// the result gets counter 3 and the original extension.
			do
			{
				index++;
				retStr = tempDupStr + GlobalResources.FILE_WRAP_DUP_FILE_MARKER + index + extension;
			} while (fileSystem.File.Exists(fileSystem.Path.Combine(path, retStr)));
			return retStr;
		}

		public static bool CompareBinary(IFileSystem fileSystem, string path1, string path2)
		{
			// The two streams are hashed with MD5 and the digests compared, so the result is equal
			// only when the digests match byte for byte.
			using (FileSystemStream stream1 = fileSystem.File.OpenRead(path1))
				using (FileSystemStream stream2 = fileSystem.File.OpenRead(path2))
				{
					byte[] firstHash;
					byte[] secondHash;

					using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
					{
						md5.ComputeHash(stream1);
						firstHash = md5.Hash;
					}

					using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
					{
						md5.ComputeHash(stream2);
						secondHash = md5.Hash;
					}

					int index = 0;
					for (index = 0; index < firstHash.Length; ++index)
					{
						if (firstHash[index] != secondHash[index])
						{
							break;
						}
					}

					// The loop leaves index at the first differing byte, or at the digest length
					// when every byte matched.
					if (index == firstHash.Length)
					{
						return true;
					}

					return false;
				}
		}

		public static bool CompareText(IFileSystem fileSystem, string path1, string path2)
		{
			var file1 = fileSystem.File.ReadAllLines(path1);
			var file2 = fileSystem.File.ReadAllLines(path2);

			// Lines are compared in order, including duplicates and repeated lines, so
			// "a,b" and "b,a,a" count as different.
			ArrayList filesDiff = new ArrayList(file1.Except(file2).Concat(file2.Except(file1)).ToArray());

			if (filesDiff.Count > 0 || !file1.SequenceEqual(file2))
			{
				return false;
			}

			return true;
		}

		private static string GetLastFormattedError()
		{
			// Trim strips the whitespace and line breaks around the system text.
			return GetErrorMessage(GetLastError()).Trim();
		}

		private static string GetErrorMessage(uint errorCode)
		{
			// Allocate the buffer, ignore inserts and format the message from the system table.
			int uiFlags = 0x00000100 | 0x00000200 | 0x00001000;

			IntPtr lpSource = IntPtr.Zero;
			int dwLanguageId = 0;
			// With the allocate flag set, nSize is only a minimum size, and the system allocates
			// the string that fills lpBuffer.
			int nSize = 512;

			string lpBuffer = string.Empty;
			IntPtr[] args = null;

			FormatMessage(Convert.ToUInt32(uiFlags), lpSource , errorCode, Convert.ToUInt32(dwLanguageId), ref lpBuffer, nSize, args);

			return lpBuffer;
		}
	}
}
