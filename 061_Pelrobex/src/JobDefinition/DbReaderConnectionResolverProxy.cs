/*
 * Calls two static resolver methods on a type found by name in an assembly loaded through the
 * supplied provider. The MethodInfo objects are kept in static fields that every instance and call
 * share. Each public method first ensures both are cached, then invokes with a null target because
 * the methods are static.
 */
using System.Reflection;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.JobDefinition;

/// <summary>
/// Reaches the DB reader connection resolver through reflection: the resolver's assembly is
/// loaded at runtime via the supplied ObjectLoaderProvider and its static methods are cached
/// on first use. Exceptions thrown by the resolver are rethrown unwrapped.
/// </summary>
internal class DbReaderConnectionResolverProxy
{
    private const string RESOLVER_TYPE_NAME = "Pelrobex.Data.Transform.Db.DbReaderConnectionResolver";
    private const string RESOLVER_ASSEM_NAME = "Pelrobex.Data.Transform";
    private const string IS_PARAMETERISED_METHOD_NAME = "IsParameterised";
    private const string RESOLVE_METHOD_NAME = "Resolve";

    private static MethodInfo _isParameterisedMethod;
    private static MethodInfo _resolveMethod;

    public static bool IsParameterised(string connectionString, string fieldMap, ObjectLoaderProvider objectLoaderProvider)
    {
        CacheMethods(objectLoaderProvider);
        try
        {
            // Arguments are passed positionally and must match the resolver's parameter order,
            // connection string then field map.
            return (bool)_isParameterisedMethod.Invoke(null, new object[] { connectionString, fieldMap });
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            // The when filter lets a TargetInvocationException without an inner exception
            // propagate unchanged.
            throw ex.InnerException;
        }
    }

    public static string Resolve(string connectionString, string fieldMap, TransformRecordDefinition topRecord, Transaction transaction, ObjectLoaderProvider objectLoaderProvider)
    {
        CacheMethods(objectLoaderProvider);
        try
        {
            // The object array order must be connection string, field map, top record,
            // transaction.
            return (string)_resolveMethod.Invoke(null, new object[] { connectionString, fieldMap, topRecord, transaction });
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            throw ex.InnerException;
        }
    }

    private static void CacheMethods(ObjectLoaderProvider objectLoaderProvider)
    {
        // Only _resolveMethod is tested because both fields are assigned together in this block.
        if (_resolveMethod == null)
        {
            // The type is found by full name in the assembly loaded into the default context.
            var type = objectLoaderProvider
                .LoadAssemblyDefaultContext(RESOLVER_ASSEM_NAME)
                .GetType(RESOLVER_TYPE_NAME);

            // Only public static methods match. GetMethod throws AmbiguousMatchException if
            // several such overloads share the name.
            _isParameterisedMethod = type.GetMethod(IS_PARAMETERISED_METHOD_NAME, BindingFlags.Public | BindingFlags.Static);
            _resolveMethod = type.GetMethod(RESOLVE_METHOD_NAME, BindingFlags.Public | BindingFlags.Static);
        }
    }
}
