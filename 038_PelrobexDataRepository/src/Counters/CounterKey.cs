/*
 * One keyed entry of a counter, holding the next value to hand out for that key, a link back to
 * its Counter, and a row version. Its equality is based on Id, and NextValue starts at 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Counters;

public class CounterKey : DomainObject
{
    public CounterKey()
    {
        Initialise();
    }
    
    /// <summary>
    /// The setter is protected, so mappers cannot assign Id. A new instance keeps the default of 0.
    /// </summary>
    public virtual int Id { get; protected set; }
    public virtual Counter Counter { get; set; }
    public virtual string CounterId { get; set; }
    public virtual string Key { get; set; }
    public virtual int NextValue { get; set; }
    public virtual byte[] Version { get; set; }
    

    /// <summary>
    /// Access the identity of the domain object, for unique equality
    /// </summary>
    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
        return new[] { GetType().GetProperty("Id") };
    }

    private void Initialise()
    {
        // A new key starts at 0, whatever StartingValue its counter holds.
        NextValue = 0;
    }
}
