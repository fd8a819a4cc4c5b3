/*
 * Builds a getter and a setter delegate for one property from expression trees when the accessor
 * is created, so each later Get or Set runs compiled code. A side with no public accessor keeps a
 * null delegate and throws on use.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Pelrobex.Utils.Reflection
{
    /// <summary>
    /// Reads and writes one property through delegates compiled once from the PropertyInfo,
    /// instead of calling reflection on each access.
    /// </summary>
    public class PropertyAccessor : IMemberAccessor
    {
        private readonly PropertyInfo _propertyInfo;
        private readonly Func<object, object> _get;
        private readonly Action<object, object> _set;

        public PropertyAccessor(PropertyInfo propertyInfo)
        {
            _propertyInfo = propertyInfo;
            var target = Expression.Parameter(typeof(object), "target");
            var value = Expression.Parameter(typeof(object), "value");
            // The target is cast to the declaring type inside the delegate, so passing an object
            // of another type throws InvalidCastException at call time.
            var property = Expression.Property(Expression.Convert(target, propertyInfo.DeclaringType), propertyInfo);

            if (propertyInfo.GetGetMethod() != null)
            {
                // Converting the result to object boxes value-type properties.
                _get = Expression.Lambda<Func<object, object>>(Expression.Convert(property, typeof(object)), target).Compile();
            }

            if (propertyInfo.GetSetMethod() != null)
            {
                // The incoming value is cast to the property type, so a value of the wrong type
                // throws InvalidCastException.
                _set = Expression.Lambda<Action<object, object>>(
                    Expression.Assign(property, Expression.Convert(value, propertyInfo.PropertyType)), target, value).Compile();
            }
        }

        public Type MemberType => _propertyInfo.PropertyType;

        public object Get(object target)
        {
            if (_get == null)
            {
                throw new NotSupportedException($"Property {_propertyInfo.Name} has no public getter.");
            }

            return _get(target);
        }

        public void Set(object target, object value)
        {
            if (_set == null)
            {
                throw new NotSupportedException($"Property {_propertyInfo.Name} has no public setter.");
            }

            _set(target, value);
        }
    }
}
