using System.ServiceProcess;

using Pelrobex.Utils.DBEvolution;
using Pelrobex.Utils.Windows.Implementation.Secrets;

namespace ImanAdminConsole.Presentation;

/// <summary>What the database deployment panel shows.</summary>
public readonly record struct DbCreateStatusView(
    DbCreateStatusKind Kind, bool UpdateEnabled, bool CreateEnabled, System.Drawing.Color StatusColor);

/// <summary>
/// The colour, enabled buttons and state for the database deployment panel.
/// </summary>
public static class DbCreateStatusPresenter
{
    public static DbCreateStatusView Evaluate(
        IManDBVersion dbVersion, bool sqlSupported, bool compatibilityLevelRaisePending, bool secretsPending = false)
    {
        // The checks run in order, so a missing database wins over every other flag.
        if (dbVersion == IManDBVersion.NotCreated)
        {
            return new DbCreateStatusView(
                DbCreateStatusKind.NotCreated, UpdateEnabled: false, CreateEnabled: sqlSupported, StatusColor: System.Drawing.Color.Red);
        }

        // Any version other than Version67 counts as out of date; update is offered only when the
        // SQL version is supported.
        if (dbVersion != IManDBVersion.Version6_07)
        {
            return new DbCreateStatusView(
                DbCreateStatusKind.NotCurrent, UpdateEnabled: sqlSupported, CreateEnabled: false, StatusColor: System.Drawing.Color.Orange);
        }

        // Pending secrets are checked only once the schema is current, and they show orange like
        // an outdated schema.
        if (secretsPending)
        {
            return new DbCreateStatusView(
                DbCreateStatusKind.SecretsPending, UpdateEnabled: sqlSupported, CreateEnabled: false, StatusColor: System.Drawing.Color.Orange);
        }

        // A current database may still be updated when its compatibility level is due to be raised.
        return new DbCreateStatusView(
            DbCreateStatusKind.Current,
            UpdateEnabled: compatibilityLevelRaisePending,
            CreateEnabled: false,
            StatusColor: System.Drawing.Color.Green);
    }
}
