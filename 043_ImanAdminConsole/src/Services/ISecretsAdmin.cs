using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows.Secrets;

namespace ImanAdminConsole.Services;

/// <summary>
/// PORT: the key-hierarchy and legacy-conversion administration the Secrets tab drives.
/// </summary>
public interface ISecretsAdmin
{
   /// <summary>The name of the database the secrets are administered in.</summary>
   string DatabaseName { get; }

   /// <summary>The database's current key hierarchy state.</summary>
   KeyHierarchyStatus Status();

   /// <summary>Whether the database has an escrow envelope.</summary>
   bool HasEscrow();

   /// <summary>Turns protection on.</summary>
   InitialisationResult Initialise();

   /// <summary>Redeems a recovery code against the database.</summary>
   InitialisationResult Recover(string recoveryCode);

   /// <summary>Re-enrols the current workload into an already-protected database.</summary>
   InitialisationResult ReplaceCertificate();

   /// <summary>Mints a fresh recovery code.</summary>
   string? ReissueRecoveryCode();

   /// <summary>
   /// Clears the database's secret protection state; the result reports the outcome.
   /// </summary>
   SecretResetResult Reset();

   /// <summary>Runs the keyset rekey, reporting progress through <paramref name="progress"/>.</summary>
   RekeyResult Rekey(Action<string> progress);

   /// <summary>Migrates a legacy database, reporting progress through <paramref name="progress"/>.</summary>
   ConversionReport Convert(Action<string> progress);

   /// <summary>Lists the legacy script files found.</summary>
   IReadOnlyList<LegacyScriptFileReport> ScanScripts();
}
