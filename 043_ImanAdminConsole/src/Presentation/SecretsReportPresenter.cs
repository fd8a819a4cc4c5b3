/*
 * Builds the plain-text messages shown after secrets maintenance: conversion to the new format,
 * re-keying, reset, and the scan of job files for fixed-key encryption. Each method takes the
 * result object of one operation and turns its counts, per-item lines and failures into text.
 * Lines are joined with Environment.NewLine, and each optional section is set off by a blank line.
 * The methods share no state and may be called in any order.
 */
using ImanAdminConsole.Services;

using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Utils;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows.Implementation.Secrets;

namespace ImanAdminConsole.Presentation;

/// <summary>
/// The result messages shown after a secrets maintenance operation.
/// </summary>
public static class SecretsReportPresenter
{
    /// <summary>What was converted, what remains, the hints written and what could not be converted.</summary>
    public static string ConversionSummary(ConversionReport report)
    {
        // These two count lines are always present, even when every count is zero.
        string summary =
            $"{report.Database.Converted} table value(s) and {report.JobFiles.Converted} job file attribute(s) converted to the new format." +
            Environment.NewLine + $"Remaining in the old format: {report.Database.Remaining} in tables, {report.JobFiles.Remaining} in job files.";

        // The per-column section is added only when the database report lists columns, and each
        // column supplies its own ToString text.
        if (report.Database.Columns.Count > 0)
        {
            summary += Environment.NewLine + Environment.NewLine + string.Join(
                Environment.NewLine,
                report.Database.Columns.Select(column => column.ToString()));
        }

        // A null Hints value leaves the hints line out entirely.
        if (report.Hints is not null)
        {
            summary += Environment.NewLine + Environment.NewLine +
                $"Hints: {report.Hints.Written} written for converted credentials.";
        }

        // Database failures come first, then job file failures, so that a single heading covers
        // both.
        List<string> failures = [.. report.Database.Failures.Concat(report.JobFiles.Failures)];

        if (failures.Any())
        {
            summary += Environment.NewLine + Environment.NewLine + "Could not be converted and need re-entering:" +
                       Environment.NewLine + string.Join(Environment.NewLine, failures);
        }

        return summary;
    }

    /// <summary>What was re-protected, in how many passes, and what could not be converted.</summary>
    public static string RekeySummary(RekeyResult result)
    {
        // The first-key and retired-key notes collapse to empty strings when their counts are
        // zero, so the sentence simply ends after the pass count.
        int firstKeys = result.Scopes.Count(scope => scope.CreatedFirstKey);
        string firstKeyNote = firstKeys == 0 ? string.Empty : $" {firstKeys} scope(s) received their first key.";

        string retiredNote = result.RetiredTenantWideKeyRefs.Count == 0
            ? string.Empty
            : $" Tenant-wide key {string.Join(", ", result.RetiredTenantWideKeyRefs)} retired.";

        // Each noun follows its own count. For example, 1 scope, 3 converted and 2 passes gives
        // "Completed re-key of 1 scope. 3 values re-protected in 2 passes." The job-file sentence
        // is always appended.
        string summary =
            $"{(result.Resumed ? "Resumed and completed" : "Completed")} re-key of {result.Scopes.Count} " +
            $"{(result.Scopes.Count == 1 ? "scope" : "scopes")}. {result.Converted} " +
            $"{(result.Converted == 1 ? "value" : "values")} re-protected in {result.Passes} " +
            $"{(result.Passes == 1 ? "pass" : "passes")}.{firstKeyNote}{retiredNote}" +
            $"{Environment.NewLine}{Environment.NewLine}" +
            "Job files are re-protected the next time each job is saved; retired keys stay readable until then.";

        // The failure list is appended only when at least one value failed.
        if (result.Failures.Count > 0)
        {
            summary += $"{Environment.NewLine}{Environment.NewLine}{result.Failures.Count} value(s) could not be converted " +
                       $"and need re-entering:{Environment.NewLine}{string.Join(Environment.NewLine, result.Failures)}";
        }

        return summary;
    }

    /// <summary>What the reset blanked.</summary>
    public static string ResetReport(IReadOnlyList<SecretResetReportLine>? blanked)
    {
        // A null list and an empty list both produce the same "nothing was protected" message.
        if (blanked is null || blanked.Count == 0)
        {
            return "No stored credentials were protected by the old key. Job files will ask for their connection strings " +
                   "and passwords when next opened.";
        }

        // Only a count of exactly 1 reads "value". Any other count, including 0, reads "values".
        var lines = blanked.Select(line => $"{line.Table}.{line.Column}: {line.Blanked} {(line.Blanked == 1 ? "value" : "values")}");

        return "The following credentials were blanked and must be re-entered:" +
               Environment.NewLine + Environment.NewLine +
               string.Join(Environment.NewLine, lines) +
               Environment.NewLine + Environment.NewLine +
               "Job files will ask for their connection strings and passwords when next opened.";
    }

    /// <summary>Which job files use the deprecated fixed-key encryption.</summary>
    public static string ScriptReport(IReadOnlyList<LegacyScriptFileReport> reports)
    {
        // A null or empty list gets a single-sentence reply instead of a count.
        if (reports is null || reports.Count == 0)
        {
            return "No job file calls EncryptString or creates PelrobexData.EncDencUtils.";
        }

        // A count of 1 reads "1 job file uses", and 3 reads "3 job files use". Each report is
        // separated from the next by a blank line.
        return $"{reports.Count} job file{(reports.Count == 1 ? " uses" : "s use")} the deprecated fixed-key encryption." +
               " Each will need changing before the old routine is removed." + Environment.NewLine +
               Environment.NewLine + string.Join(Environment.NewLine + Environment.NewLine, reports.Select(report => report.ToString()));
    }
}
