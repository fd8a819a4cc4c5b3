using System;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Model
{
    /// <summary>
    /// Opens text writers through the file system that owns it.
    /// </summary>
    public interface IFileSystemStreamWriter
    {
        TextWriter CreateStreamWriter(string path);

        TextWriter CreateStreamWriter(string path, bool append);
    }

    /// <summary>
    /// Opens text readers through the file system that owns it.
    /// </summary>
    public interface IFileSystemStreamReader
    {
        TextReader CreateStreamReader(string path);
    }

    public abstract class FileSystemStreamWriterBase : IFileSystemStreamWriter
    {
        protected FileSystemStreamWriterBase(System.IO.Abstractions.IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        public System.IO.Abstractions.IFileSystem FileSystem { get; }

        public abstract TextWriter CreateStreamWriter(string path);

        public abstract TextWriter CreateStreamWriter(string path, bool append);
    }

    public abstract class FileSystemStreamReaderBase : IFileSystemStreamReader
    {
        protected FileSystemStreamReaderBase(System.IO.Abstractions.IFileSystem fileSystem)
        {
            FileSystem = fileSystem;
        }

        public System.IO.Abstractions.IFileSystem FileSystem { get; }

        public abstract TextReader CreateStreamReader(string path);
    }

    /// <summary>
    /// The file system abstraction of System.IO.Abstractions, with the text readers and writers,
    /// the root path and the read-only flag that the storages of this product add.
    /// </summary>
    public abstract class FileSystemBase : System.IO.Abstractions.FileSystemBase, IFileSystem
    {
        public abstract IFileSystemStreamWriter StreamWriter { get; }

        public abstract IFileSystemStreamReader StreamReader { get; }

        public abstract string RootPath { get; }

        public virtual bool IsReadOnly => false;

        /// <summary>
        /// Where browsing starts; the root unless a storage says otherwise.
        /// </summary>
        public virtual string InitialPath => RootPath;

        /// <summary>
        /// File version resources exist only on local disks.
        /// </summary>
        public override IFileVersionInfoFactory FileVersionInfo => throw new NotSupportedException();

#if NET
        /// <summary>
        /// Random access works on local file handles, which the storages do not hand out.
        /// </summary>
        public override IRandomAccess RandomAccess => throw new NotSupportedException();
#endif
    }
}
