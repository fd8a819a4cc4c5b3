/*
 * A composite control that renders one table element and lets callers add field controls to it.
 * The table is created lazily through EnsureChildControls. The control asks for postback data on
 * every render, so LoadPostData runs on the next postback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.DynamicUI
{
    [ParseChildren( true )]
    [PersistChildren(false)]
    [Themeable( true )]
	public class FormGrid : System.Web.UI.WebControls.CompositeControl, IPostBackDataHandler, INamingContainer
    {
        const string COLUMN_HEADING = "<col class=\"fieldname\" /><col class=\"field\" />";
        private const string TABLE_CTL_ID = "tableCtl";

        private List<UIControl> _controls = new List<UIControl>();
        private Control _table;

        /// <summary>
        /// Forces CreateChildControls first so _table exists before callers use it.
        /// </summary>
        private Control Table
        {
            get
            {
                EnsureChildControls();
                return _table;
            }
        }

        public void AddFormElement( UIControl control )
        {
            if(Table != null)
            {
                // Goes through Table above, which guarantees _table is built, then appends
                // controls in call order.
                _table.Controls.Add(control);
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// The fixed ID "tableCtl" makes the table's UniqueID this control's UniqueID plus
        /// "$tableCtl", which is the key LoadPostData reads.
        /// </summary>
        private void InitializeComponent()
        {
            _table = new HtmlGenericControl("table"){ID = TABLE_CTL_ID};
            Controls.Add(_table);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if(Page != null)
            {
                // Without this, LoadPostData would only be called when the form posts a field
                // named with this control's UniqueID.
                Page.RegisterRequiresPostBack(this);
            }
            base.OnPreRender(e);
        }

        protected override void Render( HtmlTextWriter writer )
        {
            if(Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // The second slot of the Pair is left null, because LoadViewState reads only First.
            return new Pair(base.SaveViewState(),null);
        }

        protected override void LoadViewState( object savedState )
        {
            var state = savedState as Pair;

            base.LoadViewState(state.First);
            // Rebuilds the children after restoring state so the table exists for later postback
            // steps.
            EnsureChildControls();
        }
        
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // For example, key "grid1" becomes "grid1$tableCtl".
            postDataKey += "$" + TABLE_CTL_ID;

            var currentStrValue = postCollection[postDataKey];
            
            // Returning false means ASP.NET never calls RaisePostDataChangedEvent for this
            // control.
            return false;
        }

        public void RaisePostDataChangedEvent()
        {}
    }

    /// <summary>
    /// UIControl raises this when a field's format type is unset or a contextual field lacks an ID;
    /// the protected constructor lets it be deserialized.
    /// </summary>
    [Serializable]
    public class DynamicUIConfigurationException : Exception
    {
        public DynamicUIConfigurationException(string message) 
            : base(message)
        {}

        public DynamicUIConfigurationException(string message, Exception inner) 
            : base(message, inner)
        {}

        protected DynamicUIConfigurationException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) 
            : base(info, context)
        { }
    }
}
