using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Pelrobex.JobDefinition.Secrets
{
    /// <summary>
    /// A job file whose scripts use the deprecated fixed-key encryption, and the calls found in it.
    /// </summary>
    public sealed class LegacyScriptFileReport
    {
        public LegacyScriptFileReport(string path, IReadOnlyList<LegacyScriptCall> calls)
        {
            Path = path;
            Calls = calls;
        }

        public string Path { get; }

        public IReadOnlyList<LegacyScriptCall> Calls { get; }

        public override string ToString()
        {
            return Path + Environment.NewLine + string.Join(Environment.NewLine, Calls.Select(call => "  " + call));
        }
    }

    /// <summary>
    /// Finds the job files that call EncryptString or create PelrobexData.EncDencUtils in a script.
    /// </summary>
    public static class LegacyScriptUsage
    {
        private static readonly string[] MARKERS = { "EncryptString", "PelrobexData.EncDencUtils" };

        /// <summary>
        /// Every job file (*.xml) of the folder with at least one such call: each attribute or text that holds one,
        /// named by its element (and its id where it has one) and trimmed to the line of the call.
        /// </summary>
        public static IReadOnlyList<LegacyScriptFileReport> ScanFolder(string folder)
        {
            var reports = new List<LegacyScriptFileReport>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return reports;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.OrdinalIgnoreCase))
            {
                var document = new XmlDocument();
                try
                {
                    document.Load(file);
                }
                catch (XmlException)
                {
                    continue;
                }
                var calls = new List<LegacyScriptCall>();
                foreach (XmlNode node in document.SelectNodes("//@*|//text()"))
                {
                    foreach (string line in node.Value.Split('\n').Where(line => MARKERS.Any(marker => line.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0)))
                    {
                        XmlElement owner = (node as XmlAttribute)?.OwnerElement ?? node.ParentNode as XmlElement;
                        string id = owner?.GetAttribute("id");
                        calls.Add(new LegacyScriptCall(owner?.Name + (string.IsNullOrEmpty(id) ? string.Empty : " " + id), line.Trim()));
                    }
                }
                if (calls.Count > 0)
                {
                    reports.Add(new LegacyScriptFileReport(file, calls));
                }
            }
            return reports;
        }
    }
}
