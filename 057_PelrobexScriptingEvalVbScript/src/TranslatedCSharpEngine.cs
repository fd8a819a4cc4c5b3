using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using VBScriptTranslator.CSharpWriter;
using VBScriptTranslator.CSharpWriter.CodeTranslation;
using Pelrobex.Scripting.Common;
using VBScriptTranslator.CSharpWriter.Lists;
using VBScriptTranslator.LegacyParser.Exceptions;
using VBScriptTranslator.LegacyParser.Tokens.Basic;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Scripting.Roslyn;
using VBScriptTranslator.CSharpWriter.CodeTranslation.BlockTranslators;

namespace Pelrobex.Scripting.Eval.VbScript;

public class TranslatedCSharpEngine : IScriptEngine, IDisposable
{
    /// <summary>
    /// One compiled function and its load context, shared by every name whose renamed source and
    /// library hash match.
    /// </summary>
    private class CompiledFunction
    {
        public CollectibleExpressionContext Context;
        public MethodInfo Method;
        public Type GlobalReferencesType;
        public int ParameterCount;
    }

    private const string RESULT_VAR = "retval";
    private const string GO_METHOD_NAME = "Go";
    /// <summary>
    /// A single hasher shared by all engine instances.
    /// </summary>
    private static readonly SHA256 _sha = SHA256.Create();

    private readonly ConcurrentDictionary<string, CompiledFunction> _compiledFunctions = new();
    private readonly ConcurrentDictionary<string, CompiledFunction> _compiledByName = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, CollectibleExpressionContext> _expressionCache = new();
    private readonly Dictionary<string, string> _functionDefs = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<string> _libraryCode = new();
    private readonly bool _designMode;
    private readonly IProvideVBScriptCompatFunctionalityToIndividualRequests _compat;
    private readonly IFileSystem _fileSystem;
    private readonly Dictionary<string, object> _addedObjects = new();
    private Dictionary<string, object> _cachedEnvironmentObjects;
    private bool _environmentDirty = true;
    private readonly ConcurrentDictionary<string, MethodInfo> _stubMethodCache = new();

    private Assembly _stubAssembly;
    private AssemblyLoadContext _stubLoadContext;
    private object _stubDispatchTarget;
    private Type _stubDispatchType;
    private bool _fallbackWarningEmitted;

    // Common-scripts stub state. Loaded by LoadCommonScriptsStub; persists across
    // LoadStubAssembly calls so per-job method routing keeps working when the
    // orchestrator swaps stubs between jobs.
    private Assembly _commonScriptsAssembly;
    private AssemblyLoadContext _commonScriptsLoadContext;
    private readonly CustomScriptDispatchState _customScriptDispatchState = new();

    // Stub source-position metadata. SourceFileName is the synthetic .vbs name; MethodLineMap
    // maps method name -> 1-indexed source line in that synthetic file. Populated by
    // ReadStubMetadata; nulled by Dispose.
    private string _stubSourceFileName;
    private IReadOnlyDictionary<string, int> _stubMethodLineMap;

    /// <summary>
    /// Seconds. It is used both for the cancellation timer and for the wait on the task.
    /// </summary>
    private int _timeoutSeconds = 60;

    /// <summary>
    /// Creates a new engine with an injected <see cref="IFileSystem"/>.
    /// </summary>
    /// <param name="designMode">
    /// Selects the design-mode path: <c>true</c> evaluates inline statements directly;
    /// <c>false</c> evaluates them through the runtime path, which emits a one-off warning
    /// before falling back to the design-mode compile.
    /// </param>
    /// <param name="fileSystem">
    /// The file system to use for stub-assembly reads (<see cref="LoadStubAssembly(string)"/>).
    /// </param>
    public TranslatedCSharpEngine(bool designMode, IFileSystem fileSystem)
    {
        _designMode = designMode;
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        // CancellingCompatProvider wraps the default so CheckForTimeoutPeriodically loops
        // can observe the engine's per-call cancellation token.
        _compat = new CancellingCompatProvider(DefaultRuntimeSupportClassFactory.Get());
    }

