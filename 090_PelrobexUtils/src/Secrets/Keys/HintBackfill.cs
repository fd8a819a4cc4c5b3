/*
 * Backfills the hint column for each configured hint; by default these are the hints in
 * SecretManifest.Hints. For each hint, Run asks the target for candidate rows and passes over any
 * secret that is not in envelope form. A row whose hint is real text, not empty and not a
 * fingerprint, counts as skipped. Any other row is unprotected and given a fresh hint through
 * ReplaceHint. Protection failures are collected as text so the remaining rows still run, and
 * per-hint counts are summed in HintBackfillResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// One row of a hint column, ready for the back-fill to test. The pairing of secret and hint
    /// is per row.
    /// </summary>
    public sealed class HintCandidate
    {
        public HintCandidate(SecretHint hint, object rowKey, int tenantId, string secret, string currentHint)
        {
            Hint = hint ?? throw new System.ArgumentNullException(nameof(hint));

            RowKey = rowKey;

            TenantId = tenantId;

            Secret = secret;

            // Null becomes empty so that Run can test Length without a null check.
            CurrentHint = currentHint ?? string.Empty;
        }

        public SecretHint Hint { get; }

        public object RowKey { get; }

        public int TenantId { get; }

        public string Secret { get; }

        public string CurrentHint { get; }
    }

    /// <summary>Result of processing one <see cref="SecretHint"/>.</summary>
    public sealed class HintBackfillLine
    {
        public HintBackfillLine(SecretHint hint, int written, int skipped)
        {
            Hint = hint;

            Written = written;

            Skipped = skipped;
        }

        public SecretHint Hint { get; }

        public int Written { get; }

        public int Skipped { get; }

        public override string ToString() => Hint.Key + ": " + Written + " written, " + Skipped + " already present";
    }

    public sealed class HintBackfillResult
    {
        public HintBackfillResult(IReadOnlyList<HintBackfillLine> lines, IReadOnlyList<string> failures)
        {
            Lines = lines;

            Failures = failures;
        }

        public IReadOnlyList<HintBackfillLine> Lines { get; }

        public IReadOnlyList<string> Failures { get; }

        /// <summary>
        /// Summed again on every read, across every hint's line.
        /// </summary>
        public int Written => Lines.Sum(line => line.Written);

        public int Skipped => Lines.Sum(line => line.Skipped);
    }

    /// <summary>
    /// Writes the hint for every enveloped secret whose hint column is empty or still holds a
    /// fingerprint. A row that already carries a hint is counted as skipped.
    /// </summary>
    public sealed class HintBackfill
    {
        private readonly ISecretProtector _protector;

        private readonly IHintBackfillTarget _target;

        private readonly IReadOnlyList<SecretHint> _hints;

        private readonly Action<string> _progress;

        public HintBackfill(ISecretProtector protector, IHintBackfillTarget target,
                            IReadOnlyList<SecretHint> hints = null, Action<string> progress = null)
        {
            _protector = protector ?? throw new ArgumentNullException(nameof(protector));

            _target = target ?? throw new ArgumentNullException(nameof(target));

            _hints = hints ?? SecretManifest.Hints;

            // A no-op default lets Run call _progress without a null check.
            _progress = progress ?? (message => { });
        }

        public HintBackfillResult Run()
        {
            List<HintBackfillLine> lines = new List<HintBackfillLine>();

            List<string> failures = new List<string>();

            foreach (SecretHint hint in _hints)
            {
                int written = 0;
                int skipped = 0;

                foreach (HintCandidate candidate in _target.HintCandidates(hint))
                {
                    // Rows passed over here count as neither written nor skipped.
                    if (!SecretEnvelope.IsEnvelope(candidate.Secret)) continue;

                    // Only a non-empty, non-fingerprint hint counts as already present. An empty
                    // hint or a fingerprint goes on to TryWrite.
                    if (candidate.CurrentHint.Length > 0 && !SecretHints.IsFingerprint(candidate.CurrentHint))
                        skipped++;
                    else if (TryWrite(candidate, failures))
                        written++;
                }

                lines.Add(new HintBackfillLine(hint, written, skipped));

                _progress(hint.Key + ": " + written + " hint(s) written.");
            }

            return new HintBackfillResult(lines, failures);
        }

        private bool TryWrite(HintCandidate candidate, List<string> failures)
        {
            SecretHint hint = candidate.Hint;

            try
            {
                // The secret is opened under its own column's context. The hint is then derived
                // from that plaintext for the same table and secret column.
                string plainText = _protector.Unprotect(candidate.Secret,
                    new SecretContext(candidate.TenantId, hint.Table, hint.SecretColumn));

                string newHint = _protector.HintFor(plainText, candidate.TenantId, hint.Table, hint.SecretColumn);

                // An unchanged hint is not rewritten and counts in neither total. For example, an
                // empty current hint and an empty derived hint produce no write.
                if (newHint == candidate.CurrentHint) return false;

                _target.ReplaceHint(candidate, newHint);

                return true;
            }
            catch (SecretProtectionException ex)
            {
                // A null row key prints as empty brackets. Exceptions other than
                // SecretProtectionException are not caught and end Run.
                failures.Add(hint.SecretKey + " [" + candidate.RowKey?.ToString() + "]: " + ex.Message);

                return false;
            }
        }
    }
}
