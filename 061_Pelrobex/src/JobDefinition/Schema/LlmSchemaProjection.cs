using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Projects a SchemaSnapshot into a path-per-row JSON document for an LLM
    /// to consume when proposing a transform. Outputs Unix-style paths
    /// (/snapshot/response/data/...) so the LLM treats the schema as a file
    /// tree. Heuristic compression caps the path count for very wide schemas.
    /// </summary>
    public static class LlmSchemaProjection
    {
        private const int SIBLING_KEEP_LIMIT = 5;

        /// <summary>
        /// Returns "{}" when there are no records. Records[0] is treated as the root; later records
        /// are children whose paths are built from their parent's entry in recordAbsolutePath.
        /// </summary>
        public static string ToLlmJson(SchemaSnapshot snapshot, LlmProjectionOptions options = null)
        {
            if (snapshot == null) throw new ArgumentNullException("snapshot");
            if (snapshot.Records == null || snapshot.Records.Count == 0) return "{}";

            LlmProjectionOptions opts = options ?? new LlmProjectionOptions();

            SchemaRecord top = snapshot.Records[0];
            string rootPath = string.IsNullOrEmpty(top.JsonPath) ? "/" : top.JsonPath;

            // Group ids: child records in snapshot order -> g1, g2, ...
            Dictionary<string, string> recordAbsolutePath = new Dictionary<string, string>(StringComparer.Ordinal);
            // The root's base path is empty, so its field paths start with "/" followed by the
            // field's SourcePath or Name, and rootPath is reported separately.
            recordAbsolutePath[top.RecordId ?? string.Empty] = string.Empty; // base path; fields will be appended.

            Dictionary<string, string> recordGroupId = new Dictionary<string, string>(StringComparer.Ordinal);
            List<SchemaRecord> children = new List<SchemaRecord>();
            for (int i = 1; i < snapshot.Records.Count; i++)
            {
                SchemaRecord r = snapshot.Records[i];
                string parentBase;
                string parentPath = r.ParentRecordId ?? string.Empty;
                // A parent must appear earlier in Records to be found here. An unseen or unknown
                // parent falls back to the empty base, so the child's path is rooted at "/".
                if (!recordAbsolutePath.TryGetValue(parentPath, out parentBase)) parentBase = string.Empty;

                // Slashes are trimmed so joining never doubles them. For example, a parent base
                // "/a" and a JsonPath "/b/" combine to "/a/b".
                string current = (r.JsonPath ?? string.Empty).Trim('/');
                string combined = parentBase + "/" + current;
                recordAbsolutePath[r.RecordId ?? string.Empty] = combined;
                // Group ids follow snapshot order among the children only, so the second record
                // becomes g1, the third g2, and so on.
                recordGroupId[r.RecordId ?? string.Empty] = "g" + (children.Count + 1).ToString(CultureInfo.InvariantCulture);
                children.Add(r);
            }

            // Build flat path list.
            JArray paths = new JArray();
            // Path ids run across all records in order, giving p1..pN with no gaps before
            // summarising.
            int pathOrdinal = 0;
            AppendFields(paths, top, recordAbsolutePath[top.RecordId ?? string.Empty], null, ref pathOrdinal);
            foreach (SchemaRecord child in children)
            {
                // Each child's rows carry the child's own group id, even though the key is named
                // parentGroup.
                string parentGroupId = recordGroupId[child.RecordId ?? string.Empty];
                AppendFields(paths, child, recordAbsolutePath[child.RecordId ?? string.Empty], parentGroupId, ref pathOrdinal);
            }

            // Sibling compression for very wide schemas.
            if (paths.Count > opts.MaxPathsBeforeSummarise)
            {
                // Summary rows get no "id", and the kept rows keep their original p-numbers, so
                // ids can skip after compression.
                paths = SummariseBySiblings(paths);
            }

            // Build groups block.
            JArray groups = new JArray();
            foreach (SchemaRecord child in children)
            {
                JObject g = new JObject();
                g["id"] = recordGroupId[child.RecordId ?? string.Empty];
                g["path"] = recordAbsolutePath[child.RecordId ?? string.Empty];
                if (child.ObservedCounts != null && child.ObservedCounts.Count > 0)
                {
                    // observedCounts holds one count per input record, so its length is the sample
                    // count taken by DeriveSampleCount.
                    g["observedCounts"] = new JArray(child.ObservedCounts);
                }
                g["childCandidate"] = child.ChildCandidate;
                g["pivotCandidate"] = child.PivotCandidate;
                if (child.PivotCandidate)
                {
                    // pivotMaxSeen is written only when PivotCandidate is true, because it is zero
                    // otherwise.
                    g["pivotMaxSeen"] = child.PivotMaxSeen;
                }
                groups.Add(g);
            }

            // Top-level object
            JObject root = new JObject();
            root["rootPath"] = rootPath;
            int sampleCount = DeriveSampleCount(children);
            if (sampleCount > 0) root["sampleCount"] = sampleCount;
            root["paths"] = paths;
            if (groups.Count > 0) root["groups"] = groups;

            if (opts.IncludeStats)
            {
                JObject stats = new JObject();
                // This is counted after summarising, so it includes summary rows and leaves out
                // elided ones.
                stats["distinctPaths"] = paths.Count;
                stats["maxDepth"] = ComputeMaxDepth(paths);
                stats["recordCount"] = snapshot.Records.Count;
                root["stats"] = stats;
            }

            return root.ToString(Formatting.Indented);
        }

        /// <summary>
        /// pathOrdinal is passed by ref so that numbering carries on from one record to the next.
        /// </summary>
        private static void AppendFields(JArray pathsArr, SchemaRecord rec, string basePath, string parentGroupId, ref int pathOrdinal)
        {
            if (rec.Fields == null) return;
            foreach (SchemaField f in rec.Fields)
            {
                pathOrdinal = pathOrdinal + 1;
                JObject row = new JObject();
                row["id"] = "p" + pathOrdinal.ToString(CultureInfo.InvariantCulture);
                // SourcePath wins over Name. The leading slash is stripped because a separator is
                // added below.
                string relPath = (f.SourcePath ?? f.Name ?? string.Empty).TrimStart('/');
                row["path"] = basePath + "/" + relPath;
                row["type"] = f.DataType ?? "string";
                // An explicit Cardinality wins. Otherwise a nullable field shows as "0..1" and a
                // non-nullable one as "1".
                row["card"] = !string.IsNullOrEmpty(f.Cardinality) ? f.Cardinality : (f.IsNullable ? "0..1" : "1");
                if (parentGroupId != null) row["parentGroup"] = parentGroupId;
                if (f.SampleValues != null && f.SampleValues.Count > 0)
                {
                    row["samples"] = new JArray(f.SampleValues);
                }
                pathsArr.Add(row);
            }
        }

        /// <summary>
        /// Group leaf paths by their parent path. For parents with more than
        /// SIBLING_KEEP_LIMIT direct leaf children, keep five and append one
        /// summary entry of type "summary" whose samples surface the count of
        /// elided siblings.
        /// </summary>
        private static JArray SummariseBySiblings(JArray paths)
        {
            Dictionary<string, List<JObject>> byParent = new Dictionary<string, List<JObject>>(StringComparer.Ordinal);
            List<string> parentOrder = new List<string>();
            foreach (JObject row in paths)
            {
                string p = (string)row["path"] ?? string.Empty;
                int lastSlash = p.LastIndexOf('/');
                // The parent is everything before the last slash. A path with no slash, or one
                // whose only slash is at index 0, groups under "/".
                string parent = lastSlash > 0 ? p.Substring(0, lastSlash) : "/";
                List<JObject> list;
                if (!byParent.TryGetValue(parent, out list))
                {
                    list = new List<JObject>();
                    byParent[parent] = list;
                    // parentOrder keeps the order in which each parent was first seen, so the
                    // output follows the input order rather than dictionary order.
                    parentOrder.Add(parent);
                }
                list.Add(row);
            }

            JArray output = new JArray();
            foreach (string parent in parentOrder)
            {
                List<JObject> siblings = byParent[parent];
                if (siblings.Count <= SIBLING_KEEP_LIMIT)
                {
                    foreach (JObject s in siblings) output.Add(s);
                }
                else
                {
                    // With 8 siblings, the first 5 are kept in input order and one summary row
                    // says "3 more scalar fields".
                    for (int i = 0; i < SIBLING_KEEP_LIMIT; i++) output.Add(siblings[i]);
                    int elided = siblings.Count - SIBLING_KEEP_LIMIT;
                    JObject summary = new JObject();
                    summary["path"] = parent + "/...";
                    summary["type"] = "summary";
                    summary["samples"] = new JArray((elided.ToString(CultureInfo.InvariantCulture) + " more scalar fields"));
                    output.Add(summary);
                }
            }
            return output;
        }

        /// <summary>
        /// The first child that has counts decides the result. Returns 0 when none has counts, and
        /// sampleCount is then left out.
        /// </summary>
        private static int DeriveSampleCount(List<SchemaRecord> children)
        {
            // The first child record carrying observed counts gives the sample count.
            int max = 0;
            foreach (SchemaRecord r in children)
            {
                if (r.ObservedCounts != null && r.ObservedCounts.Count > 0)
                {
                    return r.ObservedCounts.Count;
                }
            }
            return max;
        }

        private static int ComputeMaxDepth(JArray paths)
        {
            int max = 0;
            foreach (JToken t in paths)
            {
                // Depth is the number of slashes, so "/a/b/c" counts as 3.
                JObject row = (JObject)t;
                string p = (string)row["path"] ?? string.Empty;
                int depth = 0;
                for (int i = 0; i < p.Length; i++)
                {
                    if (p[i] == '/') depth++;
                }
                if (depth > max) max = depth;
            }
            return max;
        }
    }

    /// <summary>
    /// Options for ToLlmJson. Passing null uses these defaults.
    /// </summary>
    public sealed class LlmProjectionOptions
    {
        /// <summary>
        /// When the resulting JSON path count exceeds this value, the
        /// projection compresses leaves under each parent to the first five
        /// siblings and appends a single summary entry with samples surfacing
        /// the elided count. Default 300.
        /// </summary>
        public int MaxPathsBeforeSummarise { get; set; } = 300;

        /// <summary>
        /// When true, an additional top-level "stats" object is emitted.
        /// Default true; turn off when token budget is tight.
        /// </summary>
        public bool IncludeStats { get; set; } = true;
    }
}
