using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common;
using Pelrobex.Scripting.Eval.VbScript.Preprocess;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Scripting.Roslyn;
using Pelrobex.Utils.FileSystem.Model;
using MediatR;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Builds job assembly stubs for VBScript expressions using the DefaultTranslator.
    /// </summary>
    public class VBScriptExpressionStubBuilder : IJobDefinitionStubBuilder
    {
        private readonly IMediator _mediator;

        public VBScriptExpressionStubBuilder() => _mediator = null;

        public VBScriptExpressionStubBuilder(IMediator mediator) => _mediator = mediator;

        /// <summary>
        /// Extracts all VBScript expressions from a job definition and builds an assembly stub
        /// with C# wrapper methods using the DefaultTranslator.
        /// </summary>
        /// <param name="jobDef">The job definition containing transform and expression details.</param>
        /// <param name="workPath">Directory where the stub assembly will be emitted.</param>
        /// <param name="fileSystem">File system abstraction used for emitting the stub assembly.</param>
        public string BuildJobAssembly(JobDefinition.JobDefinition jobDef, string workPath, IFileSystem fileSystem)
        {
            var expressions = new List<ExpressionModel>();
            foreach (TransformDefinition tfm in jobDef)
                expressions.AddRange(ExtractExpressionsFromTransform(tfm));
            return BuildJobAssembly(jobDef.JobId, expressions, workPath, fileSystem);
        }

        /// <summary>
        /// Builds a job assembly stub from a pre-harvested expression list.
        /// Lets callers (e.g. ExprResolverMiddleware) harvest spatial expression models once,
        /// reuse them across multiple stub builders, then discard.
        /// </summary>
        /// <param name="jobDefId">The job definition identifier, used for content-hash and stub naming.</param>
        /// <param name="expressions">Pre-extracted expression models. Returns null when empty.</param>
        /// <param name="workPath">Directory where the stub assembly will be emitted.</param>
        /// <param name="fileSystem">File system abstraction used for emitting the stub assembly.</param>
        public string BuildJobAssembly(string jobDefId, List<ExpressionModel> expressions, string workPath, IFileSystem fileSystem)
        {
            // An empty list yields null so no stub file is written for jobs with no scripted
            // expressions.
            if (expressions == null || expressions.Count == 0)
                return null;

            string[] customScriptNames = GetCurrentCustomScriptNames();
            // The hash covers the custom-script names as well as the expressions, so a change to
            // either yields a new path and the exists check below misses.
            string contentHash = ComputeExpressionsHash(expressions, customScriptNames);
            VBScriptPathHelper pathHelper = new VBScriptPathHelper(fileSystem);
            string dllPath = pathHelper.GenerateNewFilePath(jobDefId, workPath, contentHash);
            // The path embeds the content hash, so an existing file already holds the stub for
            // this exact content and is reused without compiling.
            if (fileSystem.File.Exists(dllPath)) // content-hash hit — keep cache
                return dllPath;

            string source = GenerateCode(expressions, BuildSourceFileName(jobDefId), customScriptNames);
            System.Type[] refs = new System.Type[]
            {
                typeof(IProvideVBScriptCompatFunctionalityToIndividualRequests),
                typeof(DefaultRuntimeSupportClassFactory)
            };
            AssemblyMetaDataModel meta = new AssemblyMetaDataModel
            {
                Title = "VBScript Stub - " + jobDefId, Version = new System.Version("6.0.0.0")
            };
            // The stub is written before pruning, so the just-emitted file exists when older stubs
            // are enumerated and excluded.
            CodeEmitter.EmitCodeToDll(fileSystem, source, dllPath, refs, meta, true);

            // content hash changed — older stubs for this job are stale; prune them so the cache
            // does not accumulate one entry per save. Best-effort: a prune failure must not fail
            // stub generation, so any IO error here is swallowed.
            DeleteOldStubs(jobDefId, workPath, dllPath, fileSystem, pathHelper);

            return dllPath;
        }

        /// <summary>
        /// Snapshots the current set of custom-script function names through the mediator's
        /// <see cref="CustomScriptCollection"/>. Read live on every emission (no commands/dirty flag).
        /// Returns an empty array when no mediator is available or no custom scripts are loaded.
        /// </summary>
        private string[] GetCurrentCustomScriptNames()
        {
            if (_mediator == null)
                return System.Array.Empty<string>();
            // Any failure reading the custom-script collection is treated as having no custom
            // scripts rather than failing stub generation.
            try
            {
                CustomScriptCollection collection = new CustomScriptCollection(_mediator);
                return collection.Functions.Where(f => f != null && !string.IsNullOrEmpty(f.Name))
                    .Select(f => f.Name).ToArray();
            }
            catch
            {
                return System.Array.Empty<string>();
            }
        }

        public byte[] BuildToBytes(List<ExpressionModel> expressions) => BuildToBytes(expressions, GetCurrentCustomScriptNames());

        /// <summary>
        /// Builds the stub assembly to bytes (no file write). Custom script function names are resolved
        /// live via the mediator. Returns null when <paramref name="expressions"/> is empty.
        /// </summary>
        public byte[] BuildToBytes(List<ExpressionModel> expressions, string[] customScriptNames)
        {
            // Unlike the file-based overload this does not accept a null list; an empty list
            // returns null.
            if (expressions.Count == 0)
                return null;

            // No job id is passed, so the source file name used for debugging is "VBScript-.vbs".
            string source = GenerateCode(expressions, BuildSourceFileName(null), customScriptNames ?? System.Array.Empty<string>());
            System.Type[] refs = new System.Type[]
            {
                typeof(IProvideVBScriptCompatFunctionalityToIndividualRequests),
                typeof(DefaultRuntimeSupportClassFactory)
            };
            return CodeEmitter.EmitCodeToBytes(source, refs, "DynamicAssembly", true, null);
        }

        /// <summary>
        /// Builds the human-readable name of the stub source file for a given job. The file name appears
        /// throughout debugger stack frames, ex-info trails, and breakpoint display - the convention is
        /// <c>VBScript-&lt;jobDefId&gt;.vbs</c> so a thrown exception reads e.g.
        /// <c>at VBScript-job-3d161ea2-...vbs:line 6</c>.
        /// Public so other stub builders can produce the same naming for cross-stub joins.
        /// </summary>
        public static string BuildSourceFileName(string jobDefId) => "VBScript-" + (jobDefId ?? string.Empty) + ".vbs";

        /// <summary>
        /// Extracts all VBScript expressions from a transform definition.
        /// </summary>
        public List<ExpressionModel> ExtractExpressionsFromTransform(TransformDefinition tfmDef)
        {
            var expressions = new List<ExpressionModel>();

            // Task transforms carry only a script body, so I/O controller and record expressions
            // are never harvested for them.
            if (tfmDef.TransformType == TransformTypes.eTaskScript)
            {
                ExtractTaskScript(tfmDef, expressions);
                return expressions;
            }

            if (tfmDef.HasIOController)
                ExtractIOControllerExpressions(tfmDef, expressions);

            TransformRecordDefinition recDef = tfmDef.TopRecordDefinition;
            // Without a top record there are no field or filter expressions, but I/O controller
            // expressions already gathered are kept.
            if (recDef == null)
                return expressions;

            switch (tfmDef.TransformType)
            {
                case TransformTypes.eMap:
                    ExtractFieldExpressions(tfmDef, recDef, expressions);
                    break;
                case TransformTypes.eFilter:
                    ExtractFilterConditions(tfmDef, recDef, expressions);
                    break;
                // Aggregates, which split records by condition, contribute both field calculations
                // and filter conditions; method name prefixes differ ("expr" versus "filter"), so
                // the two kinds on one record do not collide.
                case TransformTypes.eAggregate:
                    ExtractFieldExpressions(tfmDef, recDef, expressions);
                    ExtractFilterConditions(tfmDef, recDef, expressions);
                    break;
            }

            return expressions;
        }

        private void ExtractFieldExpressions(
            TransformDefinition tfmDef, TransformRecordDefinition recDef, List<ExpressionModel> expressions)
        {
            foreach (TransformRecordField field in recDef)
            {
                string evalValue = field.AttributeByName(GlobalResources.XML_ATTR_FLD_EVAL_VALUE);
                // A missing or unparsable flag leaves isEval false, so the field is skipped even
                // when it has an eval value.
                bool.TryParse(field.AttributeByName(GlobalResources.XML_ATTR_FLD_IS_EVAL), out var isEval);
                if (!string.IsNullOrEmpty(evalValue) && isEval)
                {
                    expressions.Add(new ExpressionModel
                    {
                        TransformId = tfmDef.TransformId,
                        RecordId = recDef.RecordId,
                        FieldId = field.Name,
                        ExpressionType = ExpressionType.FieldEval,
                        VBScriptSource = evalValue,
                        RecordDefinition = recDef
                    });
                }
            }

            // recurse
            foreach (TransformRecordDefinition childDef in recDef.ChildrenRecords)
                ExtractFieldExpressions(tfmDef, childDef, expressions);
        }

        private void ExtractFilterConditions(
            TransformDefinition tfmDef, TransformRecordDefinition recDef, List<ExpressionModel> expressions)
        {
            // filter condition
            string condition = recDef.Attributes?.AttributeByName(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION);
            if (!string.IsNullOrEmpty(condition))
            {
                expressions.Add(new ExpressionModel
                {
                    TransformId = tfmDef.TransformId,
                    RecordId = recDef.RecordId,
                    ExpressionType = ExpressionType.FilterCondition,
                    VBScriptSource = condition,
                    RecordDefinition = recDef
                });
            }

            // recurse
            foreach (TransformRecordDefinition childDef in recDef.ChildrenRecords)
                ExtractFilterConditions(tfmDef, childDef, expressions);
        }

        private void ExtractTaskScript(
            TransformDefinition tfmDef, List<ExpressionModel> expressions)
        {
            // Task transforms store VBScript as "function" attribute lines
            List<string> functionLines = tfmDef.Options.GetPropertyList("function");
            if (functionLines == null || functionLines.Count == 0)
                return;

            // Lines are joined with the platform newline; the line map later counts only '\n',
            // which still works because both "\n" and "\r\n" end in '\n'.
            string joined = string.Join(System.Environment.NewLine, functionLines);
            expressions.Add(new ExpressionModel
            {
                TransformId = tfmDef.TransformId,
                ExpressionType = ExpressionType.TaskScript,
                VBScriptSource = joined
            });
        }

        /// <summary>
        /// Extracts dynamic VBScript expressions from an I/O controller definition.
        /// </summary>
        private void ExtractIOControllerExpressions(
            TransformDefinition tfmDef, List<ExpressionModel> expressions)
        {
            IOControllerDefinition ioDef = tfmDef.IOController;
            PropertyHelper options = ioDef.Options;
            IOControllerType ioType = ioDef.Type;

            // File I/O - evaluateFileName
            if (ioType == IOControllerType.eFileController)
            {
                // File-name evaluation is only harvested for data-retrieve transforms; other
                // transform types with a file controller contribute nothing here.
                if (tfmDef.TransformType != TransformTypes.eRead)
                    return;
                if (!options.HasProperty(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME) ||
                    !options.GetProperty<bool>(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME))
                    return;

                string filter = options.GetProperty(GlobalResources.XML_ATTR_FILE_FILTER);
                if (string.IsNullOrEmpty(filter))
                    return;

                expressions.Add(new ExpressionModel
                {
                    TransformId = tfmDef.TransformId,
                    ExpressionType = ExpressionType.FileNameEval,
                    VBScriptSource = filter,
                    RecordDefinition = tfmDef.TopRecordDefinition
                });
                return;
            }

            // HTTP I/O - eval URL
            if (ioType != IOControllerType.eHttpController)
                return;

            // URL evaluation is only harvested for output transforms.
            if (tfmDef.TransformType != TransformTypes.eWrite)
                return;
            if (!options.HasProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE) ||
                !options.GetProperty<bool>(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE))
                return;

            string urlFilter = options.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL);
            if (string.IsNullOrEmpty(urlFilter))
                return;

            expressions.Add(new ExpressionModel
            {
                TransformId = tfmDef.TransformId,
                ExpressionType = ExpressionType.UrlEval,
                VBScriptSource = urlFilter,
                RecordDefinition = tfmDef.TopRecordDefinition
            });
        }

        /// <summary>
        /// Generates a complete C# source file with wrapper methods
        /// for all the VBScript expressions using the DefaultTranslator.
        /// </summary>
        /// <param name="expressions">The expressions to translate.</param>
        public string GenerateCode(List<ExpressionModel> expressions) => GenerateCode(expressions, BuildSourceFileName(null), System.Array.Empty<string>());

        /// <summary>
        /// Generates a complete C# source file with wrapper methods
        /// for all the VBScript expressions using the DefaultTranslator.
        /// </summary>
        /// <param name="expressions">The expressions to translate.</param>
        /// <param name="sourceFileName">
        /// Named stub source file used in DOM #line directives - appears in debugger stack frames
        /// and ex-info trails. Callers (the full-job-load path, the user-test path, etc.) build a
        /// consistent name so an exception trace can be correlated regardless of call site.
        /// </param>
        public string GenerateCode(List<ExpressionModel> expressions, string sourceFileName) =>
            GenerateCode(expressions, sourceFileName, System.Array.Empty<string>());

        /// <summary>
        /// Generates a complete C# source file with wrapper methods for all the VBScript expressions using the DefaultTranslator,
        /// threading the custom-script names through so the builtin detector classifies custom functions correctly.
        /// </summary>
        public string GenerateCode(List<ExpressionModel> expressions, string sourceFileName, string[] customScriptNames)
        {
            // Method names are assigned onto the models themselves, so callers see them after
            // generation.
            foreach (ExpressionModel expression in expressions)
                expression.MethodName = GenerateMethodName(expression);

            // Two expressions mapping to the same name would produce two functions with one name;
            // this throws listing every clash before any code is generated.
            AssertUniqueMethodNames(expressions);

            var sb = new StringBuilder();
            // methodName -> 1-based line number in the combined VBScript source where that method begins,
            // published in the stub metadata class.
            var methodStartLineMap = new Dictionary<string, int>(expressions.Count);
            // Line numbers are 1-based. Example: a 3-line method (2 newlines) starting at line 1
            // is followed by a blank line, so the next method starts at 1 + 2 + 2 = 5.
            int line = 1;
            foreach (ExpressionModel expr in expressions)
            {
                string methodName = expr.MethodName;
                string methodCode;
                
                // Task scripts are wrapped verbatim as a Sub; other expressions go through the
                // function remapper, which produces a function returning the expression value.
                if (expr.ExpressionType == ExpressionType.TaskScript)
                {
                    methodCode =
                        "Sub " + methodName + "()" + System.Environment.NewLine +
                        expr.VBScriptSource + System.Environment.NewLine + "End Sub";
                }
                else
                {
                    ResolvedFunction resolved;
                    if (expr.RecordDefinition != null)
                        resolved = FunctionRemapper.TransformFunction(expr.RecordDefinition, methodName, expr.VBScriptSource);
                    else
                        resolved = FunctionRemapper.CreateFunctionWithoutTransform(methodName, expr.VBScriptSource);
                    methodCode = resolved.Transform();
                    expr.ResolvedFunction = resolved;
                }

                methodStartLineMap[methodName] = line;
                sb.AppendLine(methodCode);
                sb.AppendLine();
                // AppendLine adds one line break after the method and the empty AppendLine adds
                // the blank separator line, hence the extra 2.
                line += CountNewlines(methodCode) + 2;
            }

            var translatedVBCode = VBScriptTranslator.CSharpWriter.DefaultTranslator.Translate(
                sb.ToString(), customScriptNames ?? new string[0], sourceFileName);

            var res = new StringBuilder();
            foreach (var vbStatement in translatedVBCode)
                res.AppendLine(vbStatement.Content);

            // The metadata class is appended after translation, so its own lines do not shift the
            // recorded method start lines.
            AppendStubMetadataClass(res, sourceFileName, methodStartLineMap);
            return res.ToString();
        }

        private static void AppendStubMetadataClass(StringBuilder csharp,
            string sourceFileName, Dictionary<string, int> methodLineMap)
        {
            csharp.AppendLine();
            csharp.AppendLine("namespace Pelrobex.VBScript.Stub");
            csharp.AppendLine("{");
            csharp.AppendLine("    public static class StubMetadata");
            csharp.AppendLine("    {");
            csharp.AppendLine($"        public const string SourceFileName = \"{EscapeForCSharpStringLiteral(sourceFileName)}\";");
            csharp.AppendLine("        public static readonly System.Collections.Generic.IReadOnlyDictionary<string, int> MethodLineMap = new System.Collections.Generic.Dictionary<string, int>");
            csharp.AppendLine("        {");
            foreach (var kvp in methodLineMap)
                csharp.AppendLine($"            {{ \"{EscapeForCSharpStringLiteral(kvp.Key)}\", {kvp.Value} }},");
            csharp.AppendLine("        };");
            csharp.AppendLine("    }");
            csharp.AppendLine("}");
        }

        /// <summary>
        /// Only backslashes and double quotes are escaped; null or empty input becomes an empty
        /// literal.
        /// </summary>
        private static string EscapeForCSharpStringLiteral(string s) =>
            string.IsNullOrEmpty(s) ? string.Empty : s.Replace("\\", "\\\\").Replace("\"", "\\\"");

        private static int CountNewlines(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            var count = 0;
            for (var i = 0; i < text.Length; i++)
                if (text[i] == '\n')
                    count++;
            return count;
        }

        private static void AssertUniqueMethodNames(List<ExpressionModel> expressions)
        {
            List<IGrouping<string, ExpressionModel>> dupes = expressions
                .GroupBy(e => e.MethodName)
                .Where(g => g.Count() > 1)
                .ToList();
            if (dupes.Count == 0)
                return;

            var sb = new StringBuilder();
            sb.AppendLine("Duplicate method names detected while building VBScript stub:");
            foreach (IGrouping<string, ExpressionModel> g in dupes)
            {
                sb.AppendLine($"  '{g.Key}' used by:");
                foreach (ExpressionModel e in g)
                    sb.AppendLine(
                        $"    - TransformId={e.TransformId}, RecordId={e.RecordId}, FieldId={e.FieldId}, " +
                        $"Type={e.ExpressionType}");
            }

            throw new System.InvalidOperationException(sb.ToString());
        }

        /// <summary>
        /// Computes a content hash of the expressions plus the registered custom-script function set
        /// so the stub file name changes when either inputs change. Ordered deterministically so
        /// identical content always lands on the same stub.
        ///
        /// The custom-script names contribute so a mediator add/rename/remove (which changes the
        /// emitted dispatch table) yields a NEW dll path — the existing emit+prune flow then regenerates
        /// and evicts the stale one (no explicit invalidation command).
        /// </summary>
        private static string ComputeExpressionsHash(List<ExpressionModel> expressions, string[] customScriptNames)
        {
            // Ordering by ids and type makes the hash independent of the order transforms were
            // enumerated in.
            var ordered = expressions
                .OrderBy(e => e.TransformId ?? string.Empty, System.StringComparer.Ordinal)
                .ThenBy(e => e.RecordId ?? string.Empty, System.StringComparer.Ordinal)
                .ThenBy(e => e.FieldId ?? string.Empty, System.StringComparer.Ordinal)
                .ThenBy(e => e.ExpressionType);

            var sb = new StringBuilder();
            foreach (ExpressionModel e in ordered)
            {
                sb.Append(e.TransformId ?? string.Empty).Append('|');
                sb.Append(e.RecordId ?? string.Empty).Append('|');
                sb.Append(e.FieldId ?? string.Empty).Append('|');
                sb.Append(e.ExpressionType).Append('|');
                // Source is trimmed, so leading or trailing whitespace edits do not change the
                // hash or force a rebuild.
                sb.Append((e.VBScriptSource ?? string.Empty).Trim());
                sb.Append('\n');
            }

            // Mirror the membership set the builtin detector uses: sorted by OrdinalIgnoreCase so it
            // round-trips through Contains identically.
            sb.Append("CS:");
            if (customScriptNames != null && customScriptNames.Length > 0)
            {
                // Empty names are dropped and the rest sorted case-insensitively, so the same set
                // in any order gives the same hash.
                string[] sortedCs = customScriptNames
                    .Where(n => !string.IsNullOrEmpty(n))
                    .OrderBy(n => n, System.StringComparer.OrdinalIgnoreCase)
                    .ToArray();
                sb.Append(string.Join(",", sortedCs));
            }
            sb.Append('\n');

            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
            {
                byte[] hashBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));

                StringBuilder hexHash = new StringBuilder(hashBytes.Length * 2);
                foreach (byte b in hashBytes)
                    hexHash.Append(b.ToString("x2"));
                // Only the first 16 hex characters (64 bits) of the SHA-256 digest go into the
                // file name.
                return hexHash.ToString().Substring(0, 16);
            }
        }

        /// <summary>
        /// Removes every stub of the job in the work path that is NOT the just-emitted stub.
        /// Cheap content-hash cache: the file NAME carries the hash but the directory accumulates
        /// one entry per job save unless we prune. Best-effort — any IO error (file locked by another
        /// process, etc.) is swallowed so stub generation still returns.
        /// </summary>
        private static void DeleteOldStubs(string jobDefId, string workPath, string currentPath,
            IFileSystem fileSystem, VBScriptPathHelper pathHelper)
        {
            try
            {
                foreach (string stub in pathHelper.GetAllStubs(jobDefId, workPath))
                {
                    // Paths are compared case-insensitively so the current stub is recognised even
                    // if the enumerated path differs only in case.
                    if (string.Equals(stub, currentPath, System.StringComparison.OrdinalIgnoreCase))
                        continue; // never delete the just-emitted file

                    fileSystem.File.Delete(stub);
                }
            }
            catch
            {
                // swallow — stale files are wasted disk, not a correctness issue.
            }
        }

        private static string GenerateMethodName(ExpressionModel expr)
        {
            string prefix = expr.ExpressionType == ExpressionType.TaskScript ? "script"
                : expr.ExpressionType == ExpressionType.FilterCondition ? "filter"
                : expr.ExpressionType == ExpressionType.FileNameEval ? "iofile"
                : expr.ExpressionType == ExpressionType.UrlEval ? "iourl"
                : "expr";
            // A null transform id gives just the prefix plus "_"; record and field parts are
            // appended only when present.
            string name = prefix + "_" + NameGenerator.MakeValidArgument(expr.TransformId ?? "");
            if (!string.IsNullOrEmpty(expr.RecordId))
                name += "_" + NameGenerator.MakeValidArgument(expr.RecordId);
            if (!string.IsNullOrEmpty(expr.FieldId))
                name += "_" + NameGenerator.MakeValidArgument(expr.FieldId);
            return NameGenerator.CreateValidFunctionName(name);
        }
    }

    public class ExpressionModel
    {
        public string TransformId { get; set; }
        public string RecordId { get; set; }
        public string FieldId { get; set; }
        public ExpressionType ExpressionType { get; set; }
        public string VBScriptSource { get; set; }
        
        public string MethodName { get; set; }

        public TransformRecordDefinition RecordDefinition  { get; set; }
        public ResolvedFunction ResolvedFunction { get; set; }
    }
}
