/*
 * Enumerates, as one flat sequence, the items of an inner array found at a JSON path inside each
 * element of an outer JSON array. MoveNext first drains the current inner enumerator, then
 * advances the outer one until an element yields a non-empty inner array. A lone object found at
 * the path, or as a property's value, is wrapped as a one-item array. Outer elements whose path
 * gives nothing usable are skipped.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System.Collections;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.JsonParse
{
    public class DoubleArrayIterator : IEnumerator<JToken>
    {
        private string _innerArrayJPath;
        private IEnumerator<JToken> _outerIterator;
        private IEnumerator<JToken> _innerIterator;

        public DoubleArrayIterator(JArray outerArray, string innerArrayJPath)
        {
            outerArray.CheckArgumentNotNull(nameof(outerArray));
            (!string.IsNullOrEmpty(innerArrayJPath)).Check<System.ArgumentException>(nameof(innerArrayJPath));

            _innerArrayJPath = innerArrayJPath;
            _outerIterator = outerArray.GetEnumerator();
            _innerIterator = null;            
        }

        /// <summary>
        /// Null before the first inner array is found and again after Reset.
        /// </summary>
        public JToken Current => _innerIterator?.Current;

        object IEnumerator.Current => Current;

        public void Dispose()
        {
            // Nothing needed.
        }

        public bool MoveNext()
        {
            if (_innerIterator != null && _innerIterator.MoveNext())
            {
                return true;
            }

            while (_outerIterator.MoveNext())
            {
                var nextInnerToken = JSONParser.GetToken(_outerIterator.Current as JContainer, _innerArrayJPath);
                JArray nextInnerArray = null;

                if (nextInnerToken is JObject)
                {
                    nextInnerArray = new JArray(nextInnerToken);
                }                
                else if (nextInnerToken is JProperty)
                {
                    JProperty nextInnerProperty = nextInnerToken as JProperty;
                    // A property whose value is neither an object nor an array gives null here, so
                    // that outer element is skipped.
                    nextInnerArray = nextInnerProperty.Value is JObject ? new JArray(nextInnerProperty.Value) : nextInnerProperty.Value as JArray;
                }                                

                if (nextInnerArray != null && nextInnerArray.HasValues)
                {
                    _innerIterator = nextInnerArray.GetEnumerator();
                    break;
                }
            }
            
            // Reached either after a new non-empty inner array was found, so its first item
            // becomes Current, or after the outer array ran out, in which case the previous inner
            // enumerator is asked again and reports false.
            return (_innerIterator != null && _innerIterator.MoveNext()) ? true : false;
        }

        public void Reset()
        {
            _outerIterator.Reset();
            _innerIterator = null;
        }
    }
}
