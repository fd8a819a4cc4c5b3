using System;
using System.Collections.Concurrent;

using MediatR;

using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.FileSystem;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Aws;
using Pelrobex.Utils.FileSystem.Cloud;
using Pelrobex.Utils.FileSystem.Ftp;
using Pelrobex.Utils.FileSystem.Imap;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.FTP;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Model;
using Pelrobex.Log;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Resolves file system identifiers to concrete file systems. The identifier format is:
    ///   empty or "default"   -> the native Windows file system
    ///   "ftp:{serverId}"     -> an FTP server, created through the FTP server controller factory
    ///   "imap:{serverId}"    -> the folders of an email server
    ///   anything else        -> FileSystem entity id, resolved through the FileSystem table
    /// An unknown entity id throws an UnknownFileSystemException.
    /// </summary>
    public class FileSystemFactory : IFileSystemFactory, IDisposable
    {
        /// <summary>
        /// Angle brackets keep this key apart from "default" and from ordinary entity ids, so the
        /// native file system is cached once.
        /// </summary>
        private const string DEFAULT_CACHE_KEY = "<default>";

        private readonly IMediator _mediator;
        private readonly IConfigurationProvider _configurationProvider;
        private readonly ITenantProvider _tenantProvider;
        private readonly ConcurrentDictionary<string, IFileSystem> _cache = new ConcurrentDictionary<string, IFileSystem>();
        private bool _disposed;

        /// <summary>
        /// Creates a factory with no tenant provider.
        /// </summary>
        public FileSystemFactory(IMediator mediator, IConfigurationProvider configurationProvider)
            : this(mediator, configurationProvider, null)
        {
        }

        /// <summary>
        /// Creates a factory over the data mediator (FileSystem entity lookup) and the configuration provider
        /// used by the native default file system.
        /// </summary>
        public FileSystemFactory(IMediator mediator, IConfigurationProvider configurationProvider, ITenantProvider tenantProvider)
        {
            _mediator = mediator;
            _configurationProvider = configurationProvider;
            _tenantProvider = tenantProvider;
        }

        public IFileSystem Get(string fileSystemId)
        {
            // Null, empty and "default" (any case) all share one cached native instance. Any other
            // id is built once per id string.
            return IsDefault(fileSystemId)
                ? GetDefaultFileSystem()
                : _cache.GetOrAdd(fileSystemId, Build);
        }

        private IFileSystem GetDefaultFileSystem()
        {
            return _cache.GetOrAdd(DEFAULT_CACHE_KEY, _ => new FileSystem());
        }

        private static bool IsDefault(string fileSystemId)
        {
            return string.IsNullOrEmpty(fileSystemId) || string.Equals(fileSystemId, "default", StringComparison.OrdinalIgnoreCase);
        }

        private IFileSystem Build(string fileSystemId)
        {
            if (fileSystemId.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
                return BuildFtpFileSystem(fileSystemId);

            if (fileSystemId.StartsWith("imap:", StringComparison.OrdinalIgnoreCase))
                return BuildImapFileSystem(fileSystemId);

            // Blocks on the async mediator call, because Build runs inside the synchronous factory
            // that GetOrAdd calls.
            FileSystemDto dto = AsyncHelpers.RunSync(async () => await _mediator.Send(new GetFileSystemByIdRequest(fileSystemId)));
            if (dto == null)
                throw new UnknownFileSystemException(fileSystemId, string.Format(TransformRsrc.FILESYSTEM_NOT_FOUND, fileSystemId));

            // Returns the shared native instance, so an entity of type Default is not
            // built a second time.
            return dto.Type == Data.Model.FileSystem.FileSystemType.Default ? GetDefaultFileSystem() : Create(dto);
        }

        /// <summary>
        /// A new file system of the entity's type over its config, not cached (the entity API's connection
        /// test builds one from a record not yet saved).
        /// </summary>
        public static IFileSystem Create(FileSystemDto dto)
        {
            switch (dto.Type)
            {
                case Data.Model.FileSystem.FileSystemType.Default:
                    return new FileSystem();
                case Data.Model.FileSystem.FileSystemType.AmazonS3:
                    return new AwsFileSystem(AwsS3OptionsFactory.FromConfigJson(dto.Config));
                case Data.Model.FileSystem.FileSystemType.AzureBlob:
                    return new CloudFileSystem(AzureBlobOptionsFactory.FromConfigJson(dto.Config));
                case Data.Model.FileSystem.FileSystemType.OneDrive:
                    return new OneDriveFileSystem(OneDriveOptionsFactory.FromConfigJson(dto.Config));
                default:
                    throw new NotSupportedException($"FileSystem type '{dto.Type}' is not supported.");
            }
        }

        private IFileSystem BuildImapFileSystem(string fileSystemId)
        {
            // Id form -- imap:{serverid}.
            string serverId = fileSystemId.Substring("imap:".Length);
            if (string.IsNullOrWhiteSpace(serverId))
                throw new InvalidOperationException($"Email server id missing from FileSystem id '{fileSystemId}'.");

            // The controller is created only to probe for folder support, and is disposed when it
            // has none.
            IEmailServerControllerFactory factory = new EmailServerControllerFactory(_mediator, new EmailFactory(null));
            IEmailServerController controller = factory.CreateEmailServerController(serverId, null, new NullTracerSlim());
            // Only controllers that implement IEmailFolders can be browsed as a file system.
            if (!(controller is IEmailFolders folders))
            {
                (controller as IDisposable)?.Dispose();
                throw new NotSupportedException($"Email server '{serverId}' keeps its mail in a single mailbox, so it has no folders to browse.");
            }

            return new ImapFileSystem(folders);
        }

        private IFileSystem BuildFtpFileSystem(string fileSystemId)
        {
            // Id form -- ftp:{serverid}.
            string serverId = fileSystemId.Substring("ftp:".Length);
            if (string.IsNullOrWhiteSpace(serverId))
                throw new UnknownFileSystemException(fileSystemId, string.Format(TransformRsrc.FILESYSTEM_FTP_ID_MISSING, fileSystemId));

            // The FTP controller is given the shared default file system, so it shares the native
            // instance cached under DEFAULT_CACHE_KEY.
            IFTPServerControllerFactory factory = new FTPServerControllerFactory(_mediator, GetDefaultFileSystem());
            IFtpServerController controller = factory.CreateFtpServerController(serverId, new NullTracerSlim());
            return new FtpFileSystem(controller);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            // An entity of type Default maps to the same instance as the default key, so that
            // instance is disposed twice; disposable file systems must tolerate this.
            foreach (IFileSystem fileSystem in _cache.Values)
            {
                if (fileSystem is IDisposable disposable)
                    disposable.Dispose();
            }
            _cache.Clear();
        }
    }
}
