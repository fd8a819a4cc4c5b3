/*
 * Re-protects values still in legacy form, column by column, under the current key hierarchy. Run
 * takes each column's legacy candidates from the target and passes each one to Convert. Convert
 * reads text values with the legacy reader, protects binary values as they stand, and writes the
 * result back through the target. A failure adds a message and moves on to the next value. After
 * all columns it recounts the candidates the target still reports.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// Per-column counts. ToString gives, for example, "T.C: 3 converted, 1 failed", and leaves out
    /// the failed part when it is zero.
    /// </summary>
    public sealed class ConversionColumnResult
    {
        public ConversionColumnResult(string table, string column, int converted, int failed)
        {
            Table = table;
            Column = column;
            Converted = converted;
            Failed = failed;
        }

        public string Table { get; }
        public string Column { get; }
        public int Converted { get; }
        public int Failed { get; }

        public override string ToString()
        {
            return Table + "." + Column + ": " + Converted + " converted"
                + (Failed > 0 ? ", " + Failed + " failed" : string.Empty);
        }
    }

    /// <summary>
    /// Totals of a run. Remaining comes from a fresh count after the writes, not from the failures.
    /// </summary>
    public sealed class ConversionResult
    {
        public ConversionResult(IReadOnlyList<ConversionColumnResult> columns, int converted, int remaining,
            IReadOnlyList<string> failures)
        {
            Columns = columns;
            Converted = converted;
            Remaining = remaining;
            Failures = failures;
        }

        public IReadOnlyList<ConversionColumnResult> Columns { get; }
        public int Converted { get; }
        public int Remaining { get; }
        public IReadOnlyList<string> Failures { get; }
    }

    /// <summary>
    /// Re-protects credentials stored in a legacy format under the current key hierarchy.
    /// </summary>
    public sealed class LegacyConversion
    {
        private readonly ISecretProtector _protector;
        private readonly ILegacySecretReader _legacyReader;
        private readonly ILegacyConversionTarget _target;
        private readonly IReadOnlyList<SecretColumn> _columns;
        private readonly Action<string> _progress;

        /// <param name="columns">The columns to convert; the whole manifest when null.</param>
        public LegacyConversion(ISecretProtector protector, ILegacySecretReader legacyReader,
            ILegacyConversionTarget target, IReadOnlyList<SecretColumn> columns = null,
            Action<string> progress = null)
        {
            _protector = protector ?? throw new ArgumentNullException(nameof(protector));
            _legacyReader = legacyReader ?? throw new ArgumentNullException(nameof(legacyReader));
            _target = target ?? throw new ArgumentNullException(nameof(target));
            // A null column list means every column in the manifest.
            _columns = columns ?? SecretManifest.Columns;
            // A no-op callback lets progress be reported without null checks.
            _progress = progress ?? (_ => { });
        }

        /// <summary>Candidates still in the legacy format.</summary>
        public int CountRemaining()
        {
            int count = 0;
            foreach (SecretColumn column in _columns)
            {
                // Each column's full candidate list is fetched only to be counted.
                count += _target.LegacyCandidates(column).Count;
            }
            return count;
        }

        public ConversionResult Run()
        {
            var columns = new List<ConversionColumnResult>();
            var failures = new List<string>();
            int converted = 0;

            foreach (SecretColumn column in _columns)
            {
                int done = 0;
                int failed = 0;
                foreach (RekeyCandidate candidate in _target.LegacyCandidates(column))
                {
                    if (Convert(candidate, failures))
                    {
                        done++;
                    }
                    else
                    {
                        failed++;
                    }
                }

                // Columns with no candidates are left out of the result but still reported through
                // progress.
                if (done > 0 || failed > 0)
                {
                    columns.Add(new ConversionColumnResult(column.Table, column.Column, done, failed));
                }
                converted += done;
                _progress(column.Key + ": " + done + " converted"
                    + (failed > 0 ? ", " + failed + " failed" : string.Empty) + ".");
            }

            return new ConversionResult(columns, converted, CountRemaining(), failures);
        }

        private bool Convert(RekeyCandidate candidate, List<string> failures)
        {
            // The same tenant, table and column context goes to both the legacy reader and the
            // protector, binding the value to where it is stored.
            var context = new SecretContext(candidate.TenantId, candidate.Column.Table, candidate.Column.Column);
            try
            {
                if (candidate.IsBinary)
                {
                    // Empty values and values already in envelope form count as converted with no
                    // write, so a re-run does not protect them a second time.
                    if (candidate.Bytes.Length == 0 || Envelope.SecretEnvelope.IsEnvelope(candidate.Bytes))
                    {
                        return true;
                    }

                    // Binary values get no legacy read: the raw bytes are protected and written to
                    // the binary slot, with text left null.
                    _target.Replace(candidate, null, _protector.ProtectBytes(candidate.Bytes, context));
                }
                else
                {
                    if (string.IsNullOrEmpty(candidate.Text) || Envelope.SecretEnvelope.IsEnvelope(candidate.Text))
                    {
                        return true;
                    }
                    // Unrecognised text is raised as SecretProtectionException, so it is recorded
                    // with its row instead of ending the run.
                    if (!_legacyReader.CanRead(candidate.Text, context))
                    {
                        throw new SecretProtectionException("the stored value is not in a recognised legacy format");
                    }

                    string plain = _legacyReader.Read(candidate.Text, context);
                    _target.Replace(candidate, _protector.Protect(plain, context), null);
                }
                return true;
            }
            catch (SecretProtectionException exception)
            {
                // Only SecretProtectionException is caught here. Any other exception propagates
                // out of Run and stops the conversion.
                failures.Add($"{candidate.Column.Key} [{candidate.RowKey}]: {exception.Message}");
                return false;
            }
        }
    }
}
