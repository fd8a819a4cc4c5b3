namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// Positions in the flags of IManLic.Flags(): AgentVersion and Protection together mean an
    /// activated licence, canAddScript and WebAPI together a licence with the WebAPI feature.
    /// </summary>
    public enum LicFlags
    {
        AgentVersion,
        Protection,
        canAddScript,
        WebAPI
    }
}
