using System.Drawing;
using Pelrobex.Utils.Data;

namespace ImanAdminConsole.Presentation;

/// <summary>What a server version means for the label colour and the Upgrade-enabled gate.</summary>
public enum SqlSupportKind
{
   Supported,
   VersionUnsupported,
   CompatibilityLevelRaisePending
}

/// <summary>The label colour and the Upgrade-enabled gate that follow from a SQL version.</summary>
public readonly record struct SqlSupportView(SqlSupportKind Kind, Color StatusColor, int TargetCompatibilityLevel)
{
   /// <summary>Whether the Upgrade button is enabled — every kind but <see cref="SqlSupportKind.VersionUnsupported"/>.</summary>
   public bool IsSupported => Kind != SqlSupportKind.VersionUnsupported;

   /// <summary>Whether the info line names a compatibility raise the Upgrade would perform.</summary>
   public bool CompatibilityLevelRaisePending => Kind == SqlSupportKind.CompatibilityLevelRaisePending;
}

/// <summary>
/// Maps a server version and the database's compatibility level to the status label colour and the
/// Upgrade gate.
/// </summary>
public static class SqlSupportPresenter
{
   public static SqlSupportView Evaluate(SQLServerVersionEnum sqlVersion, int compatibilityLevel)
   {
      var target = PelrobexDatabaseUtilities.HighestCompatibilityLevel(sqlVersion);

      // The version check comes first, so an unsupported server shows red even when its
      // compatibility level is already at the target.
      if (!PelrobexDatabaseUtilities.IsSupportedSQLVersion(sqlVersion))
         return new(SqlSupportKind.VersionUnsupported, Color.Red, target);

      // Example: a level of 140 under a target of 150 gives orange; at 150 or above it is
      // supported.
      if (compatibilityLevel < target)
         return new(SqlSupportKind.CompatibilityLevelRaisePending, Color.Orange, target);

      return new(SqlSupportKind.Supported, SystemColors.ControlText, target);
   }
}
