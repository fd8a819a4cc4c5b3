using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Pelrobex.IManWebUI.Controls {
    public class ControlHelperFunctions {
        private static string _cssVersion;
        public static string CSSVersion {
            get {
                // Built once and cached for the process lifetime; a changed assembly or update
                // name needs an app restart to reach browsers.
                if (_cssVersion == null) {
                    _cssVersion = typeof(ControlHelperFunctions).Assembly.GetName().Version.ToString().Replace(".", string.Empty);

                    string currentProductUpdate = Pelrobex.Resources.GlobalResources.CURRENT_PRODUCT_UPDATE_VERSION;

                    if (!string.IsNullOrEmpty(currentProductUpdate)) {
                        // Split yields an empty word for a leading, trailing or doubled space, and
                        // s[0] then throws.
                        _cssVersion += string.Join(string.Empty, currentProductUpdate.Split(' ').Select(s => char.ToLowerInvariant(s[0]).ToString()).ToArray());
                    }
                }
                return _cssVersion;
            }
        }
        public static bool SetDropDownSelectedItem(ListControl dd, string value) {
            return SetDropDownSelectedItem(dd, value, false);
        }

        public static bool SetDropDownSelectedItem(ListControl dd, string value, bool valueIsText) {
            for (int i = 0; i < dd.Items.Count; i++) {
                string testValue = valueIsText ? dd.Items[i].Text : dd.Items[i].Value;

                // Ordinal, case-sensitive match; the first matching item wins and a miss leaves
                // the selection unchanged.
                if (testValue == value) {
                    dd.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Depth-first, root first; returns null when no control in the tree has that ID.
        /// </summary>
        public static Control FindControlRecursive(Control root, string id) {
            if (root.ID == id) {
                return root;
            }

            foreach (Control c in root.Controls) {
                Control t = FindControlRecursive(c, id);
                if (t != null) {
                    return t;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks to see if the specified page contains the CSS file
        /// parameter, if it does not it adds the CSS file to the page header.
        /// </summary>
        /// <param name="page">
        /// The Web page to add the CSS file to.
        /// </param>
        /// <param name="cssUrl">
        /// A string with the URL of the CSS file to add to the header.
        /// </param>
        public static void AddCSS(System.Web.UI.Page page, string cssUrl) {
            // The version query makes each build a distinct URL, so browsers fetch fresh
            // stylesheets instead of cached ones.
            cssUrl = cssUrl + "?" + CSSVersion;

            foreach (Control c in page.Header.Controls) {
                HtmlLink l = c as HtmlLink;

                if (l != null) {
                    // Contains rather than equality so a link whose href holds this URL with extra
                    // prefix still counts as already added.
                    if (l.Href.Contains(cssUrl)) {
                        return;
                    }
                }
            }

            HtmlLink css = new HtmlLink();
            css.Href = cssUrl;
            css.Attributes.Add("rel", "stylesheet");
            css.Attributes.Add("type", "text/css");
            page.Header.Controls.Add(css);
        }

    }
}
