/*
 * Loads a compiled assembly from a byte array into its own collectible AssemblyLoadContext,
 * creates an instance of its TranslatedProgram.Runner type with the compat object, and runs the
 * runner's Go method through reflection. Instances come only from Create, because the constructor
 * is private. Both Execute overloads resolve the Go overloads once, on first use. The dictionary
 * overload builds an object of Go's single parameter type by copying dictionary values into
 * matching properties, and reuses that object while the same dictionary reference is passed.
 * Dispose drops the references this object holds and starts unloading the context.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;

namespace Pelrobex.Scripting.Eval.VbScript
{

    public class CollectibleExpressionContext : IDisposable
    {
        /// <summary>
        /// Created with isCollectible set so that Dispose can unload the assembly.
        /// </summary>
        private AssemblyLoadContext _loadContext;          // unloadable
        private Assembly _assembly;
        private object _runnerInstance;
        private Type _runnerType;

        // Cached reflection state keyed on the stable Go() method shape.
        private MethodInfo _goNoArgs;           // Go() parameterless
        /// <summary>
        /// The first public Go overload with exactly one parameter, in the order GetMethods returns
        /// them. Its parameter type becomes _envType.
        /// </summary>
        private MethodInfo _goWithEnv;          // Go(EnvObjects) — single-param method
        private Type _envType;
        /// <summary>
        /// Maps each public property name of _envType to its PropertyInfo. Lookup is ordinal, so it
        /// is case-sensitive.
        /// </summary>
        private Dictionary<string, PropertyInfo> _envPropertyCache;
        private bool _reflectionCached;

        // Cached populated environment instance, reused while the same
        // environment dictionary is passed in.
        private object _cachedEnvInstance;
        /// <summary>
        /// The dictionary that produced _cachedEnvInstance. It is compared by reference only, never
        /// by contents.
        /// </summary>
        private Dictionary<string, object> _lastEnvObjects;

        private CollectibleExpressionContext() { }

        public static CollectibleExpressionContext Create(
            byte[] assemblyBytes,
            RuntimeSupport.IProvideVBScriptCompatFunctionalityToIndividualRequests compat,
            string sourceFileName = null,
            int userCodeLineOffset = 0)
        {
            var ctx = new CollectibleExpressionContext();
            ctx.SourceFileName = sourceFileName;
            ctx.UserCodeLineOffset = userCodeLineOffset;
            // The context has no name. It has to be collectible for Unload to be allowed.
            ctx._loadContext = new AssemblyLoadContext(null, isCollectible: true);

            // LoadFromStream reads the whole image, so the stream can be disposed as soon as the
            // load returns.
            using (var ms = new MemoryStream(assemblyBytes))
            {
                ctx._assembly = ctx._loadContext.LoadFromStream(ms);
            }

            // GetType returns null rather than throwing when the type is absent, which is why the
            // check below is needed.
            ctx._runnerType = ctx._assembly.GetType("TranslatedProgram.Runner");
            if (ctx._runnerType == null)
            {
                throw new InvalidOperationException(
                    "Compiled assembly does not contain TranslatedProgram.Runner type");
            }

            // Activator picks a Runner constructor that accepts the compat argument. It throws if
            // no constructor fits.
            ctx._runnerInstance = Activator.CreateInstance(ctx._runnerType, compat);
            return ctx;
        }

        // Diagnostic: where this compiled bundle originated from.
        public string SourceFileName { get; private set; }
        public int UserCodeLineOffset { get; private set; }

        /// <summary>
        /// Resolve and memoize the Go() method variants and the Env property table.
        /// </summary>
        private void EnsureReflectionCached()
        {
            // Resolution runs once per context. Every later call returns here.
            if (_reflectionCached)
            {
                return;
            }

            // Returns null when Runner has no public parameterless Go.
            _goNoArgs = _runnerType.GetMethod("Go", Type.EmptyTypes);
            

            foreach (var m in _runnerType.GetMethods())
            {
                if (m.Name == "Go" && m.GetParameters().Length == 1)
                {
                    _goWithEnv = m;
                    break;
                }
            }

            // If no single-parameter Go exists, _envType and the property table stay null, and the
            // dictionary overload falls back to Execute().
            if (_goWithEnv != null)
            {
                _envType = _goWithEnv.GetParameters()[0].ParameterType;
                var envProps = _envType.GetProperties();
                _envPropertyCache = new Dictionary<string, PropertyInfo>(
                    envProps.Length, StringComparer.Ordinal);
                foreach (var p in envProps)
                {
                    _envPropertyCache[p.Name] = p;
                }
            }

            _reflectionCached = true;
        }

        public object Execute()
        {
            EnsureReflectionCached();
            var go = _goNoArgs;
            // An exception thrown inside Go surfaces wrapped in a TargetInvocationException.
            return go.Invoke(_runnerInstance, null);
        }

        public object Execute(Dictionary<string, object> environmentObjects)
        {
            // A null or empty dictionary takes the parameterless path, so no environment object is
            // built.
            if (environmentObjects == null || environmentObjects.Count == 0)
            {
                return Execute();
            }

            EnsureReflectionCached();
            var go = _goWithEnv;
            if (go == null)
            {
                return Execute();
            }

            // Reuse the populated env instance when the env dictionary reference
            // matches the previous call.
            if (_cachedEnvInstance == null || !ReferenceEquals(_lastEnvObjects, environmentObjects))
            {
                // Runs only when there is no cached environment object yet or when a different
                // dictionary instance is passed. The env type needs a public parameterless
                // constructor.
                var requestObjectInstance = Activator.CreateInstance(_envType);
                foreach (var kvp in environmentObjects)
                {
                    // Keys are lower-cased and then matched ordinally, so only properties whose
                    // names are entirely lower case can be filled. For example, key "Request" sets
                    // a property "request" but never one named "Request". Keys with no matching
                    // property are skipped.
                    if (_envPropertyCache.TryGetValue(kvp.Key.ToLower(), out var prop))
                    {
                        // SetValue throws if the value cannot be assigned to the property's type.
                        prop.SetValue(requestObjectInstance, kvp.Value);
                    }
                }

                _cachedEnvInstance = requestObjectInstance;
                _lastEnvObjects = environmentObjects;
            }

            return go.Invoke(_runnerInstance, new[] { _cachedEnvInstance });
        }

        public object RunnerInstance
        {
            get { return _runnerInstance; }
        }

        public Type RunnerType
        {
            get { return _runnerType; }
        }

        public Assembly Assembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// Drops the runner, type and assembly references before unloading. Unload only starts the
        /// unload; the context is collected once nothing else, such as a RunnerInstance a caller
        /// kept, still references it. A second call skips Unload because _loadContext is already
        /// null.
        /// </summary>
        public void Dispose()
        {
            _runnerInstance = null;
            _runnerType = null;
            _assembly = null;

            if (_loadContext != null)
            {
                _loadContext.Unload();
                _loadContext = null;
            }
        }
    }
}
