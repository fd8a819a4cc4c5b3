/*
 * Compresses single files into zip archives and extracts archives through an IFileSystem, so every
 * file the code touches goes through that abstraction. CreateCompression maps the archive kind to
 * an implementation, and only Zip has one. When compressing, the code either adds an entry to an
 * existing archive through ZipFile updates or writes a new archive with ZipOutputStream. When
 * extracting, it writes each file entry under destPath and creates subfolders as needed. An empty
 * password counts as no password.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Pelrobex.Utils.Files
{
    /// <summary>
    /// The archive kinds of the file task's compress option (stored as their number).
    /// </summary>
    public enum CompressionFileType
    {
        Zip = 1,
        /// <summary>
        /// This value exists, but CreateCompression throws NotSupportedException for it.
        /// </summary>
        SelfExtracting = 2
    }

    /// <summary>
    /// Puts files into, and takes them out of, an archive (optionally password protected).
    /// </summary>
    public interface ICompression
    {
        void CompressFile(string sourcePath, string file, string archivePath, bool addToExisting, string password);

        void UncompressFile(string sourcePath, string archiveFileName, string destPath, string newName, bool overwrite, string password);
    }

    public static class CompressionFactory
    {
        public static ICompression CreateCompression(CompressionFileType type, IFileSystem fileSystem)
        {
            switch (type)
            {
                case CompressionFileType.Zip:
                    return new ZipCompression(fileSystem);
                default:
                    throw new NotSupportedException(type.ToString());
            }
        }
    }

    /// <summary>
    /// Zip archives through SharpZipLib, reading and writing through the task's file system.
    /// </summary>
    internal class ZipCompression : ICompression
    {
        private readonly IFileSystem _fileSystem;

        public ZipCompression(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Adds the file (relative to sourcePath, or rooted) to the archive; without addToExisting an existing
        /// archive is replaced.
        /// </summary>
        public void CompressFile(string sourcePath, string file, string archivePath, bool addToExisting, string password)
        {
            // For example, sourcePath "C:\in" and file "a.csv" give "C:\in\a.csv" with entry
            // "a.csv". A rooted file such as "D:\x\b.csv" ignores sourcePath.
            string filePath = _fileSystem.Path.Combine(sourcePath, file);
            string entryName = _fileSystem.Path.GetFileName(filePath);

            // If addToExisting is set but the archive does not exist yet, the code falls through
            // and creates a new one.
            if (addToExisting && _fileSystem.File.Exists(archivePath))
            {
                using (Stream archive = _fileSystem.File.Open(archivePath, FileMode.Open, FileAccess.ReadWrite))
                using (var zip = new ZipFile(archive))
                {
                    zip.Password = string.IsNullOrEmpty(password) ? null : password;
                    // The add is staged between BeginUpdate and CommitUpdate, and the archive
                    // stream is rewritten only on commit.
                    zip.BeginUpdate();
                    // The source file is opened through FileDataSource only when the update is
                    // committed.
                    zip.Add(new FileDataSource(_fileSystem, filePath), entryName);
                    zip.CommitUpdate();
                }
                return;
            }

            // File.Create truncates an existing archive, so its earlier entries are lost.
            using (Stream archive = _fileSystem.File.Create(archivePath))
            using (var zip = new ZipOutputStream(archive))
            using (Stream source = _fileSystem.File.OpenRead(filePath))
            {
                zip.Password = string.IsNullOrEmpty(password) ? null : password;
                // The entry keeps the source file's last write time, not the time of compression.
                zip.PutNextEntry(new ZipEntry(entryName) { DateTime = _fileSystem.File.GetLastWriteTime(filePath) });
                source.CopyTo(zip);
                zip.CloseEntry();
            }
        }

        /// <summary>
        /// Extracts every file of the archive into destPath; newName, when set, names the file of a one-file
        /// archive. Existing files are kept unless overwrite is set.
        /// </summary>
        public void UncompressFile(string sourcePath, string archiveFileName, string destPath, string newName, bool overwrite, string password)
        {
            using (Stream archive = _fileSystem.File.OpenRead(_fileSystem.Path.Combine(sourcePath, archiveFileName)))
            using (var zip = new ZipFile(archive))
            {
                zip.Password = string.IsNullOrEmpty(password) ? null : password;
                foreach (ZipEntry entry in zip)
                {
                    // Directory entries are skipped; the folders a file needs are created below.
                    if (!entry.IsFile)
                    {
                        continue;
                    }
                    // zip.Count counts every entry, directories included. So newName is used only
                    // for an archive holding exactly one entry, and any other archive keeps the
                    // entry names.
                    string name = (!string.IsNullOrEmpty(newName) && zip.Count == 1) ? newName : entry.Name;
                    string target = _fileSystem.Path.Combine(destPath, name);
                    // Without overwrite, an existing target is skipped silently, with no error.
                    if (_fileSystem.File.Exists(target) && !overwrite)
                    {
                        continue;
                    }
                    string targetDir = _fileSystem.Path.GetDirectoryName(target);
                    // An entry name such as "sub/a.txt" needs its folder created first.
                    if (!string.IsNullOrEmpty(targetDir))
                    {
                        _fileSystem.Directory.CreateDirectory(targetDir);
                    }
                    using (Stream input = zip.GetInputStream(entry))
                    using (Stream output = _fileSystem.File.Create(target))
                    {
                        input.CopyTo(output);
                    }
                }
            }
        }

        /// <summary>
        /// Hands ZipFile.Add a way to open the file's content later, when the update is committed.
        /// </summary>
        private class FileDataSource : IStaticDataSource
        {
            private readonly IFileSystem _fileSystem;
            private readonly string _path;

            public FileDataSource(IFileSystem fileSystem, string path)
            {
                _fileSystem = fileSystem;
                _path = path;
            }

            public Stream GetSource()
            {
                return _fileSystem.File.OpenRead(_path);
            }
        }
    }
}
