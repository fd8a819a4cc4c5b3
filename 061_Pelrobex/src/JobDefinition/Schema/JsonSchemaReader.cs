/*
 * Parses a JSON document once at construction, rejecting text longer than MaxBytes, and infers a
 * record/field schema from it on each DetectSchema call. DetectSchema chooses the samples and
 * walks each object into a tree of GroupBuilder objects. Nested object properties become
 * path-prefixed fields of the same group, while each array becomes a child group. FieldBuilder
 * objects tally presence, nulls, token types and sample texts for each scalar path. The tree is
 * then flattened, parents first, into SchemaRecord entries with normalised names, inferred types
 * and cardinality. Each call builds fresh builders, so only the parsed document is shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// JSON implementation of <see cref="IJsonSchemaReader"/>. The constructor parses
    /// the document once.
    ///
    /// <para>
    /// <b>Document shapes:</b>
    /// <list type="bullet">
    ///   <item>Top-level array of objects (canonical case): each object contributes to one iteration.</item>
    ///   <item>Single top-level object: treated as a single-iteration sample container.</item>
    ///   <item>JPath <c>rootPath</c>: navigate to a sub-tree first.</item>
    /// </list>
    /// </para>
    ///
    /// <para>
    /// <b>Grouping decision:</b> properties of nested objects are flattened into fields of the
    /// enclosing record, with their path segments joined by underscores. Every array becomes a child
    /// record keyed by its path without the <c>[]</c> suffix; arrays of scalars become a child record
    /// with a single <c>value</c> field. Observed array sizes are kept in
    /// <see cref="SchemaRecord.ObservedCounts"/> and checked against
    /// <see cref="JsonReadOptions.PivotThreshold"/> to mark pivot candidates.
    /// </para>
    /// </summary>
    public class JsonSchemaReader : IJsonSchemaReader
    {
        private const string TOP_RECORD_ID = "Root";

        private readonly JsonReadOptions _options;
        private readonly JToken _document;

        public JsonSchemaReader(string jsonContent, JsonReadOptions options)
        {
            _options = options ?? new JsonReadOptions();
            if (jsonContent == null) throw new ArgumentNullException(nameof(jsonContent));
            // The limit is checked against the string's character count before parsing, so
            // oversized text never reaches JToken.Parse.
            if (jsonContent.Length > _options.MaxBytes)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "JSON payload length {0} exceeds JsonReadOptions.MaxBytes {1}.",
                    jsonContent.Length, _options.MaxBytes));
            _document = JToken.Parse(jsonContent);
        }

        /// <summary>
        /// The stream is read in full and checked in ReadAllWithLimit, then checked again by the
        /// string constructor. Null options resolve to defaults in both places.
        /// </summary>
        public JsonSchemaReader(Stream jsonStream, JsonReadOptions options)
            : this(ReadAllWithLimit(jsonStream, (options ?? new JsonReadOptions()).MaxBytes), options)
        {
        }

        public SchemaSnapshot DetectSchema(string rootPath = null)
        {
            // Resolve the iteration list (the records we sample from).
            List<JToken> samples = ResolveSamples(rootPath, out var resolvedRoot);

            // The top group's path records how the samples were chosen: '/', '/[]' or the supplied
            // rootPath.
            var topGroup = new GroupBuilder
            {
                RecordId = TOP_RECORD_ID,
                ParentRecordId = string.Empty,
                JsonPath = resolvedRoot,
                Options = _options
            };

            // Samples that are neither objects nor scalars, such as arrays nested directly in the
            // root array, are skipped.
            foreach (var sample in samples)
            {
                if (sample is JObject obj)
                {
                    ProcessGroupIteration(obj, topGroup);
                }
                else if (sample is JValue scalar)
                {
                    // Degenerate top-level scalar input: record as a single field named 'value'
                    // so the consumer doesn't get an empty snapshot.
                    topGroup.TotalIterations++;
                    // Each top-level scalar counts as one iteration, so a root array of 3 numbers
                    // gives one 'value' field seen 3 times.
                    topGroup.ObserveScalar("value", scalar);
                }
            }

            // Implicit whenever the top group gained a child group, meaning some array was seen
            // under the samples; Flat otherwise.
            var snapshot = new SchemaSnapshot
            {
                HierarchyType = topGroup.ChildGroups.Count > 0
                    ? eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit
                    : eInputReaderHeirarchyType.eInputReaderHeirarchyFlat
            };

            FlattenToRecords(topGroup, snapshot.Records);
            return snapshot;
        }

        private List<JToken> ResolveSamples(string rootPath, out string resolvedRoot)
        {
            // An explicit rootPath takes precedence over the document's own shape. If it resolves
            // to an array, its elements become the samples; otherwise the node itself is the
            // single sample.
            if (!string.IsNullOrEmpty(rootPath))
            {
                resolvedRoot = rootPath;
                var navigated = NavigateJPath(_document, rootPath);
                // A missing property anywhere on the path ends detection with an exception rather
                // than an empty snapshot.
                if (navigated == null)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "JPath rootPath '{0}' did not resolve against the supplied document.", rootPath));
                return ExpandSamples(navigated);
            }

            // Without a rootPath, a top-level array gives one sample per element, and any other
            // root is a single sample.
            if (_document is JArray arr)
            {
                resolvedRoot = "/[]";
                return new List<JToken>(arr);
            }

            resolvedRoot = "/";
            return new List<JToken> { _document };
        }

        private static List<JToken> ExpandSamples(JToken node)
        {
            var result = new List<JToken>();
            if (node is JArray arr)
            {
                foreach (var item in arr)
                    result.Add(item);
            }
            else
            {
                result.Add(node);
            }
            return result;
        }

        private static JToken NavigateJPath(JToken start, string jpath)
        {
            if (string.IsNullOrEmpty(jpath) || jpath == "/")
                return start;

            // Leading slashes are trimmed and empty segments skipped, so '/a//b' reaches the same
            // node as 'a/b'.
            var segments = jpath.TrimStart('/').Split('/');
            JToken current = start;
            foreach (var raw in segments)
            {
                if (current == null)
                    return null;

                var segment = raw;
                // A trailing [] is only stripped, never used to step into an array. After 'data[]'
                // the current node is the array itself, so 'data[]/x' returns null because an
                // array is not a JObject. An array therefore only works as the last segment, where
                // ExpandSamples spreads it.
                if (segment.EndsWith("[]", StringComparison.Ordinal))
                {
                    segment = segment.Substring(0, segment.Length - 2);
                }

                if (!string.IsNullOrEmpty(segment))
                {
                    if (current is JObject obj)
                    {
                        current = obj[segment];
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return current;
        }

        private static string ReadAllWithLimit(Stream stream, long maxBytes)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            using (var reader = new StreamReader(stream))
            {
                var content = reader.ReadToEnd();
                if (content.Length > maxBytes)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "JSON stream length {0} exceeds JsonReadOptions.MaxBytes {1}.",
                        content.Length, maxBytes));
                return content;
            }
        }

        // ---------------------------------------------------------------------
        // Per-iteration walk. `g` is the record we are currently populating.
        // ---------------------------------------------------------------------

        private void ProcessGroupIteration(JObject item, GroupBuilder g)
        {
            // One iteration per object; BuildField uses this count as the denominator when
            // deciding whether a field was always present.
            g.TotalIterations++;
            ObserveProperties(item, g, string.Empty);
        }

        private void ObserveProperties(JObject obj, GroupBuilder g, string pathPrefix)
        {
            foreach (var prop in obj.Properties())
            {
                // Nested names are joined with '/', so {address:{city:..}} gives path
                // 'address/city', later named 'address_city'.
                var propertyPath = string.IsNullOrEmpty(pathPrefix)
                    ? prop.Name
                    : pathPrefix + "/" + prop.Name;

                var value = prop.Value;
                switch (value)
                {
                    case JObject childObj:
                        // Nested objects stay in the current group, so their scalars become fields
                        // of this record, not a child record.
                        ObserveProperties(childObj, g, propertyPath);
                        break;

                    case JArray childArr:
                        // Array always suggests a child group at this nesting level.
                        var childGroup = g.GetOrCreateChildGroup(propertyPath + "[]");
                        // One count per array occurrence: three parents holding 2, 0 and 5 items
                        // add 2, 0 and 5, and BuildRecord uses the maximum.
                        childGroup.ObservedCounts.Add(childArr.Count);
                        // The first element decides the mode. An empty array, or one starting with
                        // an object, is walked as objects and any scalar items in it are ignored.
                        // Otherwise every item, objects included, is observed as a 'value' scalar.
                        if (childArr.Count == 0 || childArr[0] is JObject)
                        {
                            foreach (var arrayItem in childArr)
                            {
                                if (arrayItem is JObject itemObj)
                                    ProcessGroupIteration(itemObj, childGroup);
                            }
                        }
                        else
                        {
                            // Array of scalars: model as a single 'value' field on the child group.
                            foreach (var arrayItem in childArr)
                            {
                                // Each scalar item is one iteration, so 'value' is reported
                                // nullable only if some item is null.
                                childGroup.TotalIterations++;
                                childGroup.ObserveScalar("value", arrayItem);
                            }
                        }
                        break;

                    default:
                        // JSON nulls also arrive here and are counted as present but null.
                        g.ObserveScalar(propertyPath, value);
                        break;
                }
            }
        }

        private void FlattenToRecords(GroupBuilder group, List<SchemaRecord> output)
        {
            var record = BuildRecord(group);
            output.Add(record);
            foreach (var child in group.ChildGroups.Values)
            {
                // Restates the link already set in GetOrCreateChildGroup. The depth-first walk
                // writes each parent before its descendants.
                child.ParentRecordId = group.RecordId;
                FlattenToRecords(child, output);
            }
        }

        private SchemaRecord BuildRecord(GroupBuilder g)
        {
            var record = new SchemaRecord
            {
                RecordId = g.RecordId,
                ParentRecordId = g.ParentRecordId ?? string.Empty,
                JsonPath = g.JsonPath,
                ObservedCounts = g.ObservedCounts.Count > 0 ? new List<int>(g.ObservedCounts) : null
            };

            // Only child groups ever receive counts, so the top record keeps default candidate
            // flags. With counts [2, 3, 1] and PivotThreshold 5, the maximum of 3 marks a pivot
            // candidate; counts that are all zero never do.
            if (record.ObservedCounts != null)
            {
                int max = 0;
                foreach (var v in record.ObservedCounts)
                    if (v > max) max = v;
                record.ChildCandidate = true;
                record.PivotCandidate = max > 0 && max <= _options.PivotThreshold;
                record.PivotMaxSeen = max;
            }

            int ordinal = 0;
            foreach (var f in g.Fields.Values)
            {
                record.Fields.Add(BuildField(f, g.TotalIterations, ordinal));
                ordinal++;
            }

            return record;
        }

        private SchemaField BuildField(FieldBuilder f, int totalIterations, int ordinal)
        {
            // A field is required only if seen in every iteration and never null. With 10
            // iterations, 10 non-null sightings give '1', while 8 sightings or any null give
            // '0..1'. With zero iterations the field is always nullable.
            bool allPresent = totalIterations > 0 && f.PresentCount >= totalIterations;
            bool hasNulls = f.NullCount > 0 || !allPresent;

            return new SchemaField
            {
                Name = NormaliseFieldName(f.RelativePath),
                Ordinal = ordinal,
                DataType = InferDataType(f),
                SourcePath = f.RelativePath,
                Cardinality = hasNulls ? "0..1" : "1",
                IsNullable = hasNulls,
                SampleValues = f.Samples.Count > 0 ? new List<string>(f.Samples) : null
            };
        }

        private static string NormaliseFieldName(string relativePath)
        {
            // Replace '[]' segments with nothing (the parent already implies the array shape),
            // '/' separators with '_' so the name is a single identifier.
            return relativePath.Replace("[]", string.Empty).Replace('/', '_');
        }

        /// <summary>
        /// Maps the observed JSON token types to one of
        /// 'string'|'integer'|'decimal'|'date'|'boolean'.
        /// </summary>
        private static string InferDataType(FieldBuilder f)
        {
            // A field seen only as null has no recorded types and defaults to string.
            if (f.ObservedScalarTypes.Count == 0)
                return "string";

            bool hasBool = f.ObservedScalarTypes.Contains(JTokenType.Boolean);
            bool hasInt = f.ObservedScalarTypes.Contains(JTokenType.Integer);
            bool hasFloat = f.ObservedScalarTypes.Contains(JTokenType.Float);
            bool hasDate = f.ObservedScalarTypes.Contains(JTokenType.Date);
            bool hasString = f.ObservedScalarTypes.Contains(JTokenType.String);
            bool hasOther = f.ObservedScalarTypes.Any(t => t != JTokenType.Boolean
                && t != JTokenType.Integer && t != JTokenType.Float
                && t != JTokenType.Date && t != JTokenType.String
                && t != JTokenType.Null);

            // A string or any non-standard token type, such as an object observed in scalar mode,
            // forces string, except in the all-strings date case below.
            if (hasOther || hasString)
            {
                // Plain strings whose samples all parse as dates are reported as dates.
                if (hasString && !hasBool && !hasInt && !hasFloat && !hasOther && f.Samples.Count > 0)
                {
                    var allParseAsDate = true;
                    foreach (var sample in f.Samples)
                    {
                        if (!DateTime.TryParse(sample, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _))
                        {
                            allParseAsDate = false;
                            break;
                        }
                    }
                    if (allParseAsDate) return "date";
                }
                return "string";
            }
            // Without strings, the first match in this order wins: a Date token, then decimal,
            // then integer. So {Integer, Float} gives decimal and {Integer, Boolean} gives
            // integer.
            if (hasDate) return "date";
            if (hasFloat) return "decimal";
            if (hasInt) return "integer";
            if (hasBool) return "boolean";
            return "string";
        }

        // ---------------------------------------------------------------------
        // Mutable per-group / per-field working state while walking the document.
        // ---------------------------------------------------------------------

        private class GroupBuilder
        {
            public string RecordId;
            public string ParentRecordId;
            public string JsonPath;
            public int TotalIterations;
            public JsonReadOptions Options;
            public List<int> ObservedCounts = new List<int>();
            /// <summary>
            /// Keyed by raw relative path with ordinal comparison, so 'a/b' and 'a/B' are separate
            /// fields.
            /// </summary>
            public Dictionary<string, FieldBuilder> Fields = new Dictionary<string, FieldBuilder>(StringComparer.Ordinal);
            public Dictionary<string, GroupBuilder> ChildGroups = new Dictionary<string, GroupBuilder>(StringComparer.Ordinal);

            public GroupBuilder GetOrCreateChildGroup(string relativePath)
            {
                if (ChildGroups.TryGetValue(relativePath, out var existing))
                    return existing;

                var child = new GroupBuilder
                {
                    RecordId = DeriveChildRecordId(relativePath),
                    ParentRecordId = RecordId,
                    JsonPath = relativePath,
                    Options = Options
                };
                ChildGroups.Add(relativePath, child);
                return child;
            }

            public void ObserveScalar(string relativePath, JToken value)
            {
                if (!Fields.TryGetValue(relativePath, out var fb))
                {
                    fb = new FieldBuilder { RelativePath = relativePath };
                    Fields.Add(relativePath, fb);
                }

                // Presence counts null values too; nulls add no type and no sample.
                fb.PresentCount++;
                if (value == null || value.Type == JTokenType.Null)
                {
                    fb.NullCount++;
                    return;
                }

                fb.ObservedScalarTypes.Add(value.Type);
                CaptureSample(fb, value, Options);
            }

            private static void CaptureSample(FieldBuilder fb, JToken value, JsonReadOptions options)
            {
                var maxSamples = options != null ? options.MaxSampleValuesPerPath : 3;
                var maxLen = options != null ? options.MaxSampleValueLength : 40;

                // After the cap is reached, later values are not sampled. A duplicate text takes
                // no slot, so the cap counts distinct texts.
                if (fb.Samples.Count >= maxSamples)
                    return;

                string sampleText;
                if (value is JValue jv && jv.Value != null)
                {
                    // Primitive values are rendered with the invariant culture, so 1.5 becomes
                    // '1.5' under any locale; other tokens use their JSON text.
                    sampleText = Convert.ToString(jv.Value, CultureInfo.InvariantCulture) ?? string.Empty;
                }
                else
                {
                    sampleText = value.ToString();
                }

                // With the default limit of 40, a 50-character value keeps its first 40
                // characters, and duplicates are detected after truncation.
                if (sampleText.Length > maxLen)
                    sampleText = sampleText.Substring(0, maxLen);

                if (!fb.Samples.Contains(sampleText))
                    fb.Samples.Add(sampleText);
            }

            /// <summary>
            /// Derive a per-child-group identifier from the path: '[]' removed, '/' replaced with '_'.
            /// </summary>
            private static string DeriveChildRecordId(string relativePath)
            {
                // Same transform as NormaliseFieldName: 'orders/items[]' becomes 'orders_items'.
                var trimmed = relativePath.Replace("[]", string.Empty);
                return trimmed.Replace('/', '_');
            }
        }

        private class FieldBuilder
        {
            public string RelativePath;
            public int PresentCount;
            public int NullCount;
            public HashSet<JTokenType> ObservedScalarTypes = new HashSet<JTokenType>();
            public List<string> Samples = new List<string>();
        }
    }
}
