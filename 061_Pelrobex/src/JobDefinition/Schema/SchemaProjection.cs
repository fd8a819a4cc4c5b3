using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// A user shape instruction that re-shapes one kind of (naturally repeating) group: every group with that
    /// match key is unrolled into a fixed run of record occurrences.
    /// </summary>
    public class SchemaShapeSetting
    {
        /// <summary>
        /// The match key of the group to re-shape – its canonical location in the schema, e.g. "lines/line".
        /// </summary>
        public string RecordMatchKey { get; set; }

        /// <summary>The number of occurrences to unroll the group into; must be at least 1.</summary>
        public int PivotCount { get; set; } = 1;
    }

    /// <summary>The user shape instructions to be applied to a detected snapshot.</summary>
    public class SchemaShapeSettings
    {
        public List<SchemaShapeSetting> Pivots { get; set; } = new List<SchemaShapeSetting>();
    }

    /// <summary>
    /// Applies user shape instructions to a detected (natural) <see cref="SchemaSnapshot"/>, producing
    /// the schema a data management tool builds its field mappings from.
    /// </summary>
    /// <remarks>
    /// Pivoting merges the multiple occurrences of an otherwise repeating record/group into its parent record
    /// as consecutively numbered copies of the group's fields. The natural detection result is left untouched.
    /// </remarks>
    public static class SchemaProjection
    {
        /// <summary>
        /// Matches a numbered array segment such as "[3]" and captures the digits. The empty form
        /// "[]" does not match.
        /// </summary>
        private static readonly Regex INDEXED_SEGMENT = new Regex("\\[(\\d+)\\]", RegexOptions.Compiled);

        /// <summary>
        /// Produces the pivoted copy of a natural snapshot. <paramref name="natural"/> is not modified,
        /// whether or not any settings are supplied.
        /// </summary>
        public static SchemaSnapshot Apply(SchemaSnapshot natural, SchemaShapeSettings shapeSettings)
        {
            if (natural == null)
                throw new ArgumentNullException(nameof(natural));

            Dictionary<string, int> pivots = new Dictionary<string, int>(StringComparer.Ordinal);

            if (shapeSettings?.Pivots != null)
                foreach (SchemaShapeSetting setting in shapeSettings.Pivots)
                {
                    // A count of zero or less is rejected before anything is cloned, so a bad
                    // setting leaves no partial result.
                    if (setting.PivotCount < 1)
                        throw new ArgumentOutOfRangeException(nameof(shapeSettings), $"PivotCount for '{setting.RecordMatchKey}' must be at least 1.");

                    // When two settings normalise to the same key, the later one wins.
                    pivots[SchemaSourcePath.NormaliseGroupKey(setting.RecordMatchKey)] = setting.PivotCount;
                }

            // Validation runs before cloning, so every pivoted key exists, is not the top record,
            // and has only pivoted descendants.
            ValidateSettings(natural, pivots);

            SchemaSnapshot pivoted = new SchemaSnapshot
            {
                HierarchyType         = natural.HierarchyType,
                OnChangeFieldPosition = natural.OnChangeFieldPosition,
                NamespaceDeclarations = natural.NamespaceDeclarations
            };

            // Pivoted groups are kept aside in their own map so that a group nested under a pivoted group can
            // still resolve it as its parent.
            Dictionary<string, SchemaRecord> clonesByGroupKey = new Dictionary<string, SchemaRecord>(StringComparer.Ordinal);
            // A pivoted record is not added to the output records; it exists only so its fields
            // can be folded into a parent.
            Dictionary<string, SchemaRecord> pivotedClonesByGroupKey = new Dictionary<string, SchemaRecord>(StringComparer.Ordinal);
            SchemaRecord topClone = null;
            List<SchemaRecord> pivotedSourcesInOrder = new List<SchemaRecord>();

            foreach (SchemaRecord record in natural.Records)
            {
                if (record.MatchKey != null && pivots.ContainsKey(SchemaSourcePath.NormaliseGroupKey(record.MatchKey)))
                {
                    SchemaRecord pivot = CloneRecord(record);
                    pivotedSourcesInOrder.Add(pivot);
                    pivotedClonesByGroupKey[SchemaSourcePath.NormaliseGroupKey(record.MatchKey)] = pivot;
                    continue;
                }

                SchemaRecord clone = CloneRecord(record);
                pivoted.Records.Add(clone);
                // The first unpivoted record in document order is treated as the top record, and
                // groups directly under the root fold into it.
                topClone = topClone ?? clone;

                if (clone.MatchKey != null)
                    clonesByGroupKey[SchemaSourcePath.NormaliseGroupKey(clone.MatchKey)] = clone;
            }

            // Sources are collected in document order and processed in reverse so that a pivoted group nested under
            // another pivoted group is folded into its parent before that parent is itself pivoted.
            for (int i = pivotedSourcesInOrder.Count - 1; i >= 0; i--)
            {
                SchemaRecord source = pivotedSourcesInOrder[i];
                SchemaRecord parent = ResolvePivotParent(source, pivotedClonesByGroupKey, clonesByGroupKey, topClone);

                if (parent == null)
                    throw new InvalidOperationException($"Pivoted record '{source.RecordId}' has no un-pivoted parent record '{source.ParentRecordId}'.");

                // Pivoted descendants were folded in first, so the fields copied here already
                // include their numbered occurrences.
                AppendPivotFields(parent, source, pivots[SchemaSourcePath.NormaliseGroupKey(source.MatchKey)]);
            }

            // A pivot can reduce the whole read to a single record; collapse the declared hierarchy accordingly.
            if (pivoted.Records.Count == 1)
                pivoted.HierarchyType = Pelrobex.Resources.eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

            return pivoted;
        }

        /// <summary>
        /// Resolves the clone a pivoted group occurrence hangs off: its nearest ancestor, found by removing the
        /// group's relative path from the end of its match key.
        /// </summary>
        private static SchemaRecord ResolvePivotParent(SchemaRecord record, Dictionary<string, SchemaRecord> pivotedClonesByGroupKey, Dictionary<string, SchemaRecord> clonesByGroupKey, SchemaRecord topClone)
        {
            string groupKey    = SchemaSourcePath.NormaliseGroupKey(record.MatchKey);
            string relativeKey = SchemaSourcePath.NormaliseGroupKey((record.JsonPath ?? string.Empty).Trim('/'));

            // A group whose relative path is its whole match key hangs directly off the root, so
            // it attaches to the top record.
            if (string.Equals(groupKey, relativeKey, StringComparison.Ordinal))
                return topClone;

            string suffix = "/" + relativeKey;

            // If the match key does not end with the relative path, no ancestor can be derived,
            // and Apply reports a missing parent.
            if (!groupKey.EndsWith(suffix, StringComparison.Ordinal))
                return null;

            string ancestorGroupKey = groupKey.Substring(0, groupKey.Length - suffix.Length);

            // A pivoted ancestor is preferred, so a nested pivot folds into the ancestor's clone
            // before that clone is itself folded upward.
            if (pivotedClonesByGroupKey.TryGetValue(ancestorGroupKey, out SchemaRecord pivotedAncestor))
                return pivotedAncestor;

            clonesByGroupKey.TryGetValue(ancestorGroupKey, out SchemaRecord ancestor);
            return ancestor;
        }

        /// <summary>
        /// Derives shape settings from a snapshot that carries indexed (json/xml) field source paths – the inverse of
        /// <see cref="Apply"/>: each indexed segment of a source path is recorded against the group it belongs to,
        /// and the highest index observed for a group becomes its pivot count.
        /// </summary>
        public static SchemaShapeSettings Derive(SchemaSnapshot snapshot)
        {
            if (snapshot == null)
                throw new ArgumentNullException(nameof(snapshot));

            Dictionary<string, int> countByMatchKey = new Dictionary<string, int>(StringComparer.Ordinal);
            List<string> matchKeysInOrder = new List<string>();

            foreach (SchemaRecord record in snapshot.Records)
                foreach (SchemaField field in record.Fields)
                {
                    if (string.IsNullOrEmpty(field.SourcePath))
                        continue;

                    // Fields of the top record use their source path as given; other records
                    // prefix it with their own match key.
                    string recordBase = record == snapshot.TopRecord ? string.Empty : record.MatchKey;

                    for (Match match = INDEXED_SEGMENT.Match(field.SourcePath); match.Success; match = match.NextMatch())
                    {
                        // Each indexed segment identifies its own group: the index is recorded against the path up to
                        // that segment, with any earlier indexes collapsed to "[]".
                        string groupPath = INDEXED_SEGMENT.Replace(field.SourcePath.Substring(0, match.Index), "[]") + "[]";
                        string matchKey  = SchemaSourcePath.Compose(recordBase, groupPath);
                        // The digits come from the regex capture, so parsing only fails on
                        // overflow, which throws.
                        int    observed  = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);

                        if (!countByMatchKey.TryGetValue(matchKey, out int known))
                        {
                            countByMatchKey.Add(matchKey, observed);
                            matchKeysInOrder.Add(matchKey);
                        }
                        else if (observed > known)
                            countByMatchKey[matchKey] = observed;
                    }
                }

            SchemaShapeSettings settings = new SchemaShapeSettings();

            // Settings come out in the order each group was first seen, which keeps repeated
            // derivations stable.
            foreach (string matchKey in matchKeysInOrder)
                settings.Pivots.Add(new SchemaShapeSetting { RecordMatchKey = matchKey, PivotCount = countByMatchKey[matchKey] });

            return settings;
        }

        private static void ValidateSettings(SchemaSnapshot natural, Dictionary<string, int> pivotByMatchKey)
        {
            foreach (string matchKey in pivotByMatchKey.Keys)
            {
                SchemaRecord target = natural.Records.Find(r => string.Equals(SchemaSourcePath.NormaliseGroupKey(r.MatchKey), matchKey, StringComparison.Ordinal));

                if (target == null)
                    throw new InvalidOperationException($"Shape setting targets match key '{matchKey}' which is not present in the snapshot.");

                // A record without a parent id counts as the top record.
                if (string.IsNullOrEmpty(target.ParentRecordId))
                    throw new InvalidOperationException($"The top record '{target.RecordId}' cannot be pivoted.");

                string descendantPrefix = matchKey + "/";
                // A child group is allowed only if it is itself pivoted, because only then can it
                // be folded before its parent.
                SchemaRecord descendant = natural.Records.Find(r => r.MatchKey != null
                    && SchemaSourcePath.NormaliseGroupKey(r.MatchKey).StartsWith(descendantPrefix, StringComparison.Ordinal)
                    && !(pivotByMatchKey.ContainsKey(SchemaSourcePath.NormaliseGroupKey(r.MatchKey))));

                if (descendant != null)
                    throw new InvalidOperationException($"Record '{target.RecordId}' cannot be pivoted while it has child record '{descendant.RecordId}'.");
            }
        }

        /// <summary>
        /// Copies the group's fields onto the parent as <paramref name="pivotCount"/> numbered occurrences.
        /// Occurrences beyond the minimum observed count are marked nullable.
        /// </summary>
        private static void AppendPivotFields(SchemaRecord parent, SchemaRecord record, int pivotCount)
        {
            // With no observed counts this is 0, so every occurrence becomes nullable.
            int observedCount = MinObservedCount(record);
            // The new fields continue numbering after the parent's existing fields.
            int ordinal = parent.Fields.Count;

            for (int occurrence = 1; occurrence <= pivotCount; occurrence++)
            {
                string relativePath = IndexLastGroupSegment(record.JsonPath, occurrence);
                // For example, with observed counts {2,4} and a pivot count of 3, only the third
                // occurrence is optional.
                bool nullableOccurrence = occurrence > observedCount;

                foreach (SchemaField field in record.Fields)
                {
                    // Flattened (csv) fields carry no source path of their own, so their name is used instead.
                    string sourcePath = relativePath + "/" + (string.IsNullOrEmpty(field.SourcePath) ? field.Name : field.SourcePath);

                    bool optional = field.IsNullable || nullableOccurrence;

                    parent.Fields.Add(new SchemaField
                    {
                        Name         = UniqueFieldName(parent, PathToFieldName(sourcePath)),
                        Ordinal      = ordinal++,
                        DataType     = field.DataType,
                        SourcePath   = sourcePath,
                        Cardinality  = optional ? "0..1" : "1",
                        IsNullable   = optional,
                        SampleValues = field.SampleValues != null ? new List<string>(field.SampleValues) : null
                    });
                }
            }
        }

        /// <summary>
        /// The smallest observed occurrence count of the group, or 0 when nothing was observed.
        /// </summary>
        private static int MinObservedCount(SchemaRecord record)
        {
            if (record.ObservedCounts == null || record.ObservedCounts.Count == 0)
                return 0;

            int count = int.MaxValue;

            foreach (int observed in record.ObservedCounts)
                if (observed < count)
                    count = observed;

            return count;
        }

        /// <summary>
        /// Numbers the last "[]" segment of a group path, or appends the number when there is none:
        /// "lines[]/items[]" at occurrence two becomes "lines[]/items[2]".
        /// </summary>
        private static string IndexLastGroupSegment(string relativePath, int occurrence)
        {
            string path = relativePath ?? string.Empty;
            string numbered = "[" + occurrence.ToString(CultureInfo.InvariantCulture) + "]";

            int last = path.LastIndexOf("[]", StringComparison.Ordinal);

            // A path with no "[]" just gets the number appended: "items" at occurrence 2 becomes
            // "items[2]".
            return last < 0 ? path + numbered : path.Substring(0, last) + numbered + path.Substring(last + 2);
        }

        private static string PathToFieldName(string sourcePath)
        {
            // For example, "lines[]/items[2]/qty" becomes "lines_items_2_qty".
            return sourcePath.Replace("[]", string.Empty).Replace("[", "_").Replace("]", string.Empty).Replace('/', '_');
        }

        private static string UniqueFieldName(SchemaRecord record, string name)
        {
            if (!record.HasField(name))
                return name;

            int suffix = 2;

            // Searching starts at 2, so the first duplicate of "x" becomes "x_2".
            while (record.HasField(name + "_" + suffix.ToString(CultureInfo.InvariantCulture)))
                suffix++;

            return name + "_" + suffix.ToString(CultureInfo.InvariantCulture);
        }

        private static SchemaRecord CloneRecord(SchemaRecord record)
        {
            SchemaRecord clone = new SchemaRecord
            {
                RecordId             = record.RecordId,
                ParentRecordId       = record.ParentRecordId,
                OnChangeFieldValue   = record.OnChangeFieldValue,
                MatchKey             = record.MatchKey,
                JsonPath             = record.JsonPath,
                ObservedCounts       = record.ObservedCounts != null ? new List<int>(record.ObservedCounts) : null,
                ChildCandidate       = record.ChildCandidate,
                PivotCandidate       = record.PivotCandidate,
                PivotMaxSeen         = record.PivotMaxSeen
            };

            foreach (SchemaField field in record.Fields)
                clone.Fields.Add(new SchemaField
                {
                    Name         = field.Name,
                    Ordinal      = field.Ordinal,
                    DataType     = field.DataType,
                    OnChangeValue = field.OnChangeValue,
                    SourcePath   = field.SourcePath,
                    Cardinality  = field.Cardinality,
                    IsNullable   = field.IsNullable,
                    SampleValues = field.SampleValues != null ? new List<string>(field.SampleValues) : null
                });

            return clone;
        }
    }
}
