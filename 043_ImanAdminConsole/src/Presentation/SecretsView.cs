using System.Drawing;
using System.ServiceProcess;

using Pelrobex.Utils;
using Pelrobex.Utils.Secrets.Keys;

namespace ImanAdminConsole.Presentation;

/// <summary>What the Secrets panel shows for the key-hierarchy state.</summary>
public readonly record struct SecretsView(
    string StateText, Color StateColor, string Detail,
    bool RecoverEnabled, bool ReplaceEnabled, bool ReissueEnabled,
    bool ResetEnabled, bool RekeyEnabled);

/// <summary>
/// The Secrets panel's colour, text and the operations that may be offered.
/// </summary>
public static class SecretsStatusPresenter
{
    public static SecretsView Evaluate(KeyHierarchyStatus status, bool hasEscrow, bool isAdmin)
    {
        // Any state other than Ready and Locked is treated as not initialised, with every operation
        // disabled.
        switch (status.State)
        {
            case KeyHierarchyState.Ready:
                // Recover stays off when the hierarchy opens, since there is nothing to recover.
                return new SecretsView(
                    "Ready", Color.Green, ReadyDetail(status),
                    RecoverEnabled: false, ReplaceEnabled: isAdmin, ReissueEnabled: isAdmin, ResetEnabled: isAdmin, RekeyEnabled: isAdmin);

            case KeyHierarchyState.Locked:
                // A mismatch needing re-key offers only Reset and Re-key; Recover is not offered
                // because the missing per-column keys are created by Re-key.
                if (status.RequiresRekey)
                {
                    return new SecretsView(
                        "Locked", Color.Red,
                        $"The key hierarchy is wrapped by {status.KekLocator} but " +
                        $"{status.Reason}; run Re-key to create the per-column keys.",
                        RecoverEnabled: false, ReplaceEnabled: false, ReissueEnabled: false,
                        ResetEnabled: isAdmin, RekeyEnabled: isAdmin);
                }

                // Recover also needs an escrow copy, so without one an admin can only reset.
                return new SecretsView(
                    "Locked", Color.Red,
                    $"{LockedSubject(status)} is wrapped by {status.KekLocator} but " +
                    $"{status.Reason}.",
                    RecoverEnabled: isAdmin && hasEscrow, ReplaceEnabled: false, ReissueEnabled: false,
                    ResetEnabled: isAdmin, RekeyEnabled: false);

            default:
                return new SecretsView(
                    "Not initialised", Color.Orange, IManAdminRsrc.SECRETS_NOT_INITIALISED_DETAIL,
                    RecoverEnabled: false, ReplaceEnabled: false, ReissueEnabled: false,
                    ResetEnabled: false, RekeyEnabled: false);
        }
    }

    /// <summary>
    /// One key is named only when its reference is non-zero; otherwise the count is shown, for
    /// example "3 keys are wrapped by".
    /// </summary>
    private static string ReadyDetail(KeyHierarchyStatus status) =>
        status.KeyCount == 1 && status.KeyRef != 0
            ? $"Key {status.KeyRef} is wrapped by {status.KekLocator} and opens on this server."
            : $"{status.KeyCount} keys are wrapped by {status.KekLocator} and open on this server.";

    /// <summary>
    /// Names the locked key, with its scope where there is one.
    /// </summary>
    private static string LockedSubject(KeyHierarchyStatus status) =>
        status.Scope.Length == 0
            ? $"Key {status.KeyRef}"
            : $"Key {status.KeyRef} for {status.Scope}";
}

/// <summary>What the SQL Server Service panel shows.</summary>
public readonly record struct ServiceStatusView(Color StatusColor, bool ButtonEnabled, ServiceButtonCaption Caption);

/// <summary>
/// The SQL Server Service panel: the status colour, the button, and what the button does.
/// </summary>
public static class ServiceStatusPresenter
{
    /// <param name="servicesRestarting">
    /// True while services are being restarted, which keeps the button disabled.
    /// </param>
    public static ServiceStatusView Evaluate(ServiceControllerStatus status, bool servicesRestarting)
    {
        var view = EvaluateStatus(status);
        if (!servicesRestarting)
        {
            return view;
        }

        // Restarting only disables the button; the colour and caption still follow the service
        // state.
        view = view with { ButtonEnabled = false };

        return view;
    }

    /// <summary>
    /// Pending states disable the button and leave the caption as it was, since the service settles
    /// without help.
    /// </summary>
    private static ServiceStatusView EvaluateStatus(ServiceControllerStatus status) => status switch
    {
        // Continue pending - transient, so nothing is enabled while it settles.
        ServiceControllerStatus.ContinuePending => new ServiceStatusView(Color.Green, false, ServiceButtonCaption.Unchanged),

        // Paused - it can be started again.
        ServiceControllerStatus.Paused => new ServiceStatusView(Color.Orange, true, ServiceButtonCaption.Start),

        // Pause pending - transient.
        ServiceControllerStatus.PausePending => new ServiceStatusView(Color.Orange, false, ServiceButtonCaption.Unchanged),

        // Running can simply be stopped.
        ServiceControllerStatus.Running => new ServiceStatusView(Color.Green, true, ServiceButtonCaption.Stop),

        // Start pending - transient.
        ServiceControllerStatus.StartPending => new ServiceStatusView(Color.Orange, false, ServiceButtonCaption.Unchanged),

        // Stopped - the only action is to start it.
        ServiceControllerStatus.Stopped => new ServiceStatusView(Color.Red, true, ServiceButtonCaption.Start),

        // Stop pending - proceeds to stopped on its own.
        ServiceControllerStatus.StopPending => new ServiceStatusView(Color.Red, false, ServiceButtonCaption.Unchanged),

        // Anything else disables the operation altogether.
        _ => new ServiceStatusView(Color.Black, false, ServiceButtonCaption.Unchanged),
    };
}
