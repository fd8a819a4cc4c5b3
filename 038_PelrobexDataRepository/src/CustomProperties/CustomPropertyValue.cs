/*
 * Stores one web user's value for one custom property. It keeps both the raw ids and the entity
 * references. Equality is based on CustomPropertyValueId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.CustomProperties;

[Serializable]
public class CustomPropertyValue : DomainObject
{
    /// <summary>
    /// The database assigns this id as an identity, so it stays 0 until the insert.
    /// </summary>
    public virtual int CustomPropertyValueId { get; set; }
    public virtual string  Value { get; set; }
    /// <summary>
    /// Read-only navigation: its mapping neither inserts nor updates CUSTOMPROPERTYID, and
    /// CustomPropertyId is the property that writes that column.
    /// </summary>
    public virtual CustomProperty CustomProperty { get; set; }  
    public virtual int CustomPropertyId { get; set; }
    public virtual string WebUserId { get; set; }
    /// <summary>
    /// Read-only navigation: its mapping neither inserts nor updates it, and WebUserId and TenantId
    /// write those columns.
    /// </summary>
    public virtual WebUser WebUser { get; set; }
    /// <summary>
    /// Access the identity of the domain object, for unique equality
    /// </summary>
    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
        return new[] { GetType().GetProperty(nameof(CustomPropertyValueId))};
    }
}
