// Stand-in for SKM.V3.LicenseKey and its data objects (Cryptolens.Licensing, not served): a licence key
// as the licence server signs it. Only the licence server signs a key, and the stand-in server refuses
// every call, so no key here ever has a valid signature.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SKM.V3
{
    public class LicenseKey
    {
        public string Key { get; set; }
        public DateTime Expires { get; set; }
        public bool F1 { get; set; }
        public bool F2 { get; set; }
        public bool F3 { get; set; }
        public bool F4 { get; set; }
        public bool F5 { get; set; }
        public bool F6 { get; set; }
        public bool F7 { get; set; }
        public bool F8 { get; set; }
        public List<DataObject> DataObjects { get; set; } = new List<DataObject>();

        /// <summary>Set by the licence server's signature only; the stand-in has none to check.</summary>
        [JsonIgnore]
        public bool HasValidSignature { get; private set; }

        /// <summary>Reads a key written by SaveAsString. The key is unsigned, so HasValidSignature stays false.</summary>
        public LicenseKey LoadFromString(string rsaPubKey, string licenseString)
        {
            return JsonConvert.DeserializeObject<LicenseKey>(licenseString);
        }

        public string SaveAsString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public class DataObject
    {
        public string Name { get; set; }
        public string StringValue { get; set; }
        public int IntValue { get; set; }
    }
}
