/*
 * Reports licence state: initialisation, activation, web API availability, flags and named
 * features.
 */
namespace Pelrobex.Data.Transform.IOC;

public interface ILicenseService
{
    bool HasInitialised { get; }

    bool IsActivated { get; }

    bool HasWebAPI { get; }

    bool[] Flags { get; }

    bool HasFeature(string feature);
}
