namespace Pelrobex.Utils.FileSystem.Windows
{
    /// <summary>
    /// The local disk: files, folders and paths come from System.IO.Abstractions' wrappers of
    /// System.IO (the factories of its own local file system); its watchers are
    /// <see cref="WindowsFileSystemWatcher"/>s.
    /// </summary>
    public class FileSystem : Model.FileSystemBase
    {
        public FileSystem()
        {
            var disk = new System.IO.Abstractions.FileSystem();
            Directory = new DirectoryWrapper(this);
            File = new FileWrapper(this);
            FileInfo = disk.FileInfo;
            FileStream = disk.FileStream;
            Path = new PathWrapper(this);
            DirectoryInfo = disk.DirectoryInfo;
            DriveInfo = disk.DriveInfo;
            FileVersionInfo = disk.FileVersionInfo;
            FileSystemWatcher = new WindowsFileSystemWatcherFactory(this);
            StreamWriter = new WindowsFileSystemStreamWriter(this);
            StreamReader = new WindowsFileSystemStreamReader(this);
#if NET
            RandomAccess = new RandomAccessWrapper(this);
#endif
        }

        public override IDirectory Directory { get; }
        public override IFile File { get; }
        public override IFileInfoFactory FileInfo { get; }
        public override IFileStreamFactory FileStream { get; }
        public override IPath Path { get; }
        public override IDirectoryInfoFactory DirectoryInfo { get; }
        public override IDriveInfoFactory DriveInfo { get; }
        public override IFileVersionInfoFactory FileVersionInfo { get; }
        public override IFileSystemWatcherFactory FileSystemWatcher { get; }
        public override Model.IFileSystemStreamWriter StreamWriter { get; }
        public override Model.IFileSystemStreamReader StreamReader { get; }
#if NET
        public override IRandomAccess RandomAccess { get; }
#endif

        /// <summary>
        /// The root of the drive of the current directory ("/" off Windows).
        /// </summary>
        public override string RootPath => Path.GetPathRoot(Directory.GetCurrentDirectory());
    }
}
