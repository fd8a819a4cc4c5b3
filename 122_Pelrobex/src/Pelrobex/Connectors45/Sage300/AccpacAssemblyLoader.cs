/*
 * Loads the Sage 300 .NET library ACCPAC.Advantage.dll from the shared Common Files folder at run
 * time and works with its objects only through reflection. LoadAccpacAssembly keeps the loaded
 * assembly in a static field, and LoadObjectFromAccpacAssembly creates instances from it. The
 * ExecuteFunction, GetProperty and SetProperty helpers then call members on those instances by
 * name. Errors raised inside invoked methods are unwrapped, so callers see the library's own
 * exception types. AccpacVersion reads the installed version string from the local machine
 * registry.
 */
using Microsoft.Win32;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Pelrobex.Connectors45.Sage300
{
    internal class AccpacAssemblyLoader
    {
        private const string SAGE_OLD_PATH_SUBDIR = "Sage Accpac";
        private const string SAGE_NEW_PATH_SUBDIR = "Sage 300 ERP";
        private const string SAGE_ADVANTAGE_FILE_FMT = @"Sage\{0}\ACCPAC.Advantage.dll";
        private const string VERSION_REG_KEY = @"Software\ACCPAC International, Inc.\ACCPAC\Web";

        private const string VERSION_REG_VALUE = "A4WNET";
        /// <summary>
        /// Set by the first successful load and returned by every later call. A failed LoadFile
        /// throws before this is assigned, so the next call searches again.
        /// </summary>
        private static Assembly _accpacAssembly = null;

        public static Assembly LoadAccpacAssembly()
        {
            if (_accpacAssembly == null)
            {
                string path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                // Off Windows that folder is empty: the environment variable Windows sets for it names it.
                if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable("CommonProgramFiles(x86)") ?? string.Empty;
                // Example: if the folder resolves to X, the first candidate is X/Sage/Sage 300
                // ERP/ACCPAC.Advantage.dll. The backslashes in the format string are swapped for
                // the platform separator.
                var fileName = Path.Combine(path, string.Format(SAGE_ADVANTAGE_FILE_FMT, SAGE_NEW_PATH_SUBDIR).Replace('\\', Path.DirectorySeparatorChar));

                // The older Sage Accpac folder is the fallback. It is not checked for existence,
                // so when neither copy is present LoadFile throws for this second path.
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(path, string.Format(SAGE_ADVANTAGE_FILE_FMT, SAGE_OLD_PATH_SUBDIR).Replace('\\', Path.DirectorySeparatorChar));
                }

                _accpacAssembly = Assembly.LoadFile(fileName);
            }
            return _accpacAssembly;
        }

        public static object LoadObjectFromAccpacAssembly(string typeName)
        {
            try
            {
                // The type name is matched ignoring case. CreateInstance returns null when the
                // assembly has no such type.
                return LoadAccpacAssembly().CreateInstance(typeName, true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void ExecuteMethod(object target, string method, object[] parameters)
        {
            // The result is discarded. Overload resolution and exception unwrapping are those of
            // ExecuteFunction.
            AccpacAssemblyLoader.ExecuteFunction(target, method, parameters);
        }

        public static object ExecuteFunction(object target, string method, object[] parameters)
        {
            try
            {
                // Looking up by name alone works only when the type has a single public method
                // with that name; overloads raise AmbiguousMatchException, which is handled below.
                // A missing method makes GetMethod return null, and Invoke then fails with
                // NullReferenceException.
                return target.GetType().GetMethod(method).Invoke(target, parameters);
            }
            catch (AmbiguousMatchException)
            {
                // Overloads are told apart by the runtime types of the arguments, so every
                // argument must be non-null on this path. A null parameters array selects the
                // parameterless overload.
                List<Type> typesList = new List<Type>();
                if (parameters != null)
                {
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        typesList.Add(parameters[i].GetType());
                    }
                }
                try
                {
                    return target.GetType().GetMethod(method, typesList.ToArray()).Invoke(target, parameters);
                }
                catch (TargetInvocationException tiex)
                {
                    // A method that throws arrives wrapped in TargetInvocationException. The inner
                    // exception is rethrown so callers can match the library's own exception types
                    // by name, as AccpacInterface does.
                    if (tiex.InnerException != null)
                    {
                        throw tiex.InnerException;
                    }
                    throw;
                }
            }
            catch (TargetInvocationException tiex)
            {
                // Same unwrapping for the call that needed no overload resolution.
                if (tiex.InnerException != null)
                {
                    throw tiex.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }

        public static T ExecuteFunction<T>(object target, string method, object[] parameters)
        {
            // This is a direct cast, not a conversion, so the invoked method must already return a
            // T.
            return (T)ExecuteFunction(target, method, parameters);
        }

        public static object GetProperty(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target, null);
        }

        public static T GetProperty<T>(object target, string property)
        {
            // Unlike the indexed overload, the raw value passes through Converter.ConvertTo<T>
            // rather than a cast.
            return Converter.ConvertTo<T>(target.GetType().GetProperty(property).GetValue(target, null));
        }

        public static void SetProperty(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        public static object GetProperty(object target, string property, int index)
        {
            object collection = GetProperty(target, property);
            // Reads the named collection property, then its Item indexer at the given position.
            // For example, GetProperty(session, "Errors", 0) returns the Errors entry at index 0.
            return collection.GetType().GetProperty("Item").GetValue(collection, new object[] { index });
        }

        public static T GetProperty<T>(object target, string property, int index)
        {
            object collection = GetProperty(target, property);
            object item = collection.GetType().GetProperty("Item").GetValue(collection, new object[] { index });

            // The item is cast, not converted, so T must match its runtime type.
            return (T)item;
        }

        public static void DisposeObject(object obj)
        {
            // Null and objects that do not implement IDisposable are left alone.
            if (obj is IDisposable)
            {
                // Dispose is reached through ExecuteMethod, so an exception thrown by it surfaces
                // unwrapped.
                ExecuteMethod(obj as IDisposable, "Dispose", null);
                obj = null;
            }
        }

        public static string AccpacVersion
        {
            get
            {
                // The key and the value are both guarded by Check with the same
                // COULD_NOT_REGISTRY_KEY message. A value that cannot be converted to a string
                // becomes AccpacDotNotLibraryException, with the raw value in the message.
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(VERSION_REG_KEY);
                Pelrobex.Utils.ExceptionExtensions.Check<AccpacDotNotLibraryException>(regkey != null, Sage300Rsrc.COULD_NOT_REGISTRY_KEY);
                object value = regkey.GetValue(VERSION_REG_VALUE);
                Pelrobex.Utils.ExceptionExtensions.Check<AccpacDotNotLibraryException>(value != null, Sage300Rsrc.COULD_NOT_REGISTRY_KEY);
                try
                {
                    return Converter.ConvertTo<string>(value);
                }
                catch (Exception)
                {
                    throw new AccpacDotNotLibraryException(string.Format(Sage300Rsrc.COULD_NOT_CONVERT_VERSION, value));
                }
            }
        }
    }
}
