using Newtonsoft.Json;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// JSON text to and from objects with Newtonsoft.Json's default settings: behaviour paging and
    /// throttle settings here, page models in the WebForms UI and the Intacct connector. Callable as
    /// extensions, as the site's paging and throttling controls call them.
    /// </summary>
    public static class JSONConverter
    {
        /// <summary>
        /// Empty or null text gives default(T).
        /// </summary>
        public static T DeserializeObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
