/*
 * Holds one counter's settings, such as prefix, suffix, step, start value, length and an optional
 * evaluation formula, together with its keyed entries. Each CounterKey is stored under its own key
 * string. The raw key dictionary is kept in _counterKeys, and CounterKeys is a
 * ParentReferencingDictionary built over that same dictionary. It is passed this counter and the
 * property names Key and Counter of CounterKey. Every assignment through InternalCounterKeys
 * rebuilds that wrapper, so the wrapper always sits over the current dictionary. Two counters
 * count as equal when their CounterId matches.
 */
using System.Collections.Generic;

using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Counters;

public class Counter : CRUDDomainObject<Counter>
{
    private IDictionary<string, CounterKey> _counterKeys;
    
    public Counter()
    {
        Initialise();
        // Both constructors create an empty key map; the mapping replaces it on load.
        InternalCounterKeys = new Dictionary<string, CounterKey>();
        SetProxiedDictionary();
    }

    /// <summary>
    /// Passes the session builder to the base class. The wrapper is set up here through the
    /// InternalCounterKeys setter.
    /// </summary>
    public Counter(ISessionBuilder sessionBuilder): base(sessionBuilder)
    {
        Initialise();
        InternalCounterKeys = new Dictionary<string, CounterKey>();
    }
    
    public virtual string CounterId { get; set; }
    public virtual string Description { get; set; }
    public virtual string Prefix { get; set; }
    public virtual string Suffix { get; set; }
    public virtual bool EvaluateKey { get; set; }
    public virtual string EvaluateFormula { get; set; }
    public virtual byte Step { get; set; }
    public virtual int StartingValue { get; set; }
    public virtual byte CounterLength { get; set; }
    public virtual byte[] Version { get; set; }
    
    /// <summary>
    /// This is the property the mapping fills. Its setter exists so that CounterKeys is rebuilt
    /// whenever the underlying dictionary is swapped.
    /// </summary>
    protected internal virtual IDictionary<string, CounterKey> InternalCounterKeys
    {
        get => _counterKeys;
        set
        {
            _counterKeys = value;
            SetProxiedDictionary();
        }
    }

    public virtual ParentReferencingDictionary<string, CounterKey> CounterKeys { get; protected set; }
    
    #region Implementation of DomainObject

    /// <summary>
    /// Access the identity of the domain object, for unique equality
    /// </summary>
    protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
    {
        // Equality and identity rest on CounterId alone, so two instances with the same id match
        // even when their other settings differ.
        return new[] { GetType().GetProperty(nameof(CounterId))};
    }
    
    #endregion
    
    private void SetProxiedDictionary()
    {
        // Wraps the current dictionary with this counter as the parent, naming CounterKey.Key and
        // CounterKey.Counter as the properties the wrapper works with.
        CounterKeys = new ParentReferencingDictionary<string, CounterKey>(_counterKeys, this, nameof(CounterKey.Key), nameof(CounterKey.Counter));
    }
    
    /// <summary>
    /// Sets defaults for a new counter: empty strings for the text fields, no evaluation, and 1 for
    /// step, starting value and length.
    /// </summary>
    private void Initialise()
    {
        Description = string.Empty;
        Prefix = string.Empty;
        Suffix = string.Empty;
        EvaluateKey = false;
        EvaluateFormula = string.Empty;
        Step = 1;
        StartingValue = 1;
        CounterLength = 1;
    }
}
