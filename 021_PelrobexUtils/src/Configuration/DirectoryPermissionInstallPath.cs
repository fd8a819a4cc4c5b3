/*
 * Reuses the folder steps of DirectoryPermissionIManDirectory for the engine path. It grants read,
 * list and read-and-execute rights instead of Modify, and the base class's change, rollback and
 * restore logic runs unchanged.
 */
using System.Security.AccessControl;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Configuration
{
	class DirectoryPermissionInstallPath : DirectoryPermissionIManDirectory
	{
		private ConfigurationServices _configurationServices;

		public DirectoryPermissionInstallPath(ConfigurationServices configurationServices)
			: base(configurationServices)
		{
			_configurationServices = configurationServices;
		}

		protected override string FilePath { get { return _configurationServices.ConfigurationProvider.EnginePath; } }
		protected override FileSystemRights Permission { get { return FileSystemRights.Read | FileSystemRights.ListDirectory | FileSystemRights.ReadAndExecute; } }
	}
}
