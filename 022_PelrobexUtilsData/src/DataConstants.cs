/*
 * Holds the prefix marking a connection string as a managed-connection reference.
 */
namespace Pelrobex.Utils.Data {
	internal class DataConstants {
		internal static string MANAGED_ID_PFX = "ManagedId=";
	}
}
