/*
 * Composite control that collects the grid control array ids of UIControl instances and sends them
 * to the client as a JavaScript array, together with the scripts that use it. Controls must be
 * registered through RegisterArray before OnPreRender runs, because RegisterScript serializes the
 * list at that point. The list is not kept in view state, so it holds only what was registered
 * during the current request. The control writes no wrapper element of its own, and when it is on
 * a page it must render inside a server form.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.DynamicUI
{
    [PersistChildren(false)]
    [ParseChildren(true)]
    [Themeable(false)]
    public class FormGridHelper : CompositeControl, INamingContainer
    {
        private const string GRID_CTL_ARRAY_ID_ARRAY = "jqGridControlArrayIDs";
        /// <summary>
        /// De-duplicated list of array ids. RegisterArray skips an id that is already present, so
        /// registering the same control twice adds it once, and the order of first registration is
        /// kept.
        /// </summary>
        private readonly List<string> _arrayNames = new List<string>();

        public void RegisterArray(UIControl control)
        {
            var arrayName = control.JQGridControlArrayId;
            if (!_arrayNames.Contains(arrayName))
            {
                _arrayNames.Add(arrayName);
            }
        }        

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            RegisterScript();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // Only the base state is persisted, and the second slot is always null. Registered
            // array ids are therefore not carried across postbacks and must be registered again on
            // each request.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }

        /// <summary>
        /// The empty begin and end tag overrides stop the control from writing a container element
        /// around its children.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        protected virtual void RegisterScript()
        {
            // always declare the array on postback to ensure the collection is cleared out
            if (Page != null)
            {
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/TextBoxUtils.js");
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/jquery-2.2.4.min.js");
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/jquery-ui-numeric.js");
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/DynamicUI/formGridHelper.js", false);

                var resolver = new System.Web.Script.Serialization.JavaScriptSerializer();

                // The id list is passed as a single JSON string, for example ids a and b give
                // ["a","b"]. It is declared under the jqGridControlArrayIDs name, and the
                // declaration is made even when the list is empty.
                ScriptManager.RegisterArrayDeclaration(this, GRID_CTL_ARRAY_ID_ARRAY,
                    resolver.Serialize(_arrayNames));

                // After the page loads, the client-side purge routine of the helper script runs.
                ScriptManager.RegisterStartupScript(this, typeof(FormGridHelper), "purgeJQGridControlArrayScript",
                    "JQGridHelper.purgeControlArrays();", true);
            }
        }
    }
}
