using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Detects a <see cref="SchemaSnapshot"/> from an XML document.  The sample elements are located
    /// by <see cref="XmlReadOptions.RootPath"/> or, when none is given, by a default rule.  Each field
    /// carries its local element or attribute name; the ordinal keeps colliding names distinct.
    /// A repeating element becomes a child <see cref="SchemaRecord"/> whose
    /// <see cref="SchemaRecord.MatchKey"/> is composed from the element's data path.  Namespace
    /// prefixes come from <see cref="XmlReadOptions.NamespaceDeclarations"/> or the document; any
    /// namespace left without a prefix is assigned a synthesised <c>ns1</c>, <c>ns2</c>, ... prefix.
    /// Unused namespace declarations are not emitted.
    /// </summary>
    public class XmlSchemaReader : ISchemaReader
    {
        private const string VALUE_FIELD_PATH = ".";       // data path held by a scalar-only element
        private const string VALUE_FIELD_NAME = "value";   // logical name of that scalar field (no namespace)
        private const string SYNTHESISED_PREFIX_STEM = "ns";
        private readonly XmlReadOptions _options;
        private readonly XDocument _document;

        // Prefix bookkeeping for qualified output, per reader instance.
        private readonly Dictionary<XNamespace, string> _prefixByNamespace = new Dictionary<XNamespace, string>();
        private readonly List<XNamespace> _namespacesInUse = new List<XNamespace>();  // order of first use in qualified output; only these are declared

        public XmlSchemaReader(string xmlContent, XmlReadOptions options)
        {
            // A null options argument falls back to default read options, so the limits below
            // always apply.
            _options = options ?? new XmlReadOptions();

            if (xmlContent == null)
                throw new ArgumentNullException("xmlContent");

            // The limit is compared against the character count of the text, not its encoded byte
            // length.
            if (xmlContent.Length > _options.MaxBytes)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "XML payload length {0} exceeds XmlReadOptions.MaxBytes {1}.", xmlContent.Length, _options.MaxBytes));

            _document = XDocument.Parse(xmlContent);
        }

        public XmlSchemaReader(Stream xmlStream, XmlReadOptions options)
            : this(ReadAllWithLimit(xmlStream, (options ?? new XmlReadOptions()).MaxBytes), options)
        {
        }

        public SchemaSnapshot DetectSchema()
        {
            // Prefixes must be assigned before any name is qualified, because QualifiedName looks
            // up the prefix for every namespaced name.
            AssignPrefixes();

            string resolvedRoot;
            List<XElement> sampleElements = ResolveSamples(_options.RootPath, out resolvedRoot);

            RepetitionIndex repetition = BuildRepetitionIndex(sampleElements);

            GroupBuilder rootGroup = new GroupBuilder();
            // The top record id is the local name of the first sample, without its prefix; "Root"
            // is used only when there are no samples.
            rootGroup.RecordId = (sampleElements.Count > 0) ? LocalNamePart(QualifiedName(sampleElements[0].Name)) : "Root";
            rootGroup.ParentRecordId = string.Empty;
            rootGroup.Path = resolvedRoot;
            rootGroup.Options = _options;

            foreach (XElement element in sampleElements)
            {
                // Every sample adds one iteration to the root group, so a field counts as required
                // only if it appears in all of them.
                ProcessGroupIteration(element, rootGroup, string.Empty, repetition);
            }

            SchemaSnapshot snapshot = new SchemaSnapshot();
            snapshot.HierarchyType = eInputReaderHeirarchyType.eInputReaderHeirarchyNatural;
            // This runs after all names have been qualified, so only namespaces that actually
            // appear in the output are declared.
            snapshot.NamespaceDeclarations = BuildUsedDeclarations();

            // The top record's match key is its normalised path; child match keys are composed
            // from an empty base, so they are relative to the sample elements.
            FlattenToRecords(rootGroup, NormaliseTopPath(resolvedRoot), string.Empty, snapshot.Records,
                new HashSet<string>(StringComparer.Ordinal));

            return snapshot;
        }

        // Declare prefixes for every element and attribute namespace the document uses.  Configured
        // declarations come first; then a prefix used by the document is kept when still free; any
        // namespace still without a prefix gets ns1, ns2, ... in order of first appearance.
        private void AssignPrefixes()
        {
            HashSet<string> used = new HashSet<string>(StringComparer.Ordinal);

            // Configured declarations: first wins per prefix and per namespace; declarations
            // without a prefix are ignored.
            foreach (string declaration in _options.NamespaceDeclarations ?? new List<string>())
            {
                string prefix;
                string namespaceName;

                // A declaration with an empty prefix is skipped, because it could not produce a
                // qualified name.
                if (SchemaNamespaceMerge.TryParse(declaration, out prefix, out namespaceName) && prefix.Length > 0)
                {
                    XNamespace declared = XNamespace.Get(namespaceName);

                    // The first declaration wins for both the prefix and the namespace, so a later
                    // duplicate of either is ignored.
                    if (!_prefixByNamespace.ContainsKey(declared) && used.Add(prefix))
                    {
                        _prefixByNamespace.Add(declared, prefix);
                    }
                }
            }

            if (_document.Root == null)
                return;

            List<XNamespace> unprefixed = new List<XNamespace>();

            foreach (XElement element in _document.Root.DescendantsAndSelf())
            {
                // Element and attribute names are observed in document order, and that order later
                // fixes which namespace gets ns1, ns2, and so on.
                ObserveNamespace(element.Name.Namespace, element.GetPrefixOfNamespace(element.Name.Namespace), used, unprefixed);

                foreach (XAttribute attribute in element.Attributes())
                {
                    if (attribute.IsNamespaceDeclaration)
                        continue;   // xmlns and xmlns:x declarations are never element data

                    ObserveNamespace(attribute.Name.Namespace, element.GetPrefixOfNamespace(attribute.Name.Namespace), used, unprefixed);
                }
            }

            int next = 1;

            foreach (XNamespace ns in unprefixed)
            {
                // A namespace can gain a document prefix after it was first queued as unprefixed,
                // so it is skipped here.
                if (_prefixByNamespace.ContainsKey(ns))
                    continue;

                string prefix = SYNTHESISED_PREFIX_STEM + next.ToString(CultureInfo.InvariantCulture);

                // Synthesised prefixes skip any name already taken, so "ns1" is not reused when
                // the document declares it. For example, if ns1 is taken, the next namespace gets
                // ns2.
                while (!used.Add(prefix))
                {
                    next++;
                    prefix = SYNTHESISED_PREFIX_STEM + next.ToString(CultureInfo.InvariantCulture);
                }

                next++;

                _prefixByNamespace[ns] = prefix;
            }
        }

        private void ObserveNamespace(XNamespace ns, string documentPrefix, HashSet<string> usedPrefixes, List<XNamespace> unprefixed)
        {
            // The empty, xml and xmlns namespaces never get a prefix, and an already assigned
            // namespace keeps its first prefix.
            if (ns == XNamespace.None || ns == XNamespace.Xml || ns == XNamespace.Xmlns || _prefixByNamespace.ContainsKey(ns))
                return;

            // A document prefix is kept only while it is still free; if it is already taken, the
            // namespace waits for a synthesised prefix.
            if (!string.IsNullOrEmpty(documentPrefix) && usedPrefixes.Add(documentPrefix))
            {
                _prefixByNamespace[ns] = documentPrefix;
            }
            else if (!unprefixed.Contains(ns))
            {
                unprefixed.Add(ns);
            }
        }

        private List<string> BuildUsedDeclarations()
        {
            List<string> declarations = new List<string>();

            foreach (XNamespace ns in _namespacesInUse)
            {
                declarations.Add(string.Format(CultureInfo.InvariantCulture, "xmlns:{0}=\"{1}\"", _prefixByNamespace[ns], ns.NamespaceName));
            }

            return declarations;
        }

        private string QualifiedName(XName name)
        {
            if (name.Namespace == XNamespace.None)
                return name.LocalName;

            // The xml namespace is bound to the reserved "xml" prefix and is never declared.
            if (name.Namespace == XNamespace.Xml)
                return "xml:" + name.LocalName;

            // Recording namespaces in order of first qualified use gives the declaration order in
            // the snapshot.
            if (!_namespacesInUse.Contains(name.Namespace))
                _namespacesInUse.Add(name.Namespace);

            // This assumes AssignPrefixes gave every namespace that can occur here a prefix;
            // otherwise the dictionary lookup throws.
            return _prefixByNamespace[name.Namespace] + ":" + name.LocalName;
        }

        private XmlNamespaceManager CreateResolver()
        {
            // The resolver exposes the same prefixes that the output uses, so a rootPath can be
            // written with those prefixes.
            XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());

            foreach (KeyValuePair<XNamespace, string> declaration in _prefixByNamespace)
            {
                manager.AddNamespace(declaration.Value, declaration.Key.NamespaceName);
            }

            return manager;
        }

        private List<XElement> ResolveSamples(string rootPath, out string resolvedRoot)
        {
            if (_document.Root == null)
            {
                // A document without a root element yields no samples, and the top record then
                // gets the id "Root".
                resolvedRoot = "/";
                return new List<XElement>();
            }

            if (!string.IsNullOrEmpty(rootPath))
            {
                resolvedRoot = rootPath;
                // A rootPath is resolved as XPath against the whole document, and every element it
                // selects becomes a sample.
                List<XElement> found = _document.XPathSelectElements(rootPath, CreateResolver()).ToList();

                if (found.Count == 0)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "XPath rootPath '{0}' did not resolve against the supplied document.", rootPath));

                return found;
            }

            // Default rule: when the document element has more than one child and all share one
            // name, those children are the samples; otherwise the document element itself is.
            List<XElement> rootChildren = _document.Root.Elements().ToList();

            // A single child, or children with mixed names, are not treated as a sample list.
            if (rootChildren.Count > 1 && rootChildren.All(e => e.Name == rootChildren[0].Name))
            {
                resolvedRoot = "/" + QualifiedName(_document.Root.Name) + "/" + QualifiedName(rootChildren[0].Name);
                return rootChildren;
            }

            resolvedRoot = "/" + QualifiedName(_document.Root.Name);
            return new List<XElement> { _document.Root };
        }

        private static string NormaliseTopPath(string resolvedRoot)
        {
            // A supplied relative rootPath is made absolute; an empty one becomes "/".
            if (string.IsNullOrEmpty(resolvedRoot))
                return "/";

            // For example, "orders/order" becomes "/orders/order".
            return resolvedRoot.StartsWith("/", StringComparison.Ordinal) ? resolvedRoot : ("/" + resolvedRoot);
        }

        private static string ReadAllWithLimit(Stream stream, long maxBytes)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            using (StreamReader reader = new StreamReader(stream))
            {
                string content = reader.ReadToEnd();

                // The limit is checked only after the whole stream has been read into memory.
                if (content.Length > maxBytes)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "XML stream length {0} exceeds XmlReadOptions.MaxBytes {1}.", content.Length, maxBytes));

                return content;
            }
        }

        private RepetitionIndex BuildRepetitionIndex(List<XElement> samples)
        {
            RepetitionIndex index = new RepetitionIndex();

            foreach (XElement sample in samples)
            {
                // Repetition is detected across all samples before any fields are built, so an
                // element that repeats in just one sample becomes a child record for every sample.
                ObserveRepetition(sample, string.Empty, index);
            }

            return index;
        }

        private void ObserveRepetition(XElement element, string fullPath, RepetitionIndex index)
        {
            foreach (IGrouping<XName, XElement> group in element.Elements().GroupBy(e => e.Name))
            {
                string childFullPath = JoinPath(fullPath, QualifiedName(group.Key));

                // Children are grouped by qualified name, so two or more siblings with the same
                // name mark that path as repeating.
                if (group.Count() > 1)
                    index.MarkRepeating(childFullPath);

                foreach (XElement child in group)
                    ObserveRepetition(child, childFullPath, index);
            }
        }

        private void ProcessGroupIteration(XElement element, GroupBuilder group, string fullPath, RepetitionIndex repetition)
        {
            group.TotalIterations++;
            // The element's attributes are held at paths relative to the group, starting with "@".
            ObserveAttributes(element, group, string.Empty);

            if (element.HasElements)
            {
                ObserveChildren(element, group, string.Empty, fullPath, repetition);
                // An element that has children contributes only attributes and child paths, never
                // a "." value field.
                return;
            }

            if (!string.IsNullOrEmpty(element.Value))  // empty text does not make the element scalar
            {
                // Data path "." holds the element's own value; a repeated scalar-only element
                // gathers its occurrences as repeated values of that one record field.
                group.ObserveScalar(VALUE_FIELD_PATH, element.Value);
            }
        }

        private void ObserveChildren(XElement element, GroupBuilder group, string pathPrefix, string fullPath, RepetitionIndex repetition)
        {
            foreach (IGrouping<XName, XElement> group2 in element.Elements().GroupBy(e => e.Name))
            {
                // Paths relative to the group drive field and child-group keys; full paths from
                // the sample are used only to look up repetition.
                string childPath = QualifiedName(group2.Key);
                string childRelativePath = JoinPath(pathPrefix, childPath);
                string childFullPath = JoinPath(fullPath, childPath);

                if (repetition.IsRepeating(childFullPath))
                {
                    GroupBuilder childGroup = group.GetOrCreateChildGroup(childRelativePath, LocalNamePart(childPath));
                    // Each occurrence under one parent records how many repeats it had; these
                    // counts feed the pivot decision.
                    childGroup.ObservedCounts.Add(group2.Count());

                    foreach (XElement repeated in group2)
                    {
                        ProcessGroupIteration(repeated, childGroup, childFullPath, repetition);
                    }
                }
                else
                {
                    // A path that does not repeat here has only one element with that name, so
                    // taking the first element reads all of it.
                    XElement sample = group2.First();

                    if (sample.HasElements)
                    {
                        ObserveAttributes(sample, group, childRelativePath);
                        ObserveChildren(sample, group, childRelativePath, childFullPath, repetition);
                    }
                    else
                    {
                        // An empty value still counts as present and makes the field required, but
                        // it is never stored as a sample.
                        group.ObserveScalar(childRelativePath, sample.Value);
                        ObserveAttributes(sample, group, childRelativePath);
                    }
                }
            }
        }

        private void ObserveAttributes(XElement element, GroupBuilder group, string pathPrefix)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                    continue;

                string attributePath = JoinPath(pathPrefix, "@" + QualifiedName(attribute.Name));
                group.ObserveScalar(attributePath, attribute.Value);
            }
        }

        private static string JoinPath(string prefix, string segment)
        {
            return string.IsNullOrEmpty(prefix) ? segment : (prefix + "/" + segment);
        }

        // Flattens depth-first: each record is followed immediately by its descendants.
        // A child's match key is its path composed onto childBase, and serves as the base for its
        // own children.
        private void FlattenToRecords(GroupBuilder group, string matchKey, string childBase, List<SchemaRecord> output, HashSet<string> usedRecordIds)
        {
            SchemaRecord record = BuildRecord(group, matchKey, usedRecordIds);
            output.Add(record);

            foreach (GroupBuilder child in group.ChildGroups.Values)
            {
                // The parent may have been renamed for uniqueness; keep child parent links consistent.
                child.ParentRecordId = record.RecordId;

                string childMatchKey = SchemaSourcePath.Compose(childBase, child.Path);

                // Each child's own match key becomes the base for its children, so keys build up
                // along the nesting.
                FlattenToRecords(child, childMatchKey, childMatchKey, output, usedRecordIds);
            }
        }

        private SchemaRecord BuildRecord(GroupBuilder group, string matchKey, HashSet<string> usedRecordIds)
        {
            SchemaRecord record = new SchemaRecord();
            record.RecordId = UniqueRecordId(group.RecordId, usedRecordIds);
            record.ParentRecordId = group.ParentRecordId ?? string.Empty;
            record.JsonPath = group.Path;
            record.MatchKey = matchKey;
            // Only groups that came from a repeating element have counts, which marks them as
            // child candidates.
            record.ObservedCounts = (group.ObservedCounts.Count > 0) ? new List<int>(group.ObservedCounts) : null;

            // The builder takes the unique record id.
            group.RecordId = record.RecordId;

            if (record.ObservedCounts != null)
            {
                int maxSeen = 0;

                foreach (int count in record.ObservedCounts)
                {
                    if (count > maxSeen)
                        maxSeen = count;
                }

                record.ChildCandidate = true;
                // A group is a pivot candidate when its largest repeat count is between 1 and
                // PivotThreshold. For example, counts [2,3] with a threshold of 5 give
                // PivotMaxSeen 3 and a candidate.
                record.PivotCandidate = (maxSeen > 0) && (maxSeen <= _options.PivotThreshold);
                record.PivotMaxSeen = maxSeen;
            }

            int ordinal = 0;

            foreach (FieldBuilder fieldBuilder in group.Fields.Values)
            {
                // Ordinals follow the insertion order of the Fields dictionary, which is the order
                // in which paths were first observed.
                record.Fields.Add(BuildField(fieldBuilder, group.TotalIterations, ordinal));
                ordinal++;
            }

            return record;
        }

        private static string UniqueRecordId(string baseId, HashSet<string> usedRecordIds)
        {
            string candidate = baseId;
            int suffix = 1;

            while (!usedRecordIds.Add(candidate))
            {
                // Suffixes begin at 1 on the base id. For example, a second "item" becomes "item1"
                // and a third becomes "item2".
                candidate = baseId + suffix.ToString(CultureInfo.InvariantCulture);
                suffix++;
            }

            return candidate;
        }

        private static SchemaField BuildField(FieldBuilder fieldBuilder, int totalIterations, int ordinal)
        {
            // A field is required only when it appeared in every iteration of its group; a group
            // with no iterations makes all its fields optional.
            bool required = (totalIterations > 0) && (fieldBuilder.PresentCount >= totalIterations);

            SchemaField field = new SchemaField();
            field.Name = NormaliseFieldName(fieldBuilder.RelativePath);
            field.Ordinal = ordinal;
            field.SourcePath = fieldBuilder.RelativePath;
            field.Cardinality = required ? "1" : "0..1";
            field.IsNullable = !required;
            field.SampleValues = (fieldBuilder.Samples.Count > 0) ? new List<string>(fieldBuilder.Samples) : null;

            return field;
        }

        private static string NormaliseFieldName(string relativePath)
        {
            if (relativePath == VALUE_FIELD_PATH)
                return VALUE_FIELD_NAME;

            string[] segments = relativePath.Split(new[] { '/' });
            List<string> names = new List<string>();

            foreach (string segment in segments)
            {
                // Prefixes and "@" markers are dropped, so "a:addr/@b:zip" becomes "addr_zip".
                // Different paths can therefore end up with the same name, and ordinals keep them
                // apart.
                names.Add(LocalNamePart(segment.TrimStart(new[] { '@' })));
            }

            return string.Join("_", names);
        }

        // Strips the prefix from a "prefix:local" qualified name.
        private static string LocalNamePart(string qualifiedName)
        {
            int separator = qualifiedName.IndexOf(':');
            return (separator >= 0) ? qualifiedName.Substring(separator + 1) : qualifiedName;
        }

        /// <summary>Records which element paths repeat in at least one sample: observing two
        /// same-named children under one parent would otherwise be indistinguishable from
        /// observing one child twice.  A repeating element encloses a child record.</summary>
        private class RepetitionIndex
        {
            public void MarkRepeating(string fullPath) { _repeating.Add(fullPath); }
            public bool IsRepeating(string fullPath) { return _repeating.Contains(fullPath); }

            private readonly HashSet<string> _repeating = new HashSet<string>(StringComparer.Ordinal);
        }

        /// <summary>Accumulates one level's fields across all sample iterations; repeating elements
        /// accumulate child <see cref="GroupBuilder"/>s instead.</summary>
        private class GroupBuilder
        {
            public string RecordId;
            public string ParentRecordId;
            public string Path;                  // data path of this level
            public int TotalIterations;
            public List<int> ObservedCounts = new List<int>();
            public Dictionary<string, FieldBuilder> Fields = new Dictionary<string, FieldBuilder>(StringComparer.Ordinal);
            public Dictionary<string, GroupBuilder> ChildGroups = new Dictionary<string, GroupBuilder>(StringComparer.Ordinal);
            public XmlReadOptions Options;

            public GroupBuilder GetOrCreateChildGroup(string relativePath, string recordId)
            {
                GroupBuilder childGroup;

                if (ChildGroups.TryGetValue(relativePath, out childGroup))
                    return childGroup;

                childGroup = new GroupBuilder();
                childGroup.RecordId = recordId;
                childGroup.ParentRecordId = RecordId;
                childGroup.Path = relativePath;
                childGroup.Options = Options;

                ChildGroups.Add(relativePath, childGroup);

                return childGroup;
            }

            public void ObserveScalar(string relativePath, string value)
            {
                FieldBuilder fieldBuilder;

                if (!Fields.TryGetValue(relativePath, out fieldBuilder))
                {
                    fieldBuilder = new FieldBuilder { RelativePath = relativePath };
                    Fields.Add(relativePath, fieldBuilder);
                }

                fieldBuilder.PresentCount++;
                CaptureSample(fieldBuilder, value, Options);
            }

            private static void CaptureSample(FieldBuilder fieldBuilder, string value, XmlReadOptions options)
            {
                // Without options the defaults are 3 samples and 40 characters.
                int maxSamples = (options != null) ? options.MaxSampleValuesPerPath : 3;
                int maxLength = (options != null) ? options.MaxSampleValueLength : 40;

                if (string.IsNullOrEmpty(value) || fieldBuilder.Samples.Count >= maxSamples)
                    return;

                // Values are cut before the duplicate check, so two long values sharing the first
                // maxLength characters count as one sample.
                string sample = (value.Length > maxLength) ? value.Substring(0, maxLength) : value;

                if (!fieldBuilder.Samples.Contains(sample))
                    fieldBuilder.Samples.Add(sample);
            }
        }

        /// <summary>Accumulates one data path's presence count and bounded distinct non-empty samples.</summary>
        private class FieldBuilder
        {
            public string RelativePath;
            public int PresentCount;
            public List<string> Samples = new List<string>();
        }
    }
}
