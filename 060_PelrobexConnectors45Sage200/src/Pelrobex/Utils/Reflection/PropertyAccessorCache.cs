/*
 * Gets, sets and types public instance properties by name. It caches PropertyInfo lookups and
 * PropertyAccessor objects under the key "TypeName-PropertyName". In design mode each call
 * reflects directly on the cached PropertyInfo and creates no accessors. Otherwise the first call
 * for a key builds a PropertyAccessor and later calls reuse it. GetPropertyInfo is the lookup
 * shared by every path. Keys use the short Type.Name, so same-named types in different namespaces
 * share entries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Utils.Reflection
{
    public class PropertyAccessorCache
    {
        private readonly Dictionary<string, PropertyAccessor> _accessorCache;
        /// <summary>
        /// PropertyInfo per key, including null results for names that were not found, so a failed
        /// lookup is not repeated.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> _infoCache;
        /// <summary>
        /// Fixed at construction; selects the reflection-only path in SetProperty, GetProperty and
        /// GetPropertyType.
        /// </summary>
        private bool _designMode = false;
        
        public PropertyAccessorCache(bool designMode)
        {
            _designMode = designMode;
            _accessorCache = new Dictionary<string, PropertyAccessor>();
            _infoCache = new Dictionary<string, PropertyInfo>();
        }

        /// <summary>
        /// Lists public instance property names, optionally prefixed with "TypeName_", e.g. a type
        /// Customer with property Name gives "Customer_Name".
        /// </summary>
        public static List<string> GetPropertyListForType(Type objectType, bool addClassNamePrefix)
        {
            List<string> result = new List<string>();
            string classNamePrefix = string.Empty;
            if(addClassNamePrefix)
            {
                classNamePrefix = objectType.Name + "_";
            }

            PropertyInfo[] objectProps = objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach(PropertyInfo propInfo in objectProps)
            {
                result.Add(classNamePrefix + propInfo.Name); 
            }

            return result;
        }

        /// <summary>
        /// Uses the same key scheme as the other members but ignores design mode and always creates
        /// and caches an accessor.
        /// </summary>
        [Obsolete]
        public PropertyAccessor GetAccessor(object referenceObject, string propertyName)
        {
            Type objectType = referenceObject.GetType();
            string propertyKey = objectType.Name + "-" + propertyName;
            if (!_accessorCache.ContainsKey(propertyKey))
            {
                PropertyInfo propInfo = GetPropertyInfo(propertyName, objectType);
                PropertyAccessor accessor = new PropertyAccessor(propInfo);
                _accessorCache.Add(propertyKey, accessor);
            }
            return _accessorCache[propertyKey];
        }

        public void SetProperty(object referenceObject, string propertyName, object value)
        {
            Type objectType = referenceObject.GetType();
            string propertyKey = objectType.Name + "-" + propertyName;
            // _designMode is tested first, so in design mode the accessor cache is neither read
            // nor filled and every call reaches reflection.
            if (_designMode || !_accessorCache.ContainsKey(propertyKey))
            {
                PropertyInfo propInfo = GetPropertyInfo(propertyName, objectType);
                if (_designMode)
                {//if its designMode need to use reflection but leave rest of code (this way can run both designTime and buildtime)
                    SetPropertyByPropInfo(referenceObject, value, propInfo);
                    return;
                }
                PropertyAccessor accessor = new PropertyAccessor(propInfo);
                _accessorCache.Add(propertyKey, accessor);
            }
            // An accessor built from a null PropertyInfo is cached as well, so an unknown name
            // fails the same way on each call.
            _accessorCache[propertyKey].Set(referenceObject, value);
        }

        public object GetProperty(object referenceObject, string propertyName)
        {
            Type objectType = referenceObject.GetType();
            string propertyKey = objectType.Name + "-" + propertyName;
            if (_designMode || !_accessorCache.ContainsKey(propertyKey))
            { 
                PropertyInfo propInfo = GetPropertyInfo(propertyName, objectType);
                if (_designMode)
                {//if its designMode need to use reflection but leave rest of code (this way can run both designTime and buildtime)
                    return propInfo.GetValue(referenceObject, null);
                }
                PropertyAccessor accessor = new PropertyAccessor(propInfo);
                _accessorCache.Add(propertyKey, accessor);
            }
            return _accessorCache[propertyKey].Get(referenceObject);
        }

        /// <summary>
        /// Returns the declared property type; outside design mode it comes from the accessor's
        /// MemberType.
        /// </summary>
        public Type GetPropertyType(object referenceObject, string propertyName)
        {
            Type objectType = referenceObject.GetType();
            string propertyKey = objectType.Name + "-" + propertyName;
            if(_designMode || !_accessorCache.ContainsKey(propertyKey))
            {
                PropertyInfo propInfo = GetPropertyInfo(propertyName, objectType);
                if(_designMode)
                {//if its designMode need to use reflection but leave rest of code (this way can run both designTime and buildtime)
                    return propInfo.PropertyType;
                }
                PropertyAccessor accessor = new PropertyAccessor(propInfo);
                _accessorCache.Add(propertyKey, accessor);
            }
            return _accessorCache[propertyKey].MemberType;
        }

        /// <summary>
        /// Looks first for a property declared directly on objectType. If there is none, it scans
        /// the public properties of the base type for an exact, case-sensitive name match. Example:
        /// a property declared on a parent class fails the DeclaredOnly lookup and is then found in
        /// the base type scan.
        /// </summary>
        private PropertyInfo GetPropertyInfo(string propertyName, Type objectType)
        {
            string propInfoKey = objectType.Name + "-" + propertyName;
            if (!_infoCache.ContainsKey(propInfoKey))
            {
                PropertyInfo propInfo = objectType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (propInfo == null)//this wont get props declared in interfaces we are using
                {//so get props from the base type
                    Type baseType = objectType.BaseType;
                    PropertyInfo[] foundProps = baseType.GetProperties();
                    foreach (PropertyInfo fProp in foundProps)
                    {
                        if (fProp.Name == propertyName)
                        {
                            propInfo = fProp;
                            break;
                        }
                    }
                }
                // The result is cached even when null, keyed like the accessor cache.
                _infoCache.Add(propInfoKey, propInfo);
            }
            return _infoCache[propInfoKey];
        }

        /// <summary>
        /// Sets through reflection, unwrapping TargetInvocationException so callers see the
        /// setter's own exception rather than the reflection wrapper.
        /// </summary>
        private void SetPropertyByPropInfo(object referenceObject, object value, PropertyInfo propInfo)
        {
            try
            {
                propInfo.SetValue(referenceObject, value, null);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
