using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Utils.Reflection;

/// <summary>
/// Provides a performance optimised property accessor provider that uses reflection emit.
/// </summary>
public class PropertyAccessorCache
{
    /// <summary>
    /// Both caches are plain dictionaries, so one instance must not be used from several threads
    /// without locking.
    /// </summary>
    private readonly Dictionary<string, PropertyAccessor> _accessorCache;
    private readonly Dictionary<string, PropertyInfo> _infoCache;
    private bool _designMode;

    /// <summary>
    /// Initialises a new instance of <see cref="PropertyAccessorCache"/>.
    /// </summary>
    /// <param name="designMode">If set to true, will ignore cached accessors and look up PropertyInfo objects on each get and set call.</param>
    public PropertyAccessorCache(bool designMode)
    {
        _designMode = designMode;
        _accessorCache = new Dictionary<string, PropertyAccessor>();
        _infoCache = new Dictionary<string, PropertyInfo>();
    }

    /// <summary>
    /// Convenience method to return a list of property names for a given type.
    /// </summary>
    /// <param name="objectType">The type from which the property name list will be extracted.</param>
    /// <param name="addClassNamePrefix">Whether to add the class name as a prefix.</param>
    /// <returns>A List of strings.</returns>
    public static List<string> GetPropertyListForType(Type objectType, bool addClassNamePrefix)
    {
        var nameList = new List<string>();
        var namePrefix = string.Empty;
        if (addClassNamePrefix)
        {
            // For example, type Order with property Total gives "Order_Total".
            namePrefix = objectType.Name + "_";
        }

        // Only public instance properties are listed, inherited ones included.
        foreach (var item in objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            nameList.Add(namePrefix + item.Name);
        }

        return nameList;
    }

    /// <summary>
    /// Returns a performance optimised accessor for the given property on the passed object.
    /// </summary>
    /// <param name="referenceObject">The object against which the accessor will be used.</param>
    /// <param name="propertyName">The property name that will be constructed into an accessor.</param>
    [Obsolete]
    public PropertyAccessor GetAccessor(object referenceObject, string propertyName)
    {
        var objectType = referenceObject.GetType();
        // The cache key is the assembly-qualified type name plus the property name.
        var keyName = objectType.AssemblyQualifiedName + "-" + propertyName;
        if (!_accessorCache.ContainsKey(keyName))
        {
            var accessor = new PropertyAccessor(GetPropertyInfo(propertyName, objectType));
            _accessorCache.Add(keyName, accessor);
        }

        return _accessorCache[keyName];
    }

    public void SetProperty(object referenceObject, string propertyName, object value)
    {
        var objectType = referenceObject.GetType();
        var keyName = objectType.AssemblyQualifiedName + "-" + propertyName;
        // Design mode bypasses the emitted accessors on every call. PropertyInfo lookups are still
        // cached in _infoCache.
        if (_designMode || !_accessorCache.ContainsKey(keyName))
        {
            var propInfo = GetPropertyInfo(propertyName, objectType);
            if (_designMode)
            {
                // Setting goes through reflection here, so setter exceptions are unwrapped by
                // SetPropertyByPropInfo.
                SetPropertyByPropInfo(referenceObject, value, propInfo);
                return;
            }

            var accessor = new PropertyAccessor(propInfo);
            _accessorCache.Add(keyName, accessor);
        }

        _accessorCache[keyName].Set(referenceObject, value);
    }

    public object GetProperty(object referenceObject, string propertyName)
    {
        var objectType = referenceObject.GetType();
        var keyName = objectType.AssemblyQualifiedName + "-" + propertyName;
        if (_designMode || !_accessorCache.ContainsKey(keyName))
        {
            var propInfo = GetPropertyInfo(propertyName, objectType);
            if (_designMode)
            {
                return propInfo.GetValue(referenceObject);
            }

            var accessor = new PropertyAccessor(propInfo);
            _accessorCache.Add(keyName, accessor);
        }

        return _accessorCache[keyName].Get(referenceObject);
    }

    public Type GetPropertyType(object referenceObject, string propertyName)
    {
        var objectType = referenceObject.GetType();
        var keyName = objectType.AssemblyQualifiedName + "-" + propertyName;
        if (_designMode || !_accessorCache.ContainsKey(keyName))
        {
            var propInfo = GetPropertyInfo(propertyName, objectType);
            if (_designMode)
            {
                return propInfo.PropertyType;
            }

            var accessor = new PropertyAccessor(propInfo);
            _accessorCache.Add(keyName, accessor);
        }

        return _accessorCache[keyName].MemberType;
    }


    /// <summary>
    /// Looks up properties declared on the type itself first. If none is found, it searches the
    /// public properties of the base type. Whatever result is found, null included, is cached under
    /// the same key format as the accessors.
    /// </summary>
    private PropertyInfo GetPropertyInfo(string propertyName, Type objectType)
    {
        var keyName = objectType.AssemblyQualifiedName + "-" + propertyName;
        if (!_infoCache.ContainsKey(keyName))
        {
            var propInfo = objectType.GetProperty(propertyName, BindingFlags.Instance |
                                                                BindingFlags.Public |
                                                                BindingFlags.DeclaredOnly);
            if (propInfo == null)
            {
                // BaseType.GetProperties includes members the base type inherits, so this reaches
                // further up the hierarchy.
                foreach (var item in objectType.BaseType.GetProperties())
                {
                    if (item.Name == propertyName)
                    {
                        propInfo = item;
                        break;
                    }
                }
            }

            _infoCache.Add(keyName, propInfo);
        }

        return _infoCache[keyName];
    }

    private void SetPropertyByPropInfo(object referenceObject, object value, PropertyInfo propInfo)
    {
        try
        {
            propInfo.SetValue(referenceObject, value, null);
        }
        catch (TargetInvocationException e)
        {
            if (e.InnerException != null)
            {
                throw e.InnerException;
            }

            throw;
        }
    }
}
