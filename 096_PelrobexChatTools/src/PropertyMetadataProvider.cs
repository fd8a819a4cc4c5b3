/*
 * Serves JSON descriptions of transform and IO-controller setup types from two embedded JSON
 * catalogues, and checks caller values for enum-typed properties against them. LoadAndIndex loads
 * each catalogue once, on first use. It deserialises the resource, keeps the class names as a
 * sorted primary list and builds a case-insensitive alias map with a per-catalogue alias builder.
 * LookupJson resolves a requested name through that map and serialises the setup's properties,
 * adding member lists for enum types found in a lazily built index of enums from the
 * Pelrobex.Resources assembly. GetReaderTypesJson derives reader names from the transform
 * catalogue, and NormaliseEnumValue infers an attribute's enum type from the same catalogues to
 * turn names into numbers. Unknown or blank names come back as JSON error objects rather than
 * exceptions; a missing or null resource throws from the loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools
{
    public static class PropertyMetadataProvider
    {
        /// <summary>
        /// Manifest resource names must match the embedded files' namespace-qualified names
        /// exactly; LoadAndIndex throws when one is absent and lists the names that do exist.
        /// </summary>
        private const string TRANSFORMS_RESOURCE = "Pelrobex.Chat.Tools.Resources.transforms.json";
        private const string IOCONTROLLERS_RESOURCE = "Pelrobex.Chat.Tools.Resources.io-controllers.json";

        /// <summary>
        /// These strings are echoed in each setup response's target field, and NormaliseEnumValue
        /// compares its target argument against IOCONTROLLER_TARGET ignoring case, treating any
        /// other value as the transform catalogue.
        /// </summary>
        public const string TRANSFORM_TARGET = "transform";
        public const string IOCONTROLLER_TARGET = "iocontroller";

        /// <summary>
        /// Comments in the embedded catalogues are skipped while reading; JSON keys map onto the
        /// DTOs through their JsonPropertyName attributes.
        /// </summary>
        private static readonly JsonSerializerOptions READ_OPTIONS =
            new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip };

        /// <summary>
        /// Null members are left out of the output, so a property without enum values or a
        /// description has no such key at all, and relaxed escaping leaves characters such as &lt;
        /// and &gt; and non-ASCII text unescaped.
        /// </summary>
        private static readonly JsonSerializerOptions WRITE_OPTIONS =
            new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };

        /// <summary>
        /// Each catalogue is loaded and indexed only on first access to Value; Lazy's default mode
        /// runs the loader once even with concurrent callers, and an exception from it is cached
        /// and rethrown on later accesses.
        /// </summary>
        private static readonly Lazy<LoadedCatalogue> TransformsCache =
            new Lazy<LoadedCatalogue>(() => LoadAndIndex(TRANSFORMS_RESOURCE, BuildTransformAliases));

        /// <summary>
        /// Built like TransformsCache, but with the IO-controller alias builder, which also adds
        /// the controller type and semantic names.
        /// </summary>
        private static readonly Lazy<LoadedCatalogue> IoControllersCache =
            new Lazy<LoadedCatalogue>(() => LoadAndIndex(IOCONTROLLERS_RESOURCE, BuildIoControllerAliases));
    
        /// <summary>
        /// Returns one transform setup as JSON, or an error object listing the valid class names;
        /// LookupJson decides which aliases are accepted and how errors look.
        /// </summary>
        public static string GetTransformPropertiesJson(string transformType)
        {
            return LookupJson(TransformsCache.Value, transformType, TRANSFORM_TARGET, "transform type");
        }

        /// <summary>
        /// Differs from the transform lookup only in catalogue, alias set, target string and error
        /// label.
        /// </summary>
        public static string GetIOControllerPropertiesJson(string controllerType)
        {
            return LookupJson(IoControllersCache.Value, controllerType, IOCONTROLLER_TARGET, "controller type");
        }

        /// <summary>
        /// Class names as written in the catalogue, sorted ignoring case; aliases are not included.
        /// </summary>
        public static IReadOnlyCollection<string> GetTransformClassNames()
        {
            return TransformsCache.Value.PrimaryNames;
        }

        public static IReadOnlyCollection<string> GetIOControllerClassNames()
        {
            return IoControllersCache.Value.PrimaryNames;
        }

        /// <summary>
        /// Fallback descriptions, used only when a reader setup's own description is empty or
        /// whitespace; keys are the short names from ToReaderTypeName, matched ignoring case.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> READER_DESCRIPTIONS =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["CSVReader"] = "Reads delimited text files (CSV, tab-separated, etc.).",
                ["ExcelReader"] = "Reads Microsoft Excel workbooks (.xls/.xlsx).",
                ["XMLReader"] = "Reads XML documents.",
                ["JSONReader"] = "Reads JSON documents.",
                ["DBReader"] = "Reads rows from a database table or SQL query.",
                ["FixedWidthReader"] = "Reads fixed-width / positional flat files.",
                ["FormURLEncodedReader"] = "Reads application/x-www-form-urlencoded payloads.",
                ["HttpListenerReader"] = "Reads request data received by an inbound HTTP listener endpoint.",
                ["ParameterReader"] = "Reads the integration's runtime parameters as a record source.",
                ["CustomReader"] = "Reads from a custom connector-provided source.",
            };

        public static string GetReaderTypesJson()
        {
            // The reader catalogue is derived from the reader setups in transforms.json, so any
            // reader setup present there is picked up automatically.
            List<ReaderTypeResponse> readers = new List<ReaderTypeResponse>();

            foreach (SetupType catalogueSetup in TransformsCache.Value.Setups)
            {
                if (!IsReaderSetup(catalogueSetup.ClassName))
                {
                    continue;
                }

                // CSVReaderTransformSetup becomes CSVReader and XMLReaderSetup becomes XMLReader;
                // that short name is both the listed name and the key into READER_DESCRIPTIONS.
                string typeName = ToReaderTypeName(catalogueSetup.ClassName);
                string description;
                // Priority is the catalogue's own non-blank text, then the built-in table, then a
                // generated sentence such as "FooReader reader transform."
                if (NullIfEmpty(catalogueSetup.Description) != null)
                {
                    description = catalogueSetup.Description;
                }
                else if (READER_DESCRIPTIONS.TryGetValue(typeName, out string knownDescription))
                {
                    description = knownDescription;
                }
                else
                {
                    description = typeName + " reader transform.";
                }

                readers.Add(new ReaderTypeResponse { Name = typeName, Description = description });
            }

            // Sorting by name, ignoring case, makes the output order independent of the order of
            // setups in transforms.json.
            readers.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));

            return JsonSerializer.Serialize(readers, WRITE_OPTIONS);
        }

        // A reader setup's class name ends in "ReaderTransformSetup" or "ReaderSetup" (e.g.
        // CSVReaderTransformSetup, DBReaderTransformSetup, XMLReaderSetup). The plain
        // "ReaderTransformSetup" class is the generic base and is not a reader itself.
        private static bool IsReaderSetup(string className)
        {
            // Exact case-sensitive match on the base class; without it, the base would pass the
            // suffix test below and be listed as a reader named "Reader".
            if (string.Equals(className, "ReaderTransformSetup", StringComparison.Ordinal))
            {
                return false;
            }

            // Suffix checks are ordinal and case-sensitive, so a class ending in "readerSetup" in
            // lower case is not treated as a reader.
            return className.EndsWith("ReaderTransformSetup", StringComparison.Ordinal)
                   || className.EndsWith("ReaderSetup", StringComparison.Ordinal);
        }

        // Strip the "Setup" and "Transform" suffixes to recover the reader's short type name,
        // e.g. CSVReaderTransformSetup -> CSVReader, DBReaderTransformSetup -> DBReader.
        private static string ToReaderTypeName(string className)
        {
            string name = className;
            // Each suffix is removed at most once and only from the end, so XMLReaderSetup loses
            // "Setup" and is left as XMLReader because it does not end in "Transform".
            if (name.EndsWith("Setup", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - "Setup".Length);
            }

            if (name.EndsWith("Transform", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - "Transform".Length);
            }

            return name;
        }

        /// <summary>
        /// Resolves the query through the catalogue's alias map and serialises the matched setup; a
        /// blank or unknown query yields an {error, available} object instead of an exception, with
        /// available holding the sorted primary names.
        /// </summary>
        private static string LookupJson(LoadedCatalogue catalogue, string query, string target, string label)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return JsonSerializer.Serialize(
                    new { error = label + " must be non-empty.", available = catalogue.PrimaryNames },
                    WRITE_OPTIONS);
            }

            // The query is trimmed for lookup but shown untrimmed in the error text; ByAlias
            // ignores case, so " csvreader " finds a setup registered under the alias CSVReader.
            if (!catalogue.ByAlias.TryGetValue(query.Trim(), out SetupType setup))
            {
                return JsonSerializer.Serialize(
                    new { error = $"Unknown {label} '{query}'.", available = catalogue.PrimaryNames },
                    WRITE_OPTIONS);
            }

            // Each property is copied into the response shape: Values is filled from the enum
            // index for "enum:" types and stays null (and omitted) otherwise, and blank
            // descriptions become null so they are omitted too.
            var response = new SetupResponse
            {
                ClassName = setup.ClassName,
                IoControllerType = setup.IoControllerType,
                Target = target,
                Description = setup.Description,
                Properties = setup.Properties
                    .Select(p => new PropertyResponse
                    {
                        Name = p.Name,
                        XmlAttribute = p.XmlAttribute,
                        Type = p.Type,
                        Values = EnumValuesFor(p.Type),
                        DefaultValue = p.DefaultValue,
                        DefaultSymbol = p.DefaultSymbol,
                        Accessibility = p.Accessibility,
                        IsList = p.IsList,
                        Description = NullIfEmpty(p.Description),
                        UiLabel = p.UiLabel,
                        InheritedFrom = p.InheritedFrom
                    })
                    .ToList()
            };

            return JsonSerializer.Serialize(response, WRITE_OPTIONS);
        }

        // --- alias indexes --------------------------------------------------

        private static LoadedCatalogue LoadAndIndex(
            string resourceName,
            Func<SetupType, IEnumerable<string>> aliasBuilder)
        {
            // Resources are read from the assembly that defines this class; a missing one throws
            // with the resource names that are actually present.
            Assembly assembly = typeof(PropertyMetadataProvider).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(resourceName)
                ?? throw new InvalidOperationException(
                    $"Embedded resource '{resourceName}' not found. Available: " + string.Join(", ", assembly.GetManifestResourceNames())))
            {
                // A JSON null document throws rather than producing an empty catalogue.
                MetadataFile file = JsonSerializer.Deserialize<MetadataFile>(stream, READ_OPTIONS)
                    ?? throw new InvalidOperationException($"Embedded resource '{resourceName}' deserialised to null.");

                // Aliases are matched ignoring case, so names differing only in case, such as
                // Webservice and WebService, share one entry.
                var map = new Dictionary<string, SetupType>(StringComparer.OrdinalIgnoreCase);
                var primaries = new List<string>(file.SetupTypes.Count);

                foreach (SetupType setup in file.SetupTypes)
                {
                    // Setups with no class name get no aliases and no primary-name entry, though
                    // they stay in the Setups list passed below.
                    if (string.IsNullOrEmpty(setup.ClassName))
                    {
                        continue;
                    }

                    primaries.Add(setup.ClassName);

                    // First registration wins: when two setups produce the same alias, the one
                    // earlier in the file keeps it.
                    foreach (string alias in aliasBuilder(setup))
                    {
                        if (!map.ContainsKey(alias))
                        {
                            map[alias] = setup;
                        }
                    }
                }

                // Sorted once here, so error responses and the class-name getters all return the
                // same case-insensitive order.
                primaries.Sort(StringComparer.OrdinalIgnoreCase);
                // Setups keeps the file's full list in file order, including entries skipped
                // above; GetReaderTypesJson and NormaliseEnumValue scan it directly.
                return new LoadedCatalogue(map, primaries, file.SetupTypes);
            }
        }

        /// <summary>
        /// For CSVReaderTransformSetup the aliases are CSVReaderTransformSetup, CSVReaderTransform
        /// and CSVReader, in that order; a name without the Setup suffix yields only itself.
        /// </summary>
        private static IEnumerable<string> BuildTransformAliases(SetupType setup)
        {
            string name = setup.ClassName;
            yield return name;

            if (name.EndsWith("Setup", StringComparison.Ordinal))
            {
                string stripped = name.Substring(0, name.Length - "Setup".Length);
                yield return stripped;

                if (stripped.EndsWith("Transform", StringComparison.Ordinal))
                {
                    yield return stripped.Substring(0, stripped.Length - "Transform".Length);
                }
            }
        }

        /// <summary>
        /// Yields the class name, the class name without "Setup", the setup's ioControllerType when
        /// non-empty, then any semantic names listed for that class.
        /// </summary>
        private static IEnumerable<string> BuildIoControllerAliases(SetupType setup)
        {
            string name = setup.ClassName;
            yield return name;

            if (name.EndsWith("Setup", StringComparison.Ordinal))
            {
                yield return name.Substring(0, name.Length - "Setup".Length);
            }

            if (!string.IsNullOrEmpty(setup.IoControllerType))
            {
                yield return setup.IoControllerType;
            }

            // The semantic table is keyed by full class name, ignoring case; a class not listed
            // gets no extra names.
            if (IO_CONTROLLER_SEMANTIC_ALIASES.TryGetValue(name, out string[] semantic))
            {
                foreach (string alias in semantic)
                {
                    yield return alias;
                }
            }
        }

        /// <summary>
        /// Extra lookup names per controller setup class; they go through the first-wins alias map,
        /// so a name already claimed by a setup earlier in io-controllers.json keeps pointing
        /// there.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string[]> IO_CONTROLLER_SEMANTIC_ALIASES =
            new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
            {
                // The webservice controller is implemented by HttpControllerSetup, so its semantic
                // names resolve straight to that setup's properties.
                ["HttpControllerSetup"] = new[]
                {
                    "WebserviceIOController", "WebServiceIOController", "Webservice", "WebService",
                    "Http", "HttpIOController"
                },
                ["DBIOControllerSetup"] = new[] { "DatabaseIOController", "Database", "Db", "DBController" },
                ["FileIOControllerSetup"] = new[] { "File" },
                ["EMailIOControllerSetup"] = new[] { "Email", "EmailIOController" },
                ["ParameterIOControllerSetup"] = new[] { "Parameter" },
                ["HttpListenerIOControllerSetup"] = new[] { "HttpListener" },
                ["TransactionIOControllerSetup"] = new[] { "Transaction" },
            };

        // --- enum value normalisation --------------------------------------

        private const string ENUM_TYPE_PREFIX = "enum:";

        /// <summary>
        /// Normalises a caller-supplied value for an enum-typed property. A bare integer is always
        /// accepted unchanged; a name is resolved case-insensitively to its numeric value when the
        /// enum is in the allow-list and recognised here; a name that does not match the resolved
        /// enum becomes an instructive error string for the caller to send straight back to the model.
        /// </summary>
        public static EnumNormalisation NormaliseEnumValue(string target, string xmlAttribute, string value)
        {
            // Empty values and anything int.TryParse accepts are returned unchanged without
            // consulting the catalogue, so "3" stays "3" whatever enum the attribute uses.
            if (string.IsNullOrEmpty(value) || int.TryParse(value, out _))
            {
                return new EnumNormalisation(value, null);
            }

            // Any target other than IOCONTROLLER_TARGET, including null, uses the transform
            // catalogue.
            var enumTypes = (string.Equals(target, IOCONTROLLER_TARGET, StringComparison.OrdinalIgnoreCase) ? IoControllersCache : TransformsCache).Value;

            // Resolve the enum type from the property whose XmlAttribute matches this attribute.
            // A bare Transform's attributes map to multiple subtype properties; unless they all
            // agree on the same enum type, inference is ambiguous and we do not coerce.
            List<string> typeRefs = enumTypes.Setups
                .SelectMany(s => s.Properties)
                .Where(p => string.Equals(p.XmlAttribute, xmlAttribute, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Type ?? string.Empty)
                .Distinct(StringComparer.Ordinal)
                .ToList();

            // Coercion needs exactly one distinct type string, and it must start with "enum:"; a
            // missing Type counts as the empty string, so "enum:X" plus an untyped property gives
            // two entries and no coercion, as does an attribute that matches no property (zero
            // entries).
            Type enumType = typeRefs.Count == 1 && typeRefs[0].StartsWith(ENUM_TYPE_PREFIX, StringComparison.Ordinal)
                ? ResolveResourceEnum(typeRefs[0].Substring(ENUM_TYPE_PREFIX.Length))
                : null;

            // Unresolved or ambiguous types leave the value as given with no error, so only a
            // resolved enum can reject a value.
            if (enumType == null)
            {
                return new EnumNormalisation(value, null);
            }

            // Names are matched ignoring case; IsDefined then rejects parses that are not a single
            // declared member, such as a comma-separated combination whose combined value is not
            // itself a member.
            if (Enum.TryParse(enumType, value, ignoreCase: true, out object parsed) && Enum.IsDefined(enumType, parsed))
            {
                // The member is returned as its decimal number; a member declared as 2 yields "2".
                return new EnumNormalisation(Convert.ToInt32(parsed).ToString(), null);
            }

            // Each member is listed as Name (number), e.g. "A (0), B (1)".
            string valid = string.Join(", ",
                EnumMembers(enumType).Select(m => m.Name + " (" + m.Value + ")"));

            // For members A=0 and B=1 the message reads "attr: 'x' is not a valid E. Valid values:
            // A (0), B (1)."; Value still carries the original input.
            string error = xmlAttribute + ": '" + value + "' is not a valid " + enumType.Name
                + ". Valid values: " + valid + ".";

            return new EnumNormalisation(value, error);
        }

        // Resolves an enum short name to its type, but ONLY from the resource-enum allow-list
        // (enums defined in Pelrobex.Resources). Any enum name not found in the allow-list
        // resolves to null and is left alone.
        private static Type ResolveResourceEnum(string enumName)
        {
            // Lookup is ordinal and case-sensitive, so the text after "enum:" must match the enum
            // type's Name exactly.
            return RESOURCE_ENUMS.Value.TryGetValue(enumName, out Type type) ? type : null;
        }

        // Short-name -> enum-type index built lazily from Pelrobex.Resources. Duplicate short
        // names resolve to the first enum found.
        private static readonly Lazy<Dictionary<string, Type>> RESOURCE_ENUMS =
            new Lazy<Dictionary<string, Type>>(() =>
                typeof(IOControllerType).Assembly.GetTypes()
                    .Where(t => t.IsEnum)
                    .GroupBy(t => t.Name, StringComparer.Ordinal)
                    .ToDictionary(g => g.Key, g => g.First(), StringComparer.Ordinal));

        /// <summary>
        /// Pairs each value from Enum.GetValues, converted to int, with its name from Enum.GetName,
        /// falling back to the value's own string form.
        /// </summary>
        private static IEnumerable<(int Value, string Name)> EnumMembers(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>()
                .Select(v => (Convert.ToInt32(v), Enum.GetName(enumType, v) ?? v.ToString()));
        }

        /// <summary>
        /// Produces the "value=Name" list shown to callers, e.g. "0=A", "1=B"; null, non-enum and
        /// unresolved type strings give null, so the values key is omitted.
        /// </summary>
        private static List<string> EnumValuesFor(string propertyType)
        {
            if (propertyType == null || !propertyType.StartsWith(ENUM_TYPE_PREFIX, StringComparison.Ordinal))
            {
                return null;
            }

            Type enumType = ResolveResourceEnum(propertyType.Substring(ENUM_TYPE_PREFIX.Length));
            if (enumType == null)
            {
                return null;
            }

            return EnumMembers(enumType)
                .Select(m => m.Value + "=" + m.Name)
                .ToList();
        }

        /// <summary>
        /// Whitespace-only text counts as empty, so such descriptions are omitted from output and
        /// let the reader description fallbacks apply.
        /// </summary>
        private static string NullIfEmpty(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? null : text;
        }

        // --- DTOs -----------------------------------------------------------

        private sealed class LoadedCatalogue
        {
            /// <summary>
            /// Bundles one resource's alias map, sorted primary names and setups in file order; the
            /// single instance held by the Lazy field is shared by every caller.
            /// </summary>
            public LoadedCatalogue(
                Dictionary<string, SetupType> byAlias,
                List<string> primaryNames,
                List<SetupType> setups)
            {
                ByAlias = byAlias;
                PrimaryNames = primaryNames;
                Setups = setups;
            }

            /// <summary>
            /// Exposed as a mutable Dictionary, so callers must only read it to keep the shared
            /// cache consistent.
            /// </summary>
            public Dictionary<string, SetupType> ByAlias { get; }
            public IReadOnlyList<string> PrimaryNames { get; }
            public IReadOnlyList<SetupType> Setups { get; }
        }

        /// <summary>
        /// Top-level shape of each catalogue resource; the loader reads only setupTypes.
        /// </summary>
        private sealed class MetadataFile
        {
            [JsonPropertyName("interface")]
            public string Interface { get; set; }

            [JsonPropertyName("setupTypes")]
            public List<SetupType> SetupTypes { get; set; } = new List<SetupType>();
        }

        /// <summary>
        /// One catalogue entry; ClassName defaults to empty, which LoadAndIndex treats as having no
        /// entry name.
        /// </summary>
        private sealed class SetupType
        {
            [JsonPropertyName("className")]
            public string ClassName { get; set; } = "";

            [JsonPropertyName("fullName")]
            public string FullName { get; set; }

            [JsonPropertyName("filePath")]
            public string FilePath { get; set; }

            [JsonPropertyName("ioControllerType")]
            public string IoControllerType { get; set; }

            [JsonPropertyName("description")]
            public string Description { get; set; }

            [JsonPropertyName("properties")]
            public List<PropertyEntry> Properties { get; set; } = new List<PropertyEntry>();
        }

        /// <summary>
        /// Type values starting with "enum:" name an enum in the resource enum index; XmlAttribute
        /// is what NormaliseEnumValue matches against, ignoring case.
        /// </summary>
        private sealed class PropertyEntry
        {
            [JsonPropertyName("name")]
            public string Name { get; set; } = "";

            [JsonPropertyName("xmlAttribute")]
            public string XmlAttribute { get; set; } = "";

            [JsonPropertyName("type")]
            public string Type { get; set; }

            [JsonPropertyName("defaultValue")]
            public string DefaultValue { get; set; }

            [JsonPropertyName("defaultSymbol")]
            public string DefaultSymbol { get; set; }

            [JsonPropertyName("accessibility")]
            public string Accessibility { get; set; }

            [JsonPropertyName("isList")]
            public bool IsList { get; set; }

            [JsonPropertyName("description")]
            public string Description { get; set; }

            [JsonPropertyName("uiLabel")]
            public string UiLabel { get; set; }

            [JsonPropertyName("inheritedFrom")]
            public string InheritedFrom { get; set; }
        }

        /// <summary>
        /// One element of the array returned by GetReaderTypesJson.
        /// </summary>
        private sealed class ReaderTypeResponse
        {
            [JsonPropertyName("name")]
            public string Name { get; set; } = "";

            [JsonPropertyName("description")]
            public string Description { get; set; }
        }

        /// <summary>
        /// Response for one looked-up setup; null members are dropped by WRITE_OPTIONS.
        /// </summary>
        private sealed class SetupResponse
        {
            [JsonPropertyName("className")]
            public string ClassName { get; set; } = "";

            [JsonPropertyName("target")]
            public string Target { get; set; } = "";

            [JsonPropertyName("ioControllerType")]
            public string IoControllerType { get; set; }

            [JsonPropertyName("description")]
            public string Description { get; set; }

            [JsonPropertyName("properties")]
            public List<PropertyResponse> Properties { get; set; } = new List<PropertyResponse>();
        }

        private sealed class PropertyResponse
        {
            [JsonPropertyName("name")]
            public string Name { get; set; } = "";

            [JsonPropertyName("xmlAttribute")]
            public string XmlAttribute { get; set; } = "";

            [JsonPropertyName("type")]
            public string Type { get; set; }

            /// <summary>
            /// The allowed values of an enum-typed property, rendered for the model as
            /// <c>value=NAME</c>. Null for non-enum properties.
            /// </summary>
            [JsonPropertyName("values")]
            public List<string> Values { get; set; }

            [JsonPropertyName("defaultValue")]
            public string DefaultValue { get; set; }

            [JsonPropertyName("defaultSymbol")]
            public string DefaultSymbol { get; set; }

            [JsonPropertyName("accessibility")]
            public string Accessibility { get; set; }

            [JsonPropertyName("isList")]
            public bool IsList { get; set; }

            [JsonPropertyName("description")]
            public string Description { get; set; }

            [JsonPropertyName("uiLabel")]
            public string UiLabel { get; set; }

            [JsonPropertyName("inheritedFrom")]
            public string InheritedFrom { get; set; }
        }
    }
}