    public void LoadStubAssembly(string stubDllPath)
    {
        if (string.IsNullOrEmpty(stubDllPath) || !_fileSystem.File.Exists(stubDllPath)) return;

        // Cached MethodInfos belong to the previous dispatch type and must not be reused with a
        // new stub.
        _stubMethodCache.Clear();

        byte[] stubBytes = _fileSystem.File.ReadAllBytes(stubDllPath);
        if (_stubLoadContext != null)
        {
            try { _stubLoadContext.Unload(); } catch { /* best-effort */ }
            _stubLoadContext = null;
        }
        _stubLoadContext = new AssemblyLoadContext(null, isCollectible: true);

        using (var stream = new MemoryStream(stubBytes))
            _stubAssembly = _stubLoadContext.LoadFromStream(stream);

        Type runnerType = _stubAssembly.GetType("TranslatedProgram.Runner");
        if (runnerType == null)
            throw new InvalidOperationException(
                $"Stub assembly '{stubDllPath}' does not contain {"TranslatedProgram.Runner"}. Was it built by VBScriptExpressionStubBuilder?");

        // The Runner constructor takes the compat provider, so the cancellation wrapper reaches
        // stub code as well.
        object runnerInstance = Activator.CreateInstance(runnerType, _compat);

        // If Runner.Go requires an EnvironmentReferences wrapper (custom-script scripts
        // referencing job-stub-owned methods), construct one, populate every public
        // settable property with a per-name dispatching lambda (CustomScriptInvoker),
        // and pass it as the sole argument. Plain scripts take the parameterless overload.
        Type envType = runnerType.GetNestedType("EnvironmentReferences", BindingFlags.Public | BindingFlags.NonPublic);
        MethodInfo goWithEnv = envType != null ? runnerType.GetMethod(GO_METHOD_NAME, new[] { envType }) : null;
        PropertyInfo[] envProperties = envType != null
            ? envType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            : Array.Empty<PropertyInfo>();
        // The environment overload is used only when Go accepts the wrapper and the wrapper has
        // properties. Otherwise the parameterless Go is required.
        if (goWithEnv != null && envProperties.Length != 0)
        {
            object envInstance = Activator.CreateInstance(envType);
            foreach (PropertyInfo prop in envProperties)
            {
                // Read-only properties cannot receive an invoker and are skipped.
                if (!prop.CanWrite) continue;
                prop.SetValue(
                    envInstance,
                    new CustomScriptInvoker(prop.Name, _customScriptDispatchState));
            }
            _stubDispatchTarget = goWithEnv.Invoke(runnerInstance, new object[] { envInstance });
        }
        else
        {
            MethodInfo runMethod = runnerType.GetMethod(GO_METHOD_NAME, Type.EmptyTypes);
            if (runMethod == null)
                throw new InvalidOperationException(
                    $"Stub assembly '{stubDllPath}' Runner has no parameterless {GO_METHOD_NAME}() method.");
            _stubDispatchTarget = runMethod.Invoke(runnerInstance, null);
        }

        if (_stubDispatchTarget == null)
            throw new InvalidOperationException(
                $"Stub assembly '{stubDllPath}' Runner.{GO_METHOD_NAME}() returned null.");

        _stubDispatchType = _stubDispatchTarget.GetType();

        // Refresh the custom-script snapshot — preserves whatever common-scripts state is
        // already loaded (a job stub doesn't know or care about common-script names;
        // those are loaded separately by LoadCommonScriptsStub before the first job).
        RefreshCustomScriptDispatchState(envType);

        ReadStubMetadata();
    }

    /// <summary>
    /// Loads the process-lifetime common-scripts stub. The orchestrator calls this once
    /// at startup (after it's loaded its own assembly; before any job stub is loaded).
    /// Code inside this stub can invoke other common-scripts directly; per-job custom-script
    /// names are separately registered via LoadStubAssembly.
    /// </summary>
    public void LoadCommonScriptsStub(string stubDllPath)
    {
        if (string.IsNullOrEmpty(stubDllPath) || !_fileSystem.File.Exists(stubDllPath))
        {
            // A missing or empty path clears all dispatch state, including any job env type
            // already recorded.
            _customScriptDispatchState.Set(CustomScriptDispatchState.Snapshot.Empty);
            return;
        }

        // Cleanly tear down any prior common-scripts context before loading the new one.
        if (_commonScriptsLoadContext != null)
        {
            // Unload failures are ignored so a new common-scripts stub can still be loaded.
            try { _commonScriptsLoadContext.Unload(); } catch { /* best-effort */ }
            _commonScriptsLoadContext = null;
            _commonScriptsAssembly = null;
        }

        byte[] bytes = _fileSystem.File.ReadAllBytes(stubDllPath);
        _commonScriptsLoadContext = new AssemblyLoadContext(null, isCollectible: true);
        using (var stream = new MemoryStream(bytes))
            _commonScriptsAssembly = _commonScriptsLoadContext.LoadFromStream(stream);

        Type runnerType = _commonScriptsAssembly.GetType("TranslatedProgram.Runner");
        if (runnerType == null)
            throw new InvalidOperationException(
                $"Common-scripts stub '{stubDllPath}' does not contain {"TranslatedProgram.Runner"}. Was it built by CustomScriptStubBuilder?");
        object runnerInstance = Activator.CreateInstance(runnerType, _compat);
        MethodInfo run = runnerType.GetMethod(GO_METHOD_NAME, Type.EmptyTypes);
        if (run == null)
            throw new InvalidOperationException(
                $"Common-scripts stub '{stubDllPath}' Runner has no parameterless {GO_METHOD_NAME}() method.");
        object dispatchTarget = run.Invoke(runnerInstance, null);
        if (dispatchTarget == null)
            throw new InvalidOperationException(
                $"Common-scripts stub '{stubDllPath}' Runner.{GO_METHOD_NAME}() returned null.");

        // Source custom-script names from the stub's StubMetadata if present; fall
        // back to public-method reflection if not (older stubs).
        HashSet<string> names = TryExtractCustomScriptNames(runnerType.Assembly, "Pelrobex.VBScript.Stub.StubMetadata", "MethodLineMap")
            ?? ReflectMethodNames(dispatchTarget.GetType());

        // The job env type is carried over so a job stub loaded earlier keeps its routing.
        CustomScriptDispatchState.Snapshot current = _customScriptDispatchState.Current;
        _customScriptDispatchState.Set(new CustomScriptDispatchState.Snapshot(
            JobStubEnvType: current.JobStubEnvType,
            CommonScriptsDispatchTarget: dispatchTarget,
            CustomScriptNames: names));
    }

    /// <summary>
    /// Updates the EnvType component of the dispatch-state snapshot to reflect the
    /// just-loaded job stub. Common-scripts dispatch target is preserved.
    /// </summary>
    private void RefreshCustomScriptDispatchState(Type jobStubEnvType)
    {
        CustomScriptDispatchState.Snapshot current = _customScriptDispatchState.Current;
        _customScriptDispatchState.Set(new CustomScriptDispatchState.Snapshot(
            JobStubEnvType: jobStubEnvType,
            CommonScriptsDispatchTarget: current.CommonScriptsDispatchTarget,
            CustomScriptNames: current.CustomScriptNames));
    }

