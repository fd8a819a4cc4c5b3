namespace Pelrobex.Resources.SerialNumber
{
    /// <summary>
    /// The numbered features (F1 to F8) of a licence key: the trial and the job tiers that
    /// LicenseRestrictor applies. The named features a key lists are Pelrobex.Utils.Lic.SerialNumberFeatures.
    /// </summary>
    public enum SerialNumberFeatures
    {
        Trial = 1,
        Basic1Job = 2,
        Basic2Jobs = 3,
        Basic3Jobs = 4
    }
}
