/*
 * Extends the JSON reader with stepped reading and sets the source to ask for JSON.
 * GetEntryValueList reads every remaining source text and follows the initial entry path down to
 * its first array. It returns each array element, or the value found under the rest of the path,
 * as a string. Because it drains the IO controller, a later MoveNextSource call loads nothing.
 * MoveNextSource(recordId) loads the next text and positions the state at the given record.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
  [ReaderType(eInputReaderType.eJSONReader)]
  public class JSONSteppableReader : JSONReader, ISteppableReader
  {
    public JSONSteppableReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode) :
      base(tfmDef, IOController, designerMode, GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT)
    {
      IOController.SetOption("accepttype",
        ResourceEnumConverter.ConvertToString(HttpContentType.eJSON));
    }

    public virtual List<string> GetEntryValueList()
    {
      var rtnList = new List<string>();

      var initialEntryPath = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);

      // Runs until EOF, so all remaining source texts are consumed here.
      while (!_iocCtrl.EOF)
      {
        JArray delegateList = null;
        var arrayFound = false;
        var preArrayPath = string.Empty;

        var iterator = (JContainer) JToken.Parse(_iocCtrl.FetchNextTextData());
        // Path segments before the first array navigate down the document; later segments are
        // joined into preArrayPath. For example, with path a/b/c where b holds an array,
        // preArrayPath becomes "c".
        foreach (var nd in new JSONParser().Parse(initialEntryPath))
        {
          if (!arrayFound)
          {
            iterator = JSONParser.GetToken(iterator, nd.Name);

            (iterator != null).Check<SteppableReaderException>(TransformRsrc.STEPPED_READ_ENTRY_INVALID_PATH,
              initialEntryPath);
            // The array can be the token itself or the value of a property.
            if (iterator is JArray)
            {
              delegateList = iterator as JArray;
              arrayFound = true;
            }
            else if ((iterator as JProperty) != null && (iterator as JProperty).Value is JArray)
            {
              delegateList = (iterator as JProperty).Value as JArray;
              arrayFound = true;
            }
            else if (iterator as JProperty != null)
            {
              // A property holding an object is unwrapped so the next segment searches its
              // children.
              iterator = (iterator as JProperty).Value as JContainer;
            }
          }
          else
          {
            if (!string.IsNullOrEmpty(preArrayPath)) preArrayPath += "/";
            preArrayPath += nd.Name;
          }
        }

        (arrayFound && delegateList != null).Check<SteppableReaderException>(
          TransformRsrc.STEPPED_READ_ENTRY_ARRAY_NULL, initialEntryPath);
        foreach (var jtkn in delegateList.AsJEnumerable())
        {
          // With no remaining path, the whole element's JSON text is added.
          if (string.IsNullOrEmpty(preArrayPath))
          {
            rtnList.Add(jtkn.ToString());
          }
          else
          {
            var val = JSONParser.GetToken(jtkn as JContainer, preArrayPath) as JProperty;
            (val != null).Check<SteppableReaderException>(TransformRsrc.STEPPED_READ_ENTRY_INVALID_PATH,
              initialEntryPath);
            var res = JSONHelper.ValueFromProperty(val)?.ToString();
            (res != null).Check<SteppableReaderException>(TransformRsrc.STEPPED_READ_ENTRY_NULL_VALUE,
              initialEntryPath);
            rtnList.Add(res);
          }
        }
      }

      return rtnList;
    }

    public void MoveNextSource(string recordId)
    {
      if (!_iocCtrl.EOF)
      {
        _topPtr = (JContainer) JToken.Parse(_iocCtrl.FetchNextTextData());
        // Unlike LoadJSON, the initial path is not applied, so the state starts at the document
        // root with an empty stack.
        _state = new StateObject {CurrentObject = _topPtr};
        _stateStack.Clear();
        var container = _state.CurrentObject as JArray;
        if (container != null)
        {
          PushStateAndReset(recordId, container.GetEnumerator());
        }
        else
        {
          MoveChild(recordId);
        }
      }
    }
  }
}
