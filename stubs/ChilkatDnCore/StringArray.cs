// Stand-in for Chilkat (ChilkatDnCore), which is not served: StringArray, an ordered list of
// strings that drops repeats when Unique is set.
using System.Collections.Generic;

namespace Chilkat
{
    public class StringArray
    {
        private readonly List<string> _items = new List<string>();

        public bool Unique { get; set; }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Append(string str)
        {
            if (!Unique || !_items.Contains(str))
                _items.Add(str);
            return true;
        }

        public string GetString(int index)
        {
            return index >= 0 && index < _items.Count ? _items[index] : null;
        }
    }
}
