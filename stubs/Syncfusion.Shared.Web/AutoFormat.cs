// Stand-in for the Syncfusion web auto-format helpers: a control that offers named auto formats
// (style sheets) implements IAutoFormat; AutoFormatImpl and CommonAutoFormatBase give its auto-format
// classes the host control, and CommonDesignerAutoFormat shows a format in the designer.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;

namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public interface IAutoFormat
    {
        string AutoFormat { get; }
        string[] AutoFormats { get; }
        bool HasItems { get; }
        string GetAutoFormatCSSLink(string sAutoFormat);
        CommonAutoFormatBase GetCurrentAutoFormat();
    }

    /// <summary>Settings of one auto format; Name is the host's auto format when the settings were made.</summary>
    public class CommonAutoFormatBase
    {
        public CommonAutoFormatBase(IAutoFormat host)
        {
            Host = host;
            Name = host?.AutoFormat ?? string.Empty;
        }

        public IAutoFormat Host { get; }
        public IAutoFormat AutoFormatControl => Host;
        public string Name { get; }
        public virtual string ControlRootCssClass => string.Empty;
    }

    /// <summary>Base of a control's auto-format implementation.</summary>
    public class AutoFormatImpl
    {
        public AutoFormatImpl(IAutoFormat host) { AutoFormatControl = host; }

        public IAutoFormat AutoFormatControl { get; }

        public static string[] GetAutoFormats(IAutoFormat host) => host?.AutoFormats ?? new string[0];
    }

    public static class Utilities
    {
        /// <summary>Removes the characters a client script object name cannot hold.</summary>
        public static string RemoveServiceSymbols(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            var sb = new System.Text.StringBuilder(name.Length);
            foreach (char c in name)
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            return sb.ToString();
        }
    }

    /// <summary>Serializes objects to and from the strings kept in view state.</summary>
    public static class SerializationHelpers
    {
        public static string Serialize(object value) => new LosFormatter().SerializeToString(value);
        public static object Deserialize(string value) => string.IsNullOrEmpty(value) ? null : new LosFormatter().Deserialize(value);

        private static string SerializeToString(this LosFormatter f, object value)
        {
            using (var w = new System.IO.StringWriter())
            {
                f.Serialize(w, value);
                return w.ToString();
            }
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared.Common.Designers
{
    /// <summary>An auto format offered in the designer: its name and style sheet.</summary>
    public class CommonDesignerAutoFormat : DesignerAutoFormat
    {
        public CommonDesignerAutoFormat(string name, string cssUrl) : base(name) { CssUrl = cssUrl; }
        public string CssUrl { get; }
        public override void Apply(Control control) { }
    }

    /// <summary>Shows the auto format property as its name.</summary>
    public class AutoFormatAsStringConverter : StringConverter
    {
    }
}
