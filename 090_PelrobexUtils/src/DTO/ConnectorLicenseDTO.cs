/*
 * Copies one stored connector license, found by its assembly name, into a plain object with
 * settable properties that implements IConnectorLicense.
 */
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// Connector License DTO class
    /// </summary>
    public class ConnectorLicenseDTO : IConnectorLicense
    {
        #region [Public]
        public ConnectorLicenseDTO(string assembly)
        {
            // The assembly string serves as the lookup key, and the query runs through the current
            // session builder; the constructor then copies each field from the retrieved entity.
            Entities.ConnectorLicense connectorLicense = HibernateQuery.Retrieve<Entities.ConnectorLicense>(SessionBuilderFactory.CurrentBuilder, assembly, true);
            Assembly = connectorLicense.Assembly;
            LicensedTo = connectorLicense.LicensedTo;
            SerialNumber = connectorLicense.SerialNumber;
            Activation = connectorLicense.Assembly;
            Load = connectorLicense.Load;
        }

        public string Assembly { get; set; }
        public string LicensedTo { get; set; }
        public string SerialNumber { get; set; }
        public string Activation { get; set; }
        public bool Load { get; set; }
        #endregion
    }
}
