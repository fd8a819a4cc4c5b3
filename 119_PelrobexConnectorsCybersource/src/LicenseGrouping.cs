/*
 * Reports the license group this connector belongs to.
 */
namespace Pelrobex.Connectors.Cybersource
{
	using Pelrobex.Utils;

	public class LicenseGrouping : IConnectorLicenseGroup
	{
		public string LicenseGroup { get; } = CybersourceConstants.LICENSE_GROUP;
	}
}
