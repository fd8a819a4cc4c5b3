// Stand-in for the Syncfusion client-script serializer: it collects the element ids, attributes, styles
// and event handlers a control wants set on the client, keyed by element id, for the control to emit as
// script.
using System.Collections.Generic;

namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public class JScriptSerializer
    {
        public List<string> IDList { get; } = new List<string>();
        public Dictionary<string, Dictionary<string, string>> Attributes { get; } = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> StyleAttributes { get; } = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> Events { get; } = new Dictionary<string, Dictionary<string, string>>();

        public void AddElementID(string id)
        {
            if (id != null && !IDList.Contains(id))
                IDList.Add(id);
        }

        public void AddElementAttribute(string id, string name, string value) => Set(Attributes, id, name, value, false);

        public void AddStyleAttribute(string id, string name, string value) => Set(StyleAttributes, id, name, value, false);

        /// <summary>Adds a handler; with append the code is added after a handler already set for the event.</summary>
        public void AddElementEvent(string id, string eventName, string code, bool append) => Set(Events, id, eventName, code, append);

        private void Set(Dictionary<string, Dictionary<string, string>> map, string id, string name, string value, bool append)
        {
            if (id == null)
                return;
            AddElementID(id);
            if (!map.TryGetValue(id, out Dictionary<string, string> entries))
                map[id] = entries = new Dictionary<string, string>();
            entries[name] = append && entries.TryGetValue(name, out string old) ? old + ";" + value : value;
        }

        public void Clear()
        {
            IDList.Clear();
            Attributes.Clear();
            StyleAttributes.Clear();
            Events.Clear();
        }
    }
}
