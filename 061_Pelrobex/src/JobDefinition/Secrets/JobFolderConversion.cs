using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Pelrobex.JobDefinition;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.JobDefinition.Secrets
{
    /// <summary>
    /// One file's outcome in a folder conversion.
    /// </summary>
    public sealed class JobFileConversionLine
    {
        public JobFileConversionLine(string file, int converted, int remaining, string error)
        {
            this.File = file;
            this.Converted = converted;
            this.Remaining = remaining;
            this.Error = error;
        }

        /// <summary>The job file, absolute or as given.</summary>
        public string File { get; }
        /// <summary>Secrets re-sealed in this pass.</summary>
        public int Converted { get; }
        /// <summary>Legacy secrets left afterwards: zero on success, the blockers otherwise.</summary>
        public int Remaining { get; }
        /// <summary>Why the file was not inspected at all; null when it was.</summary>
        public string Error { get; }

        /// <summary>
        /// Formats as "name: skipped, reason", or as "name: N converted" with ", M remaining" when
        /// M &gt; 0.
        /// </summary>
        public override string ToString()
        {
            return Path.GetFileName(this.File) + ": "
                + (this.Error != null ? "skipped, " + this.Error : this.Converted + " converted"
                    + (this.Remaining > 0 ? ", " + this.Remaining + " remaining" : string.Empty));
        }
    }

    /// <summary>
    /// A folder pass's outcome.
    /// </summary>
    public sealed class JobFolderConversionResult
    {
        public JobFolderConversionResult(
            IReadOnlyList<JobFileConversionLine> files, IReadOnlyList<string> failures)
        {
            this.Files = files;
            this.Failures = failures;
        }

        public IReadOnlyList<JobFileConversionLine> Files { get; }
        /// <summary>One entry per secret that refused conversion.</summary>
        public IReadOnlyList<string> Failures { get; }

        /// <summary>Secrets re-sealed across the whole folder.</summary>
        public int Converted => this.Files.Sum(line => line.Converted);
        /// <summary>Legacy secrets left across the whole folder.</summary>
        public int Remaining => this.Files.Sum(line => line.Remaining);
    }

    /// <summary>
    /// Conversion of a folder of job definitions from the legacy secret format to the current one.
    /// </summary>
    /// <remarks>
    /// Only a file in which at least one secret was re-sealed is saved; a file holding no legacy
    /// secret is left untouched, so a re-run is quiet on disk.
    /// </remarks>
    public sealed class JobFolderConversion
    {
        /// <summary>Job file extensions, current and the autosave forms beside them; matched case-blind.</summary>
        private static readonly string[] PATTERNS = new[] { "*.xml*", "*.autosav*" };

        private readonly JobDefinitionSecrets _secrets;
        private readonly string _folder;
        private readonly IFileSystem _fileSystem;

        public JobFolderConversion(JobDefinitionSecrets secrets, string folder, IFileSystem fileSystem)
        {
            this._secrets = secrets ?? throw new ArgumentNullException(nameof(secrets));
            this._fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            // A null, empty or whitespace folder is rejected at construction.
            this._folder = string.IsNullOrWhiteSpace(folder)
                ? throw new ArgumentException("A job folder must be supplied.", nameof(folder)) : folder;
        }

        /// <summary>
        /// Legacy secrets still held in the folder, for the count before and the re-check after. A
        /// file that will not parse contributes nothing here; <see cref="Run"/> reports it.
        /// </summary>
        public int CountRemaining()
        {
            int remaining = 0;
            foreach (string file in this.Files())
            {
                try
                {
                    // Each file is parsed independently, and a file that fails to parse is ignored
                    // here.
                    remaining += this._secrets.CountLegacy(new JobDefinition(file, this._fileSystem));
                }
                catch (Exception)
                {
                    // Reported as a line by Run; the count is advisory either way.
                }
            }
            return remaining;
        }

        /// <summary>Converts every job in the folder, saving each file it re-seals something in.</summary>
        public JobFolderConversionResult Run(Action<string> progress = null)
        {
            List<JobFileConversionLine> lines = new List<JobFileConversionLine>();
            List<string> failures = new List<string>();

            foreach (string file in this.Files())
            {
                JobFileConversionLine line = this.ConvertFile(file, failures);
                lines.Add(line);
                // Progress is reported once per file, after that file finishes.
                progress?.Invoke(line.ToString());
            }
            return new JobFolderConversionResult(lines, failures);
        }

        private JobFileConversionLine ConvertFile(string file, List<string> failures)
        {
            JobDefinition jobDef;
            try
            {
                // An unparsable file yields a line with Error set and counts of zero; the folder
                // pass continues.
                jobDef = new JobDefinition(file, this._fileSystem);
            }
            catch (Exception exception)
            {
                // Not a job definition, or one the engine cannot read: left alone rather than guessed at.
                return new JobFileConversionLine(file, 0, 0,
                    "not a job definition (" + exception.Message + ")");
            }

            // Nothing legacy in this file: leave it untouched.
            if (this._secrets.CountLegacy(jobDef) == 0)
            {
                return new JobFileConversionLine(file, 0, 0, null);
            }

            int converted = this._secrets.ConvertLegacy(jobDef, failures);
            // The file is saved only when something changed; if every conversion failed, the file
            // is left on disk unchanged.
            if (converted > 0)
            {
                jobDef.SaveDocument(file, this._fileSystem);
            }
            // Remaining is recounted after conversion, so it equals the number of secrets that
            // failed.
            return new JobFileConversionLine(file, converted, this._secrets.CountLegacy(jobDef), null);
        }

        /// <summary>Files in the folder, case-blind on the extension, once each, in a stable order.</summary>
        private IEnumerable<string> Files()
        {
            if (!this._fileSystem.Directory.Exists(this._folder))
            {
                return Enumerable.Empty<string>();
            }
            // The two patterns can match the same file; Distinct drops the repeats. Sorting gives
            // a stable processing order, and only the top folder is searched.
            return PATTERNS
                .SelectMany(pattern => this._fileSystem.Directory.GetFiles(
                    this._folder, pattern, SearchOption.TopDirectoryOnly))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(file => file, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
