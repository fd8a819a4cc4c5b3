/*
 * Runs the secret-management operations for a single named database by composing injected stores
 * and factories that are invoked only when an operation needs them: the key, certificate and
 * escrow stores are shared by every operation, while the sweep, access policy and conversion
 * collaborators are produced on demand. Most operations build a new KeyHierarchyAdmin over the
 * three stores and delegate to it. ForDatabase wires everything from a connection string and a
 * configuration provider, so each SQL-backed collaborator is constructed with the connection
 * string only when its factory is invoked. Convert expects an initialised hierarchy, creates
 * missing scope keys, then converts the database columns, the job folder and, when configured, the
 * hints.
 */
using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Secrets.Legacy;
using Pelrobex.Utils.Secrets.Recovery;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Implementation.Secrets;
using Pelrobex.Utils.Windows.Secrets;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ImanAdminConsole.Services
{
    /// <summary>
    /// The secret-management operations against one database: status, initialisation,
    /// recovery, certificate replacement, re-issue and the reset sweep.
    /// </summary>
    public sealed class SecretsAdmin : ISecretsAdmin
    {
        private readonly ISecretKeyStore _keyStore;
        private readonly ICertificateStore _certificateStore;
        private readonly IEscrowStore _escrowStore;
        /// <summary>
        /// Produces the rows blanked by Reset; it is run before any key is retired.
        /// </summary>
        private readonly Func<IReadOnlyList<SecretResetReportLine>> _sweep;
        private readonly Func<KekAccessPolicy> _policy;
        private readonly Func<IRekeyTarget> _rekeyTarget;
        private readonly Func<ISecretProtector> _protector;
        private readonly Func<ILegacyConversionTarget> _conversionTarget;
        private readonly Func<ILegacySecretReader> _legacyReader;
        private readonly Func<JobFolderConversion> _jobFolder;
        private readonly Func<IReadOnlyList<LegacyScriptFileReport>> _scriptScan;
        private readonly Func<IHintBackfillTarget> _hintTarget;

        /// <summary>
        /// The key, certificate and escrow stores, the sweep, the policy and the database name are
        /// mandatory; a missing one throws here.
        /// </summary>
        public SecretsAdmin(
            ISecretKeyStore keyStore,
            ICertificateStore certificateStore,
            IEscrowStore escrowStore,
            Func<IReadOnlyList<SecretResetReportLine>> sweep,
            string databaseName,
            Func<KekAccessPolicy> policy,
            Func<IRekeyTarget> rekeyTarget = null,
            Func<ISecretProtector> protector = null,
            Func<ILegacyConversionTarget> conversionTarget = null,
            Func<JobFolderConversion> jobFolder = null,
            Func<IReadOnlyList<LegacyScriptFileReport>> scriptScan = null,
            Func<IHintBackfillTarget> hintTarget = null,
            Func<ILegacySecretReader> legacyReader = null)
        {
            _keyStore = keyStore ?? throw new ArgumentNullException(nameof(keyStore));
            _certificateStore = certificateStore ?? throw new ArgumentNullException(nameof(certificateStore));
            _escrowStore = escrowStore ?? throw new ArgumentNullException(nameof(escrowStore));
            _sweep = sweep ?? throw new ArgumentNullException(nameof(sweep));
            _policy = policy ?? throw new ArgumentNullException(nameof(policy));

            // Optional. Without them re-keying, conversion and the script scan throw when
            // asked, and the hint backfill is skipped.
            _rekeyTarget = rekeyTarget;
            _protector = protector;
            _conversionTarget = conversionTarget;
            _legacyReader = legacyReader;
            _jobFolder = jobFolder;
            _scriptScan = scriptScan;
            _hintTarget = hintTarget;

            // Whitespace-only names are rejected as well as null and empty; the name becomes
            // DatabaseName, which initialisation, recovery and certificate replacement pass on.
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentException("Database name must be supplied.", nameof(databaseName));
            }

            DatabaseName = databaseName;
        }

        /// <summary>
        /// The configuration-backed assembly. The iMan database is resolved from the
        /// connection string; the protector and the job folder (<c>WorkPath</c>) come from
        /// <paramref name="configurationProvider"/>.
        /// </summary>
        public static SecretsAdmin ForDatabase(string connectionString, IConfigurationProvider configurationProvider)
        {
            if (configurationProvider == null) throw new ArgumentNullException(nameof(configurationProvider));

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("A database connection string must be supplied.", nameof(connectionString));
            }

            // The database name is the connection string's InitialCatalog; a connection string
            // naming no catalog yields an empty name, which the constructor then rejects.
            string database = new SqlConnectionStringBuilder(connectionString).InitialCatalog;

            // Positional arguments: the three SqlRekeyTarget lambdas fill the re-key, conversion
            // and hint-backfill slots in that order, each creating its own target per call. The
            // job-folder conversion reads WorkPath from the configuration each time it is built,
            // with its secrets given a CapturedValueTenantProvider of 1.
            return new SecretsAdmin(
                new SqlSecretKeyStore(() => connectionString),
                new LocalMachineCertificateStore(),
                new SqlEscrowStore(() => connectionString),
                () => SecretResetSweep.Run(connectionString),
                database,
                KekAccessPolicy.ForIManServiceAccount,
                () => new SqlRekeyTarget(connectionString),
                () => SecretProtectorFactory.Create(configurationProvider),
                () => new SqlRekeyTarget(connectionString),
                () => new JobFolderConversion(
                    new JobDefinitionSecrets(
                        SecretProtectorFactory.Create(configurationProvider),
                        new CapturedValueTenantProvider(1),
                        LegacySecretReaders.Create((IOnPremiseKeyAdmin)null)),
                    configurationProvider.WorkPath,
                    new Pelrobex.Utils.FileSystem.Windows.FileSystem()),
                () => LegacyScriptUsage.ScanFolder(configurationProvider.WorkPath),
                () => new SqlRekeyTarget(connectionString),
                () => LegacySecretReaders.Create(new WindowsEncryptProvider(configurationProvider)));
        }

        public string DatabaseName { get; }

        public Pelrobex.Utils.Secrets.Keys.KeyHierarchyStatus Status()
        {
            // A new validator over the key and certificate stores is built per call, so the status
            // is read fresh each time.
            return new KeyHierarchyReadinessValidator(_keyStore, _certificateStore).Check();
        }

        /// <summary>
        /// True when the escrow store returns any record; its contents are not checked.
        /// </summary>
        public bool HasEscrow() => _escrowStore.Read() != null;

        public InitialisationResult Initialise()
        {
            // Passes 1, the same value Reset, Rekey and Convert pass to their own calls; the
            // policy factory is invoked on each call.
            return Admin().Initialise(DatabaseName, _policy(), 1);
        }

        public InitialisationResult Recover(string recoveryCode)
        {
            // Validate before any store is read: a mistyped phrase reports as a mistake
            // in the phrase.
            if (!RecoveryCode.TryNormalise(recoveryCode, out _, out string reason))
            {
                throw new SecretProtectionException(reason);
            }

            // The phrase is passed on as typed, not in normalised form, since TryNormalise's
            // normalised output is discarded.
            return Admin().RecoverOntoNewServer(recoveryCode, DatabaseName, _policy());
        }

        public InitialisationResult ReplaceCertificate()
        {
            return Admin().ReplaceCertificate(DatabaseName, _policy());
        }

        public string ReissueRecoveryCode() => Admin().ReissueRecoveryCode();

        public SecretResetResult Reset()
        {
            // Blank the values that can no longer be read, retire the active keys, then
            // initialise afresh.
            IReadOnlyList<SecretResetReportLine> blanked = _sweep();

            // One timestamp taken before the loop gives every key retired by this reset the same
            // RetiredUtc.
            DateTime retiredUtc = DateTime.UtcNow;

            // Only Active keys change; keys in any other state are left as they are. Each change
            // is written back individually, so if an Update throws midway the earlier keys stay
            // retired and no initialisation runs.
            foreach (SecretKeyRecord key in _keyStore.GetAll())
            {
                if (key.State != SecretKeyState.Active) continue;
                key.State = SecretKeyState.Retired;
                key.RetiredUtc = retiredUtc;
                _keyStore.Update(key);
            }

            // Runs after the retirement loop, so a failure in the sweep or in any update stops the
            // reset before Initialise is called.
            InitialisationResult initialisation = Admin().Initialise(DatabaseName, _policy(), 1);

            return new SecretResetResult(initialisation, blanked);
        }

        public RekeyResult Rekey(Action<string> progress)
        {
            if (_rekeyTarget == null)
            {
                throw new InvalidOperationException("No re-key target has been configured.");
            }

            // The KEK provider is resolved per locator from the certificate store, and the run
            // covers every scope in SecretManifest.Scopes.
            return new SecretRekey(_keyStore, locator => SecretProtectorFactory.KekProviderFor(_certificateStore, locator), _rekeyTarget(), SecretManifest.Scopes, progress).Run(1);
        }

        public ConversionReport Convert(Action<string> progress)
        {
            // Checked before any store access, so a missing collaborator throws
            // InvalidOperationException without touching keys.
            RequireConversionDependencies();

            if (_keyStore.GetActiveAll(1).Count == 0)
            {
                throw new SecretKeyUnavailableException("tenant:1", "no active key row; initialise the key hierarchy first");
            }

            // Scopes without keys get them here; for example, two newly created scopes report
            // "Created keys for 2 scope(s) that had none."
            IReadOnlyList<string> createdScopes = Admin().EnsureScopes(1);

            if (createdScopes.Count > 0)
            {
                progress?.Invoke("Created keys for " + createdScopes.Count + " scope(s) that had none.");
            }

            // Arguments evaluate left to right, so the database columns convert first, then the
            // job folder, then the hint backfill; an exception in one stops the later ones, and
            // Hints stays null when no hint target was supplied.
            return new ConversionReport(
                new LegacyConversion(_protector(), _legacyReader(), _conversionTarget(), SecretManifest.Columns, progress).Run(),
                _jobFolder().Run(progress),
                _hintTarget == null ? null : RunBackfill(progress));
        }

        public IReadOnlyList<LegacyScriptFileReport> ScanScripts()
        {
            if (_scriptScan == null)
            {
                throw new InvalidOperationException("No job folder has been configured for the script scan.");
            }

            return _scriptScan();
        }

        private HintBackfillResult RunBackfill(Action<string> progress)
        {
            // Calls the protector factory again, separately from the call that supplied the column
            // conversion's protector.
            return new HintBackfill(_protector(), _hintTarget(), null, progress).Run();
        }

        private void RequireConversionDependencies()
        {
            // The hint target is not required here; Convert skips the backfill when it is absent.
            if (_protector == null || _legacyReader == null || _conversionTarget == null || _jobFolder == null)
            {
                throw new InvalidOperationException("No conversion target has been configured.");
            }
        }

        /// <summary>
        /// A new admin per operation, so nothing carries between calls except what the stores hold.
        /// </summary>
        private KeyHierarchyAdmin Admin() => new(_keyStore, _certificateStore, _escrowStore, null);
    }
}
