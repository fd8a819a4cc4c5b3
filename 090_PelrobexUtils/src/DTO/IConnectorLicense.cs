namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// The licence held for one connector assembly.
    /// </summary>
    public interface IConnectorLicense
    {
        string Assembly { get; set; }
        string LicensedTo { get; set; }
        string SerialNumber { get; set; }
        string Activation { get; set; }
        bool Load { get; set; }
    }
}
