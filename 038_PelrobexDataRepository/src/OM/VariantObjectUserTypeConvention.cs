/*
 * Maps VariantObject values to a single string column for NHibernate. VariantObjectConverter reads
 * the column as a string and wraps it in a new VariantObject, and writes a VariantObject back as
 * its ToString() text. Because the type is declared mutable, NHibernate keeps DeepCopy snapshots
 * and compares them with Equals to spot changes. The convention class applies the converter
 * through Fluent NHibernate.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;
using NHibernate.UserTypes;
using Pelrobex.Data.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// Special class to convert VariantObject to DB format and back. <br/>
    /// Also necessary to allow auto-mapping not to try end up in loops. For example:<br/>
    /// VariantObjects may contain references to entities. This class
    /// allows the variant object not to be persisted so circular references like:<br/>
    /// variantObject{...,EntityWithVariant{.., variantObject{...,EntityWithVariant{.., variantObject{...}}}}} <br/>
    /// won't occur. You must also add the following to your convention configuration:<br/>
    /// c.Type<VariantObjectUserTypeConvention>();<br/>or else auto-mapping will fall over. <br/>
    /// See the class <see cref="DataRepositoryConfigurator"/>
    /// </summary>
    public class VariantObjectUserTypeConvention : FluentNHibernate.Conventions.UserTypeConvention<VariantObjectConverter>
    {
    }
    
    [Serializable]
    public class VariantObjectConverter : IUserType
    {
        #region Implementation of IUserType

        /// <summary>
        /// Mutable tells NHibernate the value can change in place, so it snapshots the value with
        /// DeepCopy and uses Equals for dirty checks.
        /// </summary>
        public bool IsMutable { get; } = true;

        /// <summary>
        /// One column of NHibernate's string SQL type per mapped property.
        /// </summary>
        public SqlType[] SqlTypes { get; } = new[] {NHibernateUtil.String.SqlType};

        public object Assemble(object cached, object owner)
        {
            // Assemble, Disassemble and Replace all return a fresh copy, so cached and merged
            // values never share an instance with the entity.
            return DeepCopy(cached);
        }

        public object DeepCopy(object value)
        {
            // Anything that is not a VariantObject, including null, reaches the copy constructor
            // as null.
            return new VariantObject(value as VariantObject);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }

        public int GetHashCode(object x)
        {
            if (x != null) return x.GetHashCode();
            // For null, the converter's own hash code is returned, which is the same for every
            // null passed to this converter instance.
            return base.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {            
            object obj = NHibernateUtil.String.NullSafeGet(rs, names, session, owner);
            // A database NULL maps to a null property, not to an empty VariantObject.
            if (obj == null) return null;            
            return new VariantObject(obj.ToString());
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            DbParameter parameter = cmd.Parameters[index];

            // The cast throws InvalidCastException for anything that is not a VariantObject. A
            // null reference or a null Value counts as missing, and only a non-nullable parameter
            // gets a substitute.
            if (((VariantObject)value)?.Value is null && !parameter.IsNullable)
            {
                //comparing relies on key so must not be DbNull as is not equal to itself!
                switch (parameter.DbType)
                {
                    // Each case picks a default by type: empty text for string types, 0 for
                    // numbers, false for Boolean and SqlDateTime.MinValue for date and time types.
                    // The chosen default is written as text below.
                    case DbType.String:
                        value = string.Empty;
                        break;
                    case DbType.AnsiString:
                        value = string.Empty;
                        break;
                    case DbType.Byte:
                        value = 0;
                        break;
                    case DbType.Boolean:
                        value = false;
                        break;
                    case DbType.Currency:
                        value = 0;
                        break;
                    case DbType.Date:
                        value = SqlDateTime.MinValue;
                        break;
                    case DbType.DateTime:
                        value = SqlDateTime.MinValue;
                        break;
                    case DbType.Decimal:
                        value = 0;
                        break;
                    case DbType.Double:
                        value = 0;
                        break;
                    case DbType.Int16:
                        value = 0;
                        break;
                    case DbType.Int32:
                        value = 0;
                        break;
                    case DbType.Int64:
                        value = 0;
                        break;
                    case DbType.SByte:
                        value = 0;
                        break;
                    case DbType.Single:
                        value = 0;
                        break;
                    case DbType.Time:
                        value = SqlDateTime.MinValue;
                        break;
                    case DbType.UInt16:
                        value = 0;
                        break;
                    case DbType.UInt32:
                        value = 0;
                        break;
                    case DbType.UInt64:
                        value = 0;
                        break;
                    case DbType.VarNumeric:
                        value = 0;
                        break;
                    case DbType.AnsiStringFixedLength:
                        value = string.Empty;
                        break;
                    case DbType.StringFixedLength:
                        value = string.Empty;
                        break;
                    case DbType.DateTime2:
                        value = SqlDateTime.MinValue;
                        break;
                    case DbType.DateTimeOffset:
                        value = SqlDateTime.MinValue;
                        break;
                    default:
                        // Any other DbType, such as Binary or Guid, has no substitute and throws.
                        throw new NotSupportedException(string.Format(RepositoryRsrc.OM_VARIANT_OB_CONVERT_TYPE_NOT_SUPPORTED, parameter.ParameterName, parameter.DbType));
                }
            }

            // The substitute or the VariantObject is stored as its ToString() text, so a missing
            // Int32 becomes "0". A null value on a nullable parameter becomes DBNull.
            parameter.Value = (object)value?.ToString() ?? DBNull.Value;
        }

        public object Replace(object original, object target, object owner)
        {
            // Returns a copy of the original.
            return DeepCopy(original);
        }

        /// <summary>
        /// x.Equals(y) is VariantObject's own equality, so dirty checking depends on how that type
        /// compares.
        /// </summary>
        bool IUserType.Equals(object x, object y)
        {
            //compare the references
            if (x == y) return true;

            //if either are null, return false
            if (x is null || y is null) return false;

            //Otherwise use the underlying object's equals method.
            return x.Equals(y);
        }

        /// <summary>
        /// NHibernate uses this to match the converter to VariantObject properties.
        /// </summary>
        public Type ReturnedType => typeof(VariantObject);

        #endregion
    }
}
