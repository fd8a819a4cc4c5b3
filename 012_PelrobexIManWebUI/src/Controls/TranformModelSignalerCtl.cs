/*
 * Lets server code flag changes to a transform's child field mappings and passes them to client
 * script. On a full render, OnPreRender registers a script that creates a
 * FieldMappingChangeSignaler object from this control's client ID, TransformHash and the two
 * unique IDs. During a request, SignalChange collects child hashes and hooks
 * Page.PreRenderComplete once. If the request is an async postback, that handler then sends the
 * collected hashes to the client as a JSON data item for this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

namespace Pelrobex.IManWebUI.Controls
{
    [PersistChildren(false)]
    public class TranformModelSignalerCtl : CompositeControl, INamingContainer
    {
        public string TransformHash { get; set; }
        public string UpdatePanelUniqueId { get; set; }
        public string FieldMappingGridUniqueId { get; set; }

        /// <summary>
        /// Holds the hashes signalled in this request, in first-signalled order with no duplicates:
        /// SignalChange(["a","b"]) then SignalChange(["b","c"]) leaves ["a","b","c"].
        /// </summary>
        readonly List<string> _signalledChildHashes = new List<string>();
        public IReadOnlyList<string> SignalledChildHashes => _signalledChildHashes;

        /// <summary>
        /// The first SignalChange sets this so the PreRenderComplete handler is attached only once;
        /// later calls just add hashes, and the single registration carries all of them.
        /// </summary>
        bool _changePending;

        public void SignalChange(string[] childHashes) 
        {
            if(Page != null)
            {
                // A null array still schedules the registration, which then sends whatever hashes
                // were already collected.
                if(childHashes != null)
                {
                    foreach( var hash in childHashes.Where( i => !_signalledChildHashes.Contains( i ) ) )
                    {
                        _signalledChildHashes.Add( hash );
                    }
                }

                if( !_changePending )
                {
                    _changePending = true;
                    Page.PreRenderComplete += Page_PreRenderComplete;
                }
            }
        }

        /// <summary>
        /// PreRenderComplete runs after every control's PreRender, so hashes signalled up to that
        /// point are all included.
        /// </summary>
        void Page_PreRenderComplete(object sender, EventArgs e)
        {
            RegisterSignalledChange();
        }

        protected virtual void RegisterSignalledChange()
        {
            var scriptManager = ScriptManager.GetCurrent(Page);
            // Outside an async postback no data item is sent; inside one, hashes ["a","c"] go out
            // as the JSON text ["a","c"].
            if(scriptManager != null && scriptManager.IsInAsyncPostBack)
            {
                // Use Script manager to register this control's signalled changes.
                // This is done so it will be available for rendering in scripts defined in the web forms page instantiating this control.
                scriptManager.RegisterDataItem(this, JsonConvert.SerializeObject(_signalledChildHashes));
            }
        }

        protected virtual void RegisterScript()
        {
            if(Page != null)
            {
                ScriptUtils.RegisterClientScript( this, "/js/FieldMappingChangeSignaler.js", true );
                // Serializes as an object with ClientId, TransformHash, UpdatePanelUniqueId and
                // FieldMappingGridUniqueId keys, taken from the anonymous type's property names.
                var payload = new {ClientId = ClientID, TransformHash, UpdatePanelUniqueId, FieldMappingGridUniqueId };
                

                // Startup script is registered on every full page render; the key includes
                // ClientID so several signalers on one page each register their own script.
                string script = $"var _fieldMappingChangeSignaler = null; _fieldMappingChangeSignaler = _fieldMappingChangeSignaler ?? new FieldMappingChangeSignaler({JsonConvert.SerializeObject(payload)});";
                ScriptManager.RegisterStartupScript(this, typeof(TranformModelSignalerCtl), "fieldMappingChangeSignalerScript" + ClientID, script, true);
            }
        }

        protected override void OnPreRender( EventArgs e )
        {
            base.OnPreRender( e );

            var currentScriptManager = ScriptManager.GetCurrent(Page);
            // Runs on the first request, whenever no ScriptManager exists, and on full postbacks;
            // async postbacks skip it.
            if(!Page.IsPostBack || currentScriptManager == null || !currentScriptManager.IsInAsyncPostBack)
            {
                RegisterScript();
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // Throws unless the control sits inside a server-side form.
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        /// <summary>
        /// The empty begin and end tags drop the span wrapper that CompositeControl would otherwise
        /// emit, so only child content renders.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        { }

        public override void RenderEndTag(HtmlTextWriter writer)
        { }
    }
}