    /// <summary>
    /// Reads the MethodLineMap field declared on the stub metadata type from the loaded
    /// assembly. Returns null if the assembly has no metadata or the type is
    /// missing — callers fall back to <see cref="ReflectMethodNames"/>.
    /// </summary>
    private static HashSet<string> TryExtractCustomScriptNames(Assembly assembly, string metadataTypeName, string methodLineMapFieldName)
    {
        Type metadataType = assembly.GetType(metadataTypeName);
        FieldInfo field = metadataType?.GetField(methodLineMapFieldName, BindingFlags.Public | BindingFlags.Static);
        // Any missing type, missing field, or field of another type yields null, which selects the
        // reflection fallback.
        if (field?.GetValue(null) is not IReadOnlyDictionary<string, int> map) return null;
        var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string name in map.Keys) set.Add(name);
        return set;
    }

    private static HashSet<string> ReflectMethodNames(Type dispatchType)
    {
        var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (MethodInfo m in dispatchType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (!m.IsSpecialName) set.Add(m.Name);
        return set;
    }

    private void ReadStubMetadata()
    {
        // Cleared first so a stub without metadata does not inherit the previous stub's map.
        _stubSourceFileName = null;
        _stubMethodLineMap = null;

        Type metaType = _stubAssembly.GetType("Pelrobex.VBScript.Stub.StubMetadata");
        if (metaType == null) return;
        FieldInfo fnField = metaType.GetField("SourceFileName", BindingFlags.Public | BindingFlags.Static);
        FieldInfo lmField = metaType.GetField("MethodLineMap", BindingFlags.Public | BindingFlags.Static);
        if (fnField != null) _stubSourceFileName = fnField.GetValue(null) as string;
        if (lmField != null) _stubMethodLineMap = lmField.GetValue(null) as IReadOnlyDictionary<string, int>;
    }

    public void Reset()
    {
        // Hash-keyed compiled functions and cached expression contexts are kept. Only name
        // registrations and the library code are cleared.
        _functionDefs.Clear();
        _libraryCode.Clear();
        _compiledByName.Clear();
    }

    public void SetTimeout(int seconds)
    {
        _timeoutSeconds = seconds;
    }

    public void AddCode(string statement)
    {
        // Function definitions go into _functionDefs keyed by name (not _libraryCode) so
        // EvaluateViaCompiledFunction can compile just that function rather than the entire
        // library. When the same name is re-registered with different source, evict any
        // previously-compiled instance so the next call picks up the new code.
        if (VBScriptSourceScanner.TryExtractFunctionDefName(statement, out string name))
        {
            // Re-registering identical source is a no-op, so the per-name compiled entry survives.
            if (_functionDefs.TryGetValue(name, out string existing) && existing == statement)
                return;
            // A function that does not translate is refused here, as the script control refuses
            // it, so it never joins the definitions that every later compile of this engine takes.
            try
            {
                DefaultTranslator.Translate(statement, GetExternalDependencyNames(), OuterScopeBlockTranslator.OutputTypeOptions.LibraryClassWithoutExecutableMethod, false);
            }
            catch (VBScriptTranslationException ex)
            {
                throw WrapTranslationException(ex, 0);
            }
            // A redefinition also evicts every other per-name entry, because their compiled
            // assemblies hold the old body of this function.
            if (_functionDefs.ContainsKey(name))
                _compiledByName.Clear();
            _functionDefs[name] = statement;
            // Evicting the per-name entry forces the next call through CompileAndCacheFunction
            // with the new body.
            _compiledByName.TryRemove(name, out _);
        }
        else
        {
            _libraryCode.Add(statement);
        }
    }

    public void AddObject(object obj, string objectName = "", bool addMembers = true)
    {
        objectName = string.IsNullOrEmpty(objectName) ? obj.GetType().Name : objectName;
        _addedObjects[objectName] = obj;
        _environmentDirty = true;

        if (!addMembers || obj == null) return;

        // Synthesise a capturing VBScript wrapper Function for each public method on the
        // object so user code inside embedded libraries can call them by bare name (matching
        // the VBScript convention where common-scripts is a global namespace) even though the
        // underlying method lives on the added object instance.
        foreach (MethodInfo method in obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (method.IsSpecialName) continue;

            try
            {
                // The NameToken constructor acts as a validity check here: method names it rejects
                // with ArgumentException get no wrapper.
                new NameToken(method.Name, 0, 0);
            }
            catch (ArgumentException)
            {
                continue;
            }

            ParameterInfo[] parameters = method.GetParameters();
            int requiredCount = parameters.Count(p => !p.IsOptional);
            int totalCount = parameters.Length;

            var sb = new StringBuilder();
            sb.Append($"Function {method.Name}(");
            // The wrapper declares only the required parameters. Optional ones are passed as Empty
            // in the forwarded call, so callers cannot supply them by bare name.
            for (int p = 0; p < requiredCount; p++)
            {
                if (p > 0) sb.Append(", ");
                sb.Append($"p{p}");
            }
            sb.AppendLine(")");
            sb.Append($"  {method.Name} = {objectName}.{method.Name}(");
            for (int p = 0; p < totalCount; p++)
            {
                if (p > 0) sb.Append(", ");
                sb.Append(p < requiredCount ? $"p{p}" : "Empty");
            }
            sb.AppendLine(")");
            sb.AppendLine("End Function");

            // Replaces any user-registered function of the same name.
            _functionDefs[method.Name] = sb.ToString();
        }
    }

    public object EvaluateInlineStatement(string statement, Transaction transaction = null)
    {
        if (_designMode)
            return EvaluateDesignMode(statement);

        return EvaluateRuntimeMode(statement);
    }

    public object EvaluateFunction(string functionName, object[] args)
    {
        // Use the per-name index so re-registered definitions bypass the hash-keyed
        // compile cache.
        if (!_compiledByName.TryGetValue(functionName, out CompiledFunction compiled) || compiled?.Method == null)
        {
            if (!_functionDefs.TryGetValue(functionName, out string funcCode))
                throw new InvalidOperationException("Function '" + functionName + "' not found. Call AddCode first.");

            // Fresh function (or evicted by re-register) — compile via the same path
            // EvaluateViaCompiledFunction uses so caching is consistent.
            compiled = CompileAndCacheFunction(functionName, funcCode);
            if (compiled?.Method == null)
                throw new InvalidOperationException("Function '" + functionName + "' could not be compiled.");
        }

        try
        {
            object target = RunGoAndGetDispatchTarget(compiled);
            return InvokeWithTimeout(compiled.Method, target, args);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            throw WrapRuntimeException(ex.InnerException, compiled.Context);
        }
    }

    private object EvaluateRuntimeMode(string statement)
    {
        EmitFallbackWarning();
        return EvaluateDesignMode(statement);
    }

    private void EmitFallbackWarning()
    {
        if (_fallbackWarningEmitted) return;
        _fallbackWarningEmitted = true;

        System.Diagnostics.Trace.TraceWarning(
            "TranslatedCSharpEngine falling back to design-mode compile in runtime mode. " +
            "Performance will be severely degraded. Stub loaded: {0}",
            _stubDispatchTarget != null);
    }

    /// <summary>
    /// Direct dispatch to a method on the loaded stub assembly, skipping the
    /// AddCode → CompileAndCacheFunction → EvaluateViaCompiledFunction round-trip.
    /// </summary>
    public object InvokeFunction(string functionName, object[] args)
    {
        if (_stubDispatchTarget == null)
            throw new InvalidOperationException(
                "InvokeFunction('" + functionName + "') called before LoadStubAssembly. " +
                "Either load a stub or use EvaluateInlineStatement for design-mode compilation.");

        // GetOrAdd also stores a null lookup result, so a missing name is reported again on every
        // call without a new reflection lookup.
        MethodInfo method = _stubMethodCache.GetOrAdd(functionName,
            name => _stubDispatchType.GetMethod(name));

        if (method == null)
            throw new MissingMethodException(_stubDispatchType.FullName, functionName);

        try
        {
            return InvokeWithTimeout(method, _stubDispatchTarget, args);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            throw WrapStubRuntimeException(ex.InnerException, functionName);
        }
    }

    private VBScriptEvalException WrapStubRuntimeException(Exception inner, string functionName)
    {
        var ex = new VBScriptEvalException(inner.Message, inner);
        // Without metadata the exception carries only the message.
        if (_stubSourceFileName == null || _stubMethodLineMap == null) return ex;
        // Stub errors are mapped only for functions listed in the metadata line map. Their start
        // line is used as the offset.
        if (!_stubMethodLineMap.TryGetValue(functionName, out int startLine)) return ex;

        (int line, int column) = ExtractVBScriptPosition(inner, _stubSourceFileName,
            userCodeLineOffset: startLine);
        if (line > 0) ex.Line = line;
        if (column > 0) ex.Column = column;
        return ex;
    }

    private object EvaluateDesignMode(string statement)
    {
        // Either line-ending character makes the input count as multi-line, which switches to the
        // unwrapped form where the user assigns retval.
        bool isMultiLine = statement.Contains('\n') || statement.Contains('\r');

        // When the statement is a bare function call and the function is registered via
        // AddCode, route directly to EvaluateViaCompiledFunction so the per-name
        // _compiledByName cache picks up.
        if (!isMultiLine
            && VBScriptSourceScanner.TryExtractFunctionCallName(statement, out string funcName)
            && _functionDefs.TryGetValue(funcName, out string funcCode))
        {
            return EvaluateViaCompiledFunction(funcName, funcCode, statement);
        }

        return EvaluateFullExpression(statement, isMultiLine);
    }

    private object EvaluateViaCompiledFunction(string funcName, string funcCode, string callStatement)
    {
        CompiledFunction compiled;

        // The per-name index is evicted on AddCode-source-change, so a hit here is
        // guaranteed to match the current _functionDefs body.
        if (_compiledByName.TryGetValue(funcName, out compiled))
            return InvokeCompiledFunction(compiled, funcName, funcCode, callStatement);

        // Fresh or evicted-by-redefine — compile and cache.
        compiled = CompileAndCacheFunction(funcName, funcCode);
        if (compiled == null)
            return EvaluateFullExpressionWithFunction(funcCode, callStatement);

        return InvokeCompiledFunction(compiled, funcName, funcCode, callStatement);
    }

    private CompiledFunction CompileAndCacheFunction(string funcName, string funcCode)
    {
        string renamedFuncCode = VBScriptSourceScanner.ReplaceWholeWord(funcCode, funcName, "xfn0");
        // The function is renamed to xfn0 before hashing, so identical bodies registered under
        // different names share one compiled assembly. Library code and the other function
        // definitions are part of the key, but added objects count only by number.
        string baseHash = ComputeHash(renamedFuncCode + string.Join("|", _libraryCode) + "|deps:"
            + string.Join("|", _functionDefs.Where(kvp => !kvp.Key.Equals(funcName, StringComparison.OrdinalIgnoreCase)).Select(kvp => kvp.Value))
            + "|obj:" + _addedObjects.Count);

        if (!_compiledFunctions.TryGetValue(baseHash, out CompiledFunction compiled))
        {
            var sb = new StringBuilder();
            foreach (string libCode in _libraryCode)
                sb.AppendLine(libCode);
            foreach (KeyValuePair<string, string> kvp in _functionDefs)
            {
                if (!kvp.Key.Equals(funcName, StringComparison.OrdinalIgnoreCase))
                    sb.AppendLine(kvp.Value);
            }

            // The offset is taken before the target function is appended, so runtime line numbers
            // count from that function's first line. For example, with 12 preceding newlines,
            // generated line 15 maps to line 3 of the function.
            int offset = CountNewlines(sb.ToString());
            sb.AppendLine(renamedFuncCode);
            sb.AppendLine("Dim retval");
            sb.AppendLine("retval = 0");

            try
            {
                CollectibleExpressionContext context = CompileVBScript(sb.ToString(), offset);
                string renamedFuncNameInterface = DefaultRuntimeSupportClassFactory.DefaultNameRewriter("xfn0");
                // The translator emits user functions as members of the nested GlobalReferences
                // type, under the name produced by DefaultNameRewriter.
                Type globalRefsType = context.RunnerType.GetNestedType("GlobalReferences", BindingFlags.Public | BindingFlags.NonPublic);
                MethodInfo method = globalRefsType?.GetMethod(renamedFuncNameInterface,
                    BindingFlags.Public | BindingFlags.Instance);

                compiled = new CompiledFunction
                {
                    Context = context,
                    Method = method,
                    GlobalReferencesType = globalRefsType,
                    ParameterCount = method?.GetParameters().Length ?? 0
                };
                _compiledFunctions[baseHash] = compiled;
            }
            catch (VBScriptTranslationException ex)
            {
                // Uses the function's own offset, so translation errors are reported relative to
                // the function body.
                throw WrapTranslationException(ex, offset);
            }
            catch (InvalidCastException ex)
            {
                throw WrapTranslatorCrash(ex);
            }
            catch (Exception ex) when (ex is not VBScriptEvalException)
            {
                // A null result makes EvaluateViaCompiledFunction fall back to full-expression
                // compilation. EvaluateFunction instead reports that the function could not be
                // compiled.
                return null;
            }
        }

        // Only entries with a resolvable method are indexed by name. The hash-keyed entry is kept
        // either way.
        if (compiled?.Method != null)
            _compiledByName[funcName] = compiled;

        return compiled;
    }

    private object InvokeCompiledFunction(CompiledFunction compiled, string funcName, string funcCode, string callStatement)
    {
        if (compiled.Method != null)
        {
            try
            {
                object target = RunGoAndGetDispatchTarget(compiled);
                object[] args = ParseCallArguments(callStatement, funcName, compiled.ParameterCount);
                return InvokeWithTimeout(compiled.Method, target, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw WrapRuntimeException(ex.InnerException, compiled.Context);
            }
            catch (Exception ex) when (ex is not VBScriptEvalException) { /* fall through to full evaluation */ }
        }

        return EvaluateFullExpressionWithFunction(funcCode, callStatement);
    }

    private object InvokeWithTimeout(MethodInfo method, object target, object[] args)
    {
        // Cancellation-aware timeout. The engine's compat provider is the
        // CancellingCompatProvider wrapper; we stash a per-call CancellationToken
        // in its ThreadStatic for the duration of this invoke. When the provider's
        // CheckForTimeout/CheckForTimeoutPeriodically polls fire, it observes the
        // cancelled token and throws OperationCanceledException on the script thread
        // — the thread unwinds promptly instead of pinning the engine until the
        // script's own infinite loop returns.
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(_timeoutSeconds));
        CancellationToken token = cts.Token;

        Task<object> task = Task.Run(() =>
        {
            // The token lives in a thread-static slot on a pool thread. The finally resets it so a
            // later task on the same thread does not inherit a cancelled token.
            CancellingCompatProvider.SetTokenForCurrentThread(token);
            try
            {
                return method.Invoke(target, args);
            }
            finally
            {
                CancellingCompatProvider.SetTokenForCurrentThread(CancellationToken.None);
            }
        });

        bool completed;
        try
        {
            // Wait throws AggregateException when the task faults. That case is treated as
            // completed and inspected through IsFaulted below.
            completed = task.Wait(TimeSpan.FromSeconds(_timeoutSeconds));
        }
        catch (AggregateException)
        {
            // The task's exception is observed below when we look at task.IsFaulted;
            // waiting on it here would surface the exception a second time.
            completed = true;
        }

        if (!completed)
        {
            // Cancelling only signals the script. The worker keeps running until the compat
            // provider's next timeout poll throws.
            cts.Cancel();
            // Best-effort: observe whatever exception the script throws once it
            // bails on the cancellation poll, so it is not left unobserved.
            _ = task.ContinueWith(
                t => _ = t.Exception,
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
            throw new VBScriptEvalException(
                $"Script execution exceeded the configured timeout of {_timeoutSeconds} seconds.");
        }

        try
        {
            if (task.IsFaulted)
            {
                // method.Invoke wraps script exceptions in TargetInvocationException. That is why
                // callers catch that type, and why cancellation is looked for one level deeper.
                Exception inner = task.Exception!.InnerException!;
                // Translate the cancellation surfaced through the reflection invoke back into
                // the typed timeout exception so callers can distinguish it from a script
                // exception.
                if (inner is TargetInvocationException tie
                    && tie.InnerException is OperationCanceledException)
                {
                    throw new VBScriptEvalException(
                        $"Script execution exceeded the configured timeout of {_timeoutSeconds} seconds.",
                        tie.InnerException);
                }
                // Rethrows the TargetInvocationException itself, so callers can unwrap it and map
                // positions.
                throw inner;
            }

            return task.Result;
        }
        finally
        {
            // Disposed only on the completed path; the timeout path throws before reaching this
            // try.
            cts.Dispose();
        }
    }

    private object RunGoAndGetDispatchTarget(CompiledFunction compiled)
    {
        Dictionary<string, object> envObjects = BuildEnvironmentObjects();
        // Execute with the environment binds added objects by name, and the parameterless overload
        // is used when there are none.
        return envObjects != null && envObjects.Count > 0
            ? compiled.Context.Execute(envObjects)
            : compiled.Context.Execute();
    }

    private object EvaluateFullExpressionWithFunction(string funcCode, string callStatement)
    {
        VBScriptSourceScanner.TryExtractFunctionDefName(funcCode, out string funcNameInBlock);
        var sb = new StringBuilder();
        foreach (string libCode in _libraryCode)
            sb.AppendLine(libCode);

        foreach (KeyValuePair<string, string> kvp in _functionDefs)
        {
            if (funcNameInBlock == null || !kvp.Key.Equals(funcNameInBlock, StringComparison.OrdinalIgnoreCase))
                sb.AppendLine(kvp.Value);
        }

        sb.AppendLine(funcCode);
        sb.AppendLine("Dim retval");
        sb.AppendLine($"{RESULT_VAR} = {callStatement}");

        string hash = ComputeHash(sb.ToString());

        if (_expressionCache.TryGetValue(hash, out CollectibleExpressionContext cachedContext))
        {
            try
            {
                return GetResultFromContext(cachedContext);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw WrapRuntimeException(ex.InnerException, cachedContext);
            }
        }

        CollectibleExpressionContext context = null;
        try
        {
            context = CompileVBScript(sb.ToString());
            CacheContext(hash, context);
            return GetResultFromContext(context);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            throw WrapRuntimeException(ex.InnerException, context);
        }
        catch (RoslynCompilationException ex)
        {
            throw new VBScriptEvalException(ex.Message, ex);
        }
        catch (VBScriptTranslationException ex)
        {
            throw WrapTranslationException(ex, 0);
        }
        catch (InvalidCastException ex)
        {
            throw WrapTranslatorCrash(ex);
        }
        catch (Exception ex) when (ex is not VBScriptEvalException)
        {
            throw WrapRuntimeException(ex, context);
        }
    }

    private object EvaluateFullExpression(string statement, bool isMultiLine)
    {
        string vbScript = isMultiLine
            ? BuildUnwrappedSource(statement, out int offset)
            : BuildWrappedSource(statement, out offset);

        string hash = ComputeHash(vbScript);

        if (_expressionCache.TryGetValue(hash, out CollectibleExpressionContext cachedContext))
        {
            try
            {
                return GetResultFromContext(cachedContext);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw WrapRuntimeException(ex.InnerException, cachedContext);
            }
        }

        CollectibleExpressionContext context = null;
        try
        {
            context = CompileVBScript(vbScript, offset);
            CacheContext(hash, context);
            return GetResultFromContext(context);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            throw WrapRuntimeException(ex.InnerException, context);
        }
        catch (RoslynCompilationException ex)
        {
            throw new VBScriptEvalException(ex.Message, ex);
        }
        catch (VBScriptTranslationException ex)
        {
            throw WrapTranslationException(ex, offset);
        }
        catch (InvalidCastException ex)
        {
            throw WrapTranslatorCrash(ex);
        }
        catch (Exception ex) when (ex is not VBScriptEvalException)
        {
            throw WrapRuntimeException(ex, context);
        }
    }

    private object[] ParseCallArguments(string callStatement, string funcName, int expectedArgCount)
    {
        int openParen = callStatement.IndexOf('(');
        int closeParen = callStatement.LastIndexOf(')');

        // A call without parentheses is accepted only for parameterless functions.
        if (openParen < 0 || closeParen <= openParen)
        {
            if (expectedArgCount == 0)
                return Array.Empty<object>();
            throw new ArgumentException("Cannot parse call arguments");
        }

        string argsString = callStatement.Substring(openParen + 1, closeParen - openParen - 1).Trim();
        if (string.IsNullOrEmpty(argsString))
            return Array.Empty<object>();

        var argTokens = SplitArguments(argsString);
        var parsedArgs = new object[argTokens.Count];
        for (int i = 0; i < argTokens.Count; i++)
            parsedArgs[i] = ParseSingleArgument(argTokens[i].Trim());

        return parsedArgs;
    }

    private static List<string> SplitArguments(string argsString)
    {
        var result = new List<string>();
        int parenDepth = 0;
        bool inString = false;
        int start = 0;

        for (int i = 0; i < argsString.Length; i++)
        {
            char c = argsString[i];
            if (c == '"')
            {
                // Inside a string a doubled quote is an escaped quote and does not end the string.
                if (inString && i + 1 < argsString.Length && argsString[i + 1] == '"')
                {
                    i++;
                    continue;
                }
                inString = !inString;
                continue;
            }
            if (!inString)
            {
                // Commas inside nested parentheses belong to an inner call and do not split
                // arguments.
                if (c == '(') parenDepth++;
                else if (c == ')') parenDepth--;
                else if (c == ',' && parenDepth == 0)
                {
                    result.Add(argsString.Substring(start, i - start));
                    start = i + 1;
                }
            }
        }
        // The trailing segment is always added, so "a,b" yields ["a","b"] and "a," yields
        // ["a",""].
        result.Add(argsString.Substring(start));
        return result;
    }

    private object ParseSingleArgument(string token)
    {
        // Quotes are stripped and doubled quotes unescaped, so "a""b" becomes a"b.
        if (token.StartsWith("\"") && token.EndsWith("\""))
            return token.Substring(1, token.Length - 2).Replace("\"\"", "\"");

        if (token.StartsWith("CDate(", StringComparison.OrdinalIgnoreCase))
        {
            // Assumes the form CDate("...") and strips the 7 leading characters (CDate( plus the
            // opening quote) and the 2 trailing ones (quote and paren). For CDate("x"), length 10,
            // this gives Substring(7, 1), which is "x".
            string dateArg = token.Substring(7, token.Length - 9);
            return _compat.CDATE(dateArg);
        }

        if (token.Equals("True", StringComparison.OrdinalIgnoreCase)) return true;
        if (token.Equals("False", StringComparison.OrdinalIgnoreCase)) return false;
        // Empty maps to null and Null to DBNull.Value.
        if (token.Equals("Empty", StringComparison.OrdinalIgnoreCase)) return null;
        if (token.Equals("Null", StringComparison.OrdinalIgnoreCase)) return DBNull.Value;

        // Integers are tried before doubles, so "3" stays an int and "3.5" becomes a double parsed
        // with the invariant culture.
        if (int.TryParse(token, out int intVal)) return intVal;
        if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double dblVal)) return dblVal;

        // Anything unrecognised is passed as its raw text.
        return token;
    }

    /// <summary>
    /// Wraps simple expressions in a dummy assignment so the expression evaluates as a statement.
    /// The user-code start offset is out-param <paramref name="userCodeLineOffset"/>; it shifts
    /// Roslyn's body-local line numbers back to source-relative on a runtime error.
    /// </summary>
    private string BuildWrappedSource(string statement, out int userCodeLineOffset)
    {
        var sb = new StringBuilder();
        foreach (string lib in _libraryCode)
            sb.AppendLine(lib);
        foreach (KeyValuePair<string, string> kvp in _functionDefs)
            sb.AppendLine(kvp.Value);
        // Dim retval is counted in the offset, so the first user line is the assignment line.
        sb.AppendLine("Dim retval");
        userCodeLineOffset = CountNewlines(sb.ToString());
        sb.AppendLine($"{RESULT_VAR} = {statement}");
        return sb.ToString();
    }

    /// <summary>
    /// For multi-line input the user is expected to assign to the hardcoded <c>retval</c>
    /// variable themselves. Result is read via the same retval-property path as the wrapped case.
    /// </summary>
    private string BuildUnwrappedSource(string statement, out int userCodeLineOffset)
    {
        var sb = new StringBuilder();
        foreach (string lib in _libraryCode)
            sb.AppendLine(lib);
        foreach (KeyValuePair<string, string> kvp in _functionDefs)
            sb.AppendLine(kvp.Value);
        // No Dim is emitted here, so multi-line input must declare or assign retval itself.
        userCodeLineOffset = CountNewlines(sb.ToString());
        sb.AppendLine(statement);
        return sb.ToString();
    }

    /// <summary>
    /// Names of the added objects, passed to the translator as external dependencies.
    /// The compat class is wired in unconditionally by <see cref="CompileVBScript"/>, so it
    /// does not belong in this list.
    /// </summary>
    private string[] GetExternalDependencyNames()
    {
        if (_addedObjects.Count == 0)
            return [];

        var dependencies = new List<string>();
        foreach (KeyValuePair<string, object> kvp in _addedObjects) dependencies.Add(kvp.Key);
        // Names are de-duplicated case-insensitively, because the translator treats identifiers
        // without regard to case.
        return dependencies.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
    }

    private CollectibleExpressionContext CompileVBScript(string vbScript, int userCodeLineOffset = 0)
    {
        string[] dependencyNames = GetExternalDependencyNames();

        // Stable per-script synthetic path so Roslyn error spans are deterministic across
        // process restarts. Base64 characters that are awkward in file names are replaced.
        string syntheticSourcePath = "vbscript-" + ComputeHash(vbScript).Substring(0, 12)
            .Replace('/', '_').Replace('+', '-') + ".vbs";

        NonNullImmutableList<TranslatedStatement> statements = DefaultTranslator.Translate(
            vbScript, dependencyNames, syntheticSourcePath,
            OuterScopeBlockTranslator.OutputTypeOptions.LibraryClassWithoutExecutableMethod, false);

        var sb = new StringBuilder();
        foreach (TranslatedStatement stmt in statements)
            sb.AppendLine(stmt.Content);

        // Always inject the compat interface and the default factory so the emitted code
        // can reference the host's runtime support types.
        Type[] injectedTypes =
        [
            typeof(IProvideVBScriptCompatFunctionalityToIndividualRequests),
            typeof(DefaultRuntimeSupportClassFactory),
        ];

        byte[] asmBytes = CodeEmitter.EmitCodeToBytes(
            sb.ToString(),
            injectedTypes,
            "DynamicAssembly",
            true,
            syntheticSourcePath);

        return CollectibleExpressionContext.Create(asmBytes, _compat, syntheticSourcePath, userCodeLineOffset);
    }

    /// <summary>Counts '\n' characters, used to compute the in-code line offset of user code.</summary>
    private static int CountNewlines(string text)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        int n = 0;
        for (int i = 0; i < text.Length; i++)
            if (text[i] == '\n') n++;
        return n;
    }

    /// <summary>
    /// Walks the inner exception's stack trace looking for a frame whose filename matches the
    /// synthetic source path, and converts the hit frame's line to user-source coordinates by
    /// subtracting the line offset where user code begins. Returns (0,0) if no match.
    /// </summary>
    private static (int Line, int Column) ExtractVBScriptPosition(
        Exception inner, string sourceFileName, int userCodeLineOffset)
    {
        if (inner == null || string.IsNullOrEmpty(sourceFileName))
            return (0, 0);

        var trace = new System.Diagnostics.StackTrace(inner, fNeedFileInfo: true);
        System.Diagnostics.StackFrame[] frames = trace.GetFrames();
        if (frames == null) return (0, 0);

        foreach (System.Diagnostics.StackFrame frame in frames)
        {
            string frameFileName = frame.GetFileName();
            if (string.IsNullOrEmpty(frameFileName)) continue;

            // EndsWith also accepts frames that report the synthetic name with a directory prefix.
            if (!string.Equals(frameFileName, sourceFileName, StringComparison.OrdinalIgnoreCase)
                && !frameFileName.EndsWith(sourceFileName, StringComparison.OrdinalIgnoreCase))
                continue;

            int codeLine = frame.GetFileLineNumber();
            if (codeLine <= 0) continue;

            // Generated-code line minus the count of prepended lines gives the user line. With
            // offset 12 and frame line 15, the user line is 3. Frames that land in prepended code
            // go to 0 and are then left unset by the callers.
            int userLine = codeLine - userCodeLineOffset;
            // Negative or zero results are clamped to 0, which callers treat as no position.
            int finalLine = userLine > 0 ? userLine : 0;
            int column = frame.GetFileColumnNumber();
            return (finalLine, column);
        }

        return (0, 0);
    }

    private static VBScriptEvalException WrapTranslationException(VBScriptTranslationException ex, int userCodeLineOffset)
    {
        // Translator's LineIndex is 0-indexed relative to the code it parsed (after
        // the engine has prepended library + function defs). Subtract that offset to
        // convert back to source-relative 1-indexed expected by the consumer.
        int sourceLine = ex.LineIndex - userCodeLineOffset + 1;
        // Clamped so errors in prepended code never report a line below 1.
        if (sourceLine < 1) sourceLine = 1;
        // The column is converted from 0-based to 1-based.
        int column = ex.ColumnIndex + 1;
        return new VBScriptEvalException(ex.Message, ex) { Line = sourceLine, Column = column };
    }

    /// <summary>
    /// Wraps an InvalidCastException that escaped the Translator's tree-walk itself
    /// (distinct from a declared VBScriptTranslationException), reported as a syntax error.
    /// </summary>
    private static VBScriptEvalException WrapTranslatorCrash(Exception inner)
    {
        // Position is unknown for translator crashes, so line 1, column 0 is reported.
        return new VBScriptEvalException("Syntax error. " + inner.Message, inner) { Line = 1, Column = 0 };
    }

    private static VBScriptEvalException WrapRuntimeException(Exception inner, CollectibleExpressionContext context)
    {
        var ex = new VBScriptEvalException(inner.Message, inner);
        if (context != null)
        {
            (int line, int column) = ExtractVBScriptPosition(inner, context.SourceFileName, context.UserCodeLineOffset);
            if (line > 0) ex.Line = line;
            if (column > 0) ex.Column = column;
        }
        return ex;
    }

    /// <summary>
    /// Evicts any prior context with the same hash before inserting the new one, so prior
    /// collectible ALCs unload deterministically instead of accumulating until process exit.
    /// </summary>
    private void CacheContext(string hash, CollectibleExpressionContext context)
    {
        // Disposing the replaced context lets its collectible load context unload.
        if (_expressionCache.TryRemove(hash, out CollectibleExpressionContext prior))
            prior.Dispose();

        _expressionCache[hash] = context;
    }

    /// <summary>
    /// Materialises a plain dictionary of the added objects for <c>context.Execute(envObjects)</c>.
    /// The cached snapshot refreshes via <see cref="_environmentDirty"/> if anything is added.
    /// </summary>
    private Dictionary<string, object> BuildEnvironmentObjects()
    {
        // With no added objects the parameterless Execute overload is used.
        if (_addedObjects.Count == 0)
            return null;

        // The snapshot is rebuilt only after AddObject sets the dirty flag.
        if (!_environmentDirty && _cachedEnvironmentObjects != null)
            return _cachedEnvironmentObjects;

        var envObjects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, object> kv in _addedObjects)
            envObjects[kv.Key] = kv.Value;

        _cachedEnvironmentObjects = envObjects;
        _environmentDirty = false;
        return envObjects;
    }

    /// <summary>
    /// Reads the <c>retval</c> property off the object returned by executing the compiled script.
    /// </summary>
    private object GetResultFromContext(CollectibleExpressionContext context)
    {
        Dictionary<string, object> envObjects = BuildEnvironmentObjects();
        object execResult = envObjects != null && envObjects.Count > 0
            ? context.Execute(envObjects)
            : context.Execute();

        if (execResult == null)
            return null;

        // The result is read from a property named retval on the executed object. If that property
        // is absent, the result is null rather than an error.
        PropertyInfo resultProperty = execResult.GetType().GetProperty(RESULT_VAR);
        if (resultProperty != null)
            return resultProperty.GetValue(execResult);

        return null;
    }

    private static string ComputeHash(string input)
    {
        lock (_sha)
        {
            return Convert.ToBase64String(_sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
        }
    }

    public void Dispose()
    {
        // Contexts are disposed before the caches are cleared, so each load context is released
        // once.
        foreach (KeyValuePair<string, CollectibleExpressionContext> kvp in _expressionCache)
            kvp.Value.Dispose();
        _expressionCache.Clear();

        foreach (KeyValuePair<string, CompiledFunction> kvp in _compiledFunctions)
            kvp.Value.Context?.Dispose();
        _compiledFunctions.Clear();
        _compiledByName.Clear();

        _stubMethodCache.Clear();
        _stubDispatchTarget = null;
        _stubDispatchType = null;
        _stubAssembly = null;
        _stubSourceFileName = null;
        _stubMethodLineMap = null;

        if (_stubLoadContext != null)
        {
            // Unloading completes only once no references into the stub remain, which is why the
            // fields above are nulled first.
            _stubLoadContext.Unload();
            _stubLoadContext = null;
        }
    }
}
