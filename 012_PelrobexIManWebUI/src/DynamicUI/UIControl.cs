/*
 * Abstract base for dynamic form field controls. Each control keeps its settings as string pairs
 * parsed from the pipe-delimited FieldDefinition, and SerializedFieldDefinition writes them back.
 * Typed properties and GetProperty/SetProperty read and write those keys, returning defaults when
 * a key is absent. A subclass builds its editor and passes it to GenerateFormattedControl, which
 * wraps it in a labelled paragraph or a two-cell table row depending on FormatControlType. For
 * contextual fields it also hands the editor a ContextOptions built from the same properties and
 * tags the wrapper with UniqueClientContextID.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Utils.OM;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.DynamicUI
{
    [PersistChildren(false)]
    [ParseChildren( true )]
    [Themeable(true)]
    public abstract class UIControl : CompositeControl
    {
        /// <summary>
        /// These keys index _properties and are also the names written into the serialized
        /// definition.
        /// </summary>
        const string PROP_IS_CONTEXTUAL_FLD = "isContextual";
        const string PROP_FORMULA_FLD = "formula";
        const string PROP_MUST_SELECT_FLD = "mustselect";
        const string PROP_DEPENDENCY_GROUP_FLD = "depgrp";
        const string PROP_FORCE_UPDATE_FLD = "frcupdate";

        const string PROP_DEFAULT_VALUE_FLD = "defvalue";
        
        protected const string FTP_TYPE_CTL_ID = "ControlType";

        protected DynamicField _fieldSetup = null;
        /// <summary>
        /// All values are strings; bool settings are stored through ToString as "True" or "False".
        /// </summary>
        protected Dictionary<string, string> _properties;

        public abstract object Value { get; set; }
        public eRuntimeFormat FormatControlType { get; set; }
        public abstract DynamicFieldType FieldType { get; }
        public abstract string JQGridControlArrayId { get; }
        public string InternalFieldId { get; set; }
        /// <summary>
        /// For example, RecordId "r7" and InternalFieldId "name" give "r7-name".
        /// </summary>
        public string UniqueClientContextID => RecordId + "-" + InternalFieldId;
        public string FormattedName { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsContextual
        {
            // Reads the key without a ContainsKey check; both constructors set it, so it is
            // present unless _properties is replaced.
            get => Converter.ConvertTo<bool>(_properties[PROP_IS_CONTEXTUAL_FLD]);
            set => _properties[PROP_IS_CONTEXTUAL_FLD] = value.ToString();
        } 

        public string Formula
        {
            get
            {
                if(_properties.ContainsKey(PROP_FORMULA_FLD))
                {
                    return _properties[PROP_FORMULA_FLD];
                }
                return string.Empty;
            }
            set => _properties[PROP_FORMULA_FLD] = value;
        }
        
        public string RecordId { get; set; }

        public bool MustSelect
        {
            // An absent key reads as false, and the && stops before any conversion is attempted.
            get => _properties.ContainsKey(PROP_MUST_SELECT_FLD) && Converter.ConvertTo<bool>(_properties[PROP_MUST_SELECT_FLD]);
            set => _properties[PROP_MUST_SELECT_FLD] = value.ToString();
        }

        /// <summary>
        /// Returns an empty string when unset; CreateContextOptions passes the value on unchanged.
        /// </summary>
        public string DependencyGroup
        {
            get
            {
                if(_properties.ContainsKey(PROP_DEPENDENCY_GROUP_FLD))
                {
                    return _properties[PROP_DEPENDENCY_GROUP_FLD];
                }

                return string.Empty;
            }
            set => _properties[PROP_DEPENDENCY_GROUP_FLD] = value;
        }

        public bool ForceUpdate
        {
            get => _properties.ContainsKey(PROP_FORCE_UPDATE_FLD) && Converter.ConvertTo<bool>( _properties[ PROP_FORCE_UPDATE_FLD ] );
            set => _properties[PROP_FORCE_UPDATE_FLD] = value.ToString();
        }

        public virtual object DefaultValue
        {
            // Returns null, not an empty string, when no default is stored.
            get =>( _properties.ContainsKey( PROP_DEFAULT_VALUE_FLD )) ? _properties[ PROP_DEFAULT_VALUE_FLD ] : null;
            set => _properties[ PROP_DEFAULT_VALUE_FLD ] = value.ToString();
        }

        public string SerializedFieldDefinition()
        {
            // Writes back the dictionary parsed in the constructor, including any changes made
            // through the setters.
            return TextUtil.SerializePipeDelimitedField(_properties);
        }

        public UIControl(DynamicField fieldSetup)
        {
            _fieldSetup = fieldSetup;

            _properties = TextUtil.DeserializePipeDelimitedString(fieldSetup.FieldDefinition);
            // Overwrites any isContextual value from the definition with false, so a field is
            // contextual only when code sets IsContextual after construction.
            IsContextual = false;
            InternalFieldId = fieldSetup.InternalFieldId;
            FormattedName = fieldSetup.FormattedName;
            // Sets WebControl.Enabled, not IsEnabled; CreateContextOptions derives ReadOnly from
            // Enabled.
            Enabled = fieldSetup.IsEnabled;
        }

        /// <summary>
        /// Leaves _fieldSetup null and the property set empty, so members that read _fieldSetup,
        /// such as GenerateControl, need the other constructor.
        /// </summary>
        public UIControl(DynamicFieldType fieldType)
        {
            _properties = new Dictionary<string, string>();
            IsContextual = false;
        }

        public abstract object GetControlValue(PlaceHolder placeholder);
        public abstract void SetControlValue(PlaceHolder placeholder, object value);

        /// <summary>
        /// Sets up the jqGrid column that edits this field (the document edit form calls it); a control with no
        /// editor of its own leaves the column as it is.
        /// </summary>
        public virtual void RenderControlForJQGrid(Control renderingCtl, Trirand.Web.UI.WebControls.JQGridColumn column)
        {
        }

        /// <summary>
        /// The base version adds only the caption and a line break to the placeholder; subclasses
        /// override it to add their editor.
        /// </summary>
        public virtual void GenerateControl( PlaceHolder placeholder )
        {
            var hc = new HiddenField();
            hc.ID = placeholder.ID + FTP_TYPE_CTL_ID;
            hc.Value = _fieldSetup.FieldType.ToString();
            
            var lbl = new LiteralControl(_fieldSetup.FormattedName + "<br />");
            
            placeholder.Controls.Add(lbl);
        }

        protected T GetProperty<T>( string propertyId )
        {
            // A missing key gives default(T), for example 0 for int and false for bool.
            return (_properties.ContainsKey( propertyId )) ? Converter.ConvertTo<T>(_properties[propertyId]) : default(T);
        }

        protected void SetProperty<T>(string propertyId, T value)
        {
            _properties[propertyId] = value.ToString();
        }

        /// <summary>
        /// The container is added to the placeholder before its children. Form format gives a p
        /// holding a Label with class inputname, followed by the editor. Table format gives a tr
        /// with the caption in the first cell and the editor in the second. Any other format value
        /// throws.
        /// </summary>
        protected virtual void GenerateFormattedControl( Control placeholder, Control dynamicControl )
        {
            if(FormatControlType == eRuntimeFormat.eFormFormat)
            {
                var formContainerControlRow = new HtmlGenericControl( "p" );
                
                placeholder.Controls.Add( formContainerControlRow );
                
                SetContextualProperties( formContainerControlRow, dynamicControl );

                var lblCaption = new Label{CssClass = "inputname", Text = this.FormattedName};
                
                formContainerControlRow.Controls.Add( lblCaption );

                formContainerControlRow.Controls.Add( dynamicControl );
            }
            else if(FormatControlType == eRuntimeFormat.eTableCellFormat)
            {
                var tr = new HtmlTableRow();
               
                placeholder.Controls.Add(tr);

                SetContextualProperties( tr, dynamicControl );
                
                var fieldNameCell = new HtmlTableCell();

                var fieldNameLabel = new LiteralControl(this.FormattedName);
                fieldNameCell.Controls.Add(fieldNameLabel);
                tr.Cells.Add(fieldNameCell);

                var fieldValueCell = new HtmlTableCell();
                fieldValueCell.Controls.Add(dynamicControl);
                tr.Cells.Add(fieldValueCell);
            }
            else
            {
                throw new DynamicUIConfigurationException(IManAdmin.DYNAMIC_UI_FORMAT_TYPE_NOT_SET);
            }
        }

        /// <summary>
        /// Does nothing unless IsContextual is set; in that case InternalFieldId is required,
        /// otherwise DynamicUIConfigurationException is thrown.
        /// </summary>
        private void SetContextualProperties( HtmlContainerControl container, Control control )
        {
            if(this.IsContextual)
            {
                if( string.IsNullOrEmpty( InternalFieldId ))
                {
                    throw new DynamicUIConfigurationException( Exceptions.DYNUI_CTXT_FLD_NO_FIELDNAME );
                }

                var options = CreateContextOptions();

                // The property is looked up by name on the editor's runtime type, so any control
                // with a public ContextOptions property receives the options. Controls without one
                // are left unchanged, but the container is still tagged with the class.
                var prop = control.GetType().GetProperty("ContextOptions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);

                if(prop != null)
                {
                    prop.SetValue(control, options);
                }

                // link field name context container to parent row.
                container.Attributes.Add( "class", this.UniqueClientContextID );
            }
        }

        protected ContextOptions CreateContextOptions()
        {
            // ReadOnly is the inverse of Enabled, so a disabled field gets read-only context
            // options.
            return new ContextOptions
            {   
                FieldId = InternalFieldId,
                RecordId = RecordId,
                UniqueClientContextID = UniqueClientContextID,
                Formula = this.Formula, 
                MustSelect = this.MustSelect,
                DependencyGroup = this.DependencyGroup, 
                ForceUpdate = this.ForceUpdate,
                ReadOnly = !Enabled
            };
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if(Page != null)
            {
                // Throws unless the control is rendered inside a server-side form.
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        /// <summary>
        /// The empty tags suppress the span wrapper CompositeControl would otherwise emit.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {}

        public override void RenderEndTag(HtmlTextWriter writer)
        {}
    }
}
