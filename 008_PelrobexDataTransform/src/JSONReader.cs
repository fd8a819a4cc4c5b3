using Newtonsoft.Json.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Concurrency;
using Pelrobex.Utils.Xml;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform
{
  public class JSONReader : IBaseReader
  {
    protected class StateObject
    {
      public IEnumerator<JToken> Enumerator { get; set; }
      public JContainer CurrentObject { get; set; }
      public string RecordId { get; set; }
    }

    protected class RecordCache
    {
      public string RecordId { get; set; }
      public string JPath { get; set; }
      public Dictionary<string, FieldCache> FieldDefinitions { get; set; }
      public List<JSONNodeDefinition> ParsedJPathNodes { get; set; } = new List<JSONNodeDefinition>();
    }

    protected class FieldCache
    {
      public string Name { get; set; }
      public string JPath { get; set; }
      public bool IsRelative { get; set; }
      public List<JSONNodeDefinition> ParsedJPathNodes { get; set; } = new List<JSONNodeDefinition>();
    }

    #region Fields

    protected IOControllerAdapter _iocCtrl;
    protected bool _testMode;
    protected TransformDefinition _tfmDef;

    private string _initPathAttrib;

    //JSON
    private string _initPath;
    private Dictionary<string, RecordCache> _cacheMap = new Dictionary<string, RecordCache>();

    //State Management
    protected Stack<StateObject> _stateStack = new Stack<StateObject>();
    protected StateObject _state = new StateObject();

    protected JContainer _topPtr;

    private string _topRecordJPath;

    #endregion

    #region Constructors

    public JSONReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode,
      string initialPathAttribute = "")
    {
      initialPathAttribute = string.IsNullOrEmpty(initialPathAttribute)
        ? GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT
        : initialPathAttribute;
      Initialise(tfmDef, IOController, designerMode, initialPathAttribute);
    }

    #endregion

    #region Public Methods

    public virtual void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController,
      bool designerMode, string initialPathAttribute)
    {
      _tfmDef = tfmDef;
      _testMode = designerMode;
      _iocCtrl = IOController;
      _initPathAttrib = initialPathAttribute;

      (_tfmDef.TransformRecordCount() > 0).Check<InvalidTransformSetupException>(
        TransformRsrc.READER_NO_TRANSACTIONS_DEFINED);

      //Set the state to the root record
      _state.RecordId = _tfmDef.TopRecordDefinition.RecordId;

      _initPath = tfmDef.Options.GetProperty(_initPathAttrib);
      _topRecordJPath = tfmDef.TopRecordDefinition.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);

      //Ensure that _initPath or _topRecordJPath is not empty or null
      (!string.IsNullOrEmpty(_initPath) || !string.IsNullOrEmpty(_topRecordJPath))
        .Check<InvalidTransformSetupException>(TransformRsrc.JSON_INIT_JPATH_TOP_JPATH_EMPTY);
    }

    public void MoveNextSource()
    {
      if (!_iocCtrl.EOF)
      {
        LoadJSON(_iocCtrl.FetchNextTextData());
      }
    }

    public bool Read()
    {
      //Move to the next forestalled element
      if (_state.Enumerator == null || !_state.Enumerator.MoveNext())
        return false;

      //Sanity check for token
      var token = _state.Enumerator.Current;
      if (token == null)
        return false;

      // Read only checks the current token for null, so a bare JValue inside the array would make
      // this cast throw.
      _state.CurrentObject = (JContainer) token;
      return true;
    }

    public bool MoveChild(string recordId)
    {
      //Fetch the cache of Jpaths for the current record
      var cache = GetRecordCache(recordId);

      //A amalgam record has no Jpath as it is a facade where the data is stored in the child nodes
      //Null or empty Jpaths are fundamentally defined as the current object. This saves inefficiency.
      if (!string.IsNullOrEmpty(cache.JPath) && cache.ParsedJPathNodes.Count == 0)
        cache.ParsedJPathNodes = new JSONParser().Parse(cache.JPath);

      //Fetch the Jcontainer by xpath
      var tok = string.IsNullOrEmpty(cache.JPath)
        ? _state.CurrentObject
        : JSONParser.GetToken(_state.CurrentObject, cache.ParsedJPathNodes);
      // Fetch the members only when the last parsed node is an anonymous predicate and the matched
      // property holds an object. The values of that object's properties then become the sibling
      // records.
      var fetchMembers = cache.ParsedJPathNodes.Count > 0 &&
                         cache.ParsedJPathNodes.Last().IsPredicate && cache.ParsedJPathNodes.Last().IsAnonymousPredicate;

      //Get the enumerator from the fetched Jobject or Jarray
      IEnumerable<JToken> enumerator = null;
      if (tok is JObject)
      {
        // A single object is wrapped in a one-element array so that it is enumerated the same way
        // as an array of records.
        enumerator = new JArray(tok);
      }
      else if (tok is JProperty)
      {
        var pty = tok as JProperty;
        if (fetchMembers && pty.Value as JObject != null)
        {
          enumerator = (pty.Value as JObject).Properties().Select(p => p.Value);
        }
        else if (pty.Value is JObject)
        {
          enumerator = new JArray(pty.Value);
        }
        else
        {
          // A property holding a primitive gives null here, and MoveChild then returns false
          // without pushing a state.
          enumerator = pty.Value as JArray;
        }
      }

      //Only assign the state if there is a member count
      if (enumerator != null && enumerator.Any())
      {
        //Push the current state down and assign a new state with a blank token pointer
        PushStateAndReset(recordId, enumerator.GetEnumerator());
        return true;
      }

      return false;
    }

    public bool MoveParent()
    {
      //Only move up when there is a parent state on the stack
      if (_stateStack.Count > 0)
      {
        // Popping restores the parent's enumerator and current object, so the next Read carries on
        // with the parent's following sibling.
        _state = _stateStack.Pop();
        return true;
      }

      return false;
    }

    public object FieldByPosition(int position)
    {
      throw new System.NotSupportedException();
    }

    public virtual void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
    {
      var xpMap = GetFieldMap(recDef, fieldIds);
      for (var i = 0; i < fieldIds.Length; i++)
      {
        values[i] = GetValueFromNode(xpMap[fieldIds[i]]);
      }
    }

    #endregion

    #region Private Methods

    #region Loading Json

    private void LoadJSON(string json)
    {
      // The whole text is parsed at once, and a document whose root is a bare value fails this
      // cast.
      _topPtr = (JContainer) JToken.Parse(json);
      _state = new StateObject {CurrentObject = _topPtr};
      //Transverse the documnet to the element identified by the InitialPath option if it is present
      _state.CurrentObject = JSONParser.GetToken(_state.CurrentObject, _initPath);
      (_state.CurrentObject != null).Check<InvalidPathException>(TransformRsrc.XML_ITERATOR_INVALID_ENTRY_PATH);

      //If the document is a property then the document will have been moved to a single property within the json object
      var pty = _state.CurrentObject as JProperty;
      // The initial path may stop on a property. Its value is unwrapped so that the array check
      // and MoveChild see the container itself.
      if (pty != null) _state.CurrentObject = pty.Value as JContainer;

      //Reset the state stack
      _stateStack.Clear();

      //If the Result if an array then we need to move the pointer onto the members for MoveChild()
      var container = _state.CurrentObject as JArray;
      if (container != null)
      {
        // When a top record path is configured, the root array is walked through the double-array
        // iterator on that path and not member by member.
        var enumerator = !string.IsNullOrEmpty(_topRecordJPath)
          ? new JsonParse.DoubleArrayIterator(container, _topRecordJPath)
          : container.GetEnumerator();
        // The state pushed here belongs to the top record, so callers must call Read before the
        // first record is current.
        PushStateAndReset(_tfmDef.TopRecordDefinition.RecordId, enumerator);
      }
      else
      {
        MoveChild(_tfmDef.TopRecordDefinition.RecordId);
      }
    }

    #endregion

    //Move the stack down one state and reset the state to default
    protected void PushStateAndReset(string recordId, IEnumerator<JToken> enumerator)
    {
      _stateStack.Push(_state);
      // CurrentObject stays null until Read advances the enumerator, so GetValues must not be
      // called straight after a move.
      _state = new StateObject {RecordId = recordId, Enumerator = enumerator, CurrentObject = null};
    }

    private object GetValueFromNode(FieldCache fldCache)
    {
      try
      {
        if (string.IsNullOrEmpty(fldCache.JPath))
        {
          // A field without a path yields null instead of an error, and the catch block below
          // cannot see this case.
          return null;
        }

        if (fldCache.ParsedJPathNodes.Count == 0)
          fldCache.ParsedJPathNodes = new JSONParser().Parse(fldCache.JPath);

        // An anonymous array record has no named properties, so the value comes from the first
        // node's predicate.
        if (_state.CurrentObject is JArray)
        {
          return GetValueFromAnonymousArray(fldCache);
        }

        //Obtain the Xml node from either the root or the children
        //Absolute JPaths are always relatice to the root. No need to parse the Jpath
        var pty = fldCache.IsRelative
          ? JSONParser.GetToken(_state.CurrentObject, fldCache.JPath)
          : JSONParser.GetToken(_topPtr, fldCache.ParsedJPathNodes);

        // Anything returned that is not a JProperty makes this cast throw, and the catch rewraps
        // that as InvalidPathException naming the field.
        return pty == null ? null : JSONHelper.ValueFromProperty((JProperty) pty, true);
      }
      catch (System.Exception e)
      {
        if (string.IsNullOrEmpty(fldCache.JPath))
        {
          throw new InvalidPathException(string.Format(TransformRsrc.XML_ITERATOR_EMPTY_PATH, fldCache.Name));
        }

        throw new InvalidPathException(string.Format(TransformRsrc.XML_ITERATOR_GET_NODE_EXCEPTION, fldCache.Name,
          System.Environment.NewLine, e.Message));
      }
    }

    private object GetValueFromAnonymousArray(FieldCache fldCache)
    {
      var value = fldCache.ParsedJPathNodes.First().Predicate.Get(_state.CurrentObject);
      if (value == null)
        return null;
      var jval = value as JValue;
      if (jval != null)
        return jval.Value;
      // Only scalar values can be returned. If the predicate yields an object or an array, this
      // error reports its runtime type.
      throw new System.ArgumentException(string.Format(
        "Cannot get value from anonymous array. The value returned from the path [{0}] is [{1}].", fldCache.JPath,
        value.GetType()));
    }

    private RecordCache GetRecordCache(string recordId)
    {
      RecordCache xpMap;
      if (_cacheMap.TryGetValue(recordId, out xpMap))
      {
        return xpMap;
      }

      // Record definitions are cached on first use per record id for the life of the reader, and
      // their paths are parsed lazily in MoveChild.
      _cacheMap.Add(recordId, CreateRecordCache(_tfmDef[recordId]));

      return _cacheMap[recordId];
    }

    private Dictionary<string, FieldCache> GetFieldMap(TransformRecordDefinition recDef, string[] fieldIds)
    {
      var recCache = GetRecordCache(recDef.RecordId);

      // The field map is built only once per record, using the first call's field ids. Later calls
      // that pass ids not in that set will fail the dictionary lookup.
      if (recCache.FieldDefinitions == null)
      {
        recCache.FieldDefinitions = fieldIds.ToDictionary(fldId => fldId,
          fldId => CreateFieldCache(recDef.FieldByName(fldId)));
      }

      return recCache.FieldDefinitions;
    }

    protected virtual RecordCache CreateRecordCache(TransformRecordDefinition recDef)
    {
      return new RecordCache
      {
        RecordId = recDef.RecordId,
        JPath = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH)
      };
    }

    protected virtual FieldCache CreateFieldCache(TransformRecordField fldDef)
    {
      return new FieldCache
      {
        Name = fldDef.Name,
        JPath = fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH),
        IsRelative = fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH)
          ? Pelrobex.Utils.Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH))
          : false
      };
    }

    #endregion
  }
}
