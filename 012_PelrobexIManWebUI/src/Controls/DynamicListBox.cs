using System.Collections.Specialized;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Missing control (namespace, XML writer and HTTP authentication pickers): a list box whose items the page's
    /// script may add to in the browser; a posted value that is not yet an item becomes one, so it stays selected.
    /// </summary>
    public class DynamicListBox : ListBox
    {
        /// <summary>Whether a value holding HTML markup may become an item.</summary>
        public bool AllowHtmlValues { get; set; }

        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string[] values = postCollection.GetValues(postDataKey);
            if (values != null)
            {
                foreach (string value in values)
                {
                    if (Items.FindByValue(value) == null && (AllowHtmlValues || value == System.Web.HttpUtility.HtmlEncode(value)))
                        Items.Add(new ListItem(value, value));
                }
            }
            return base.LoadPostData(postDataKey, postCollection);
        }
    }
}
