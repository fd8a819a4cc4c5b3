namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Syncfusion.Web.UI.WebControls.Grid.Grouping;

    /// <summary>
    /// LookupTables 
    /// </summary>
    public partial class setup_lookuptables_ascx : Pelrobex.IManWebUI.Setup.LookupTables
    {
        #region Controls

        private System.Web.UI.WebControls.Panel __BuildControlGridPanel()
        {
            System.Web.UI.WebControls.Panel tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.Panel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Panel))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.Panel();
            }
            GridPanel = tmp_ctrl;
            GridPanel.TemplateControl = this;
            GridPanel.ApplyStyleSheetSkin(Page);
            GridPanel.ID = "GridPanel";
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control5();
            System.Web.UI.IParserAccessor tmp_ctrlParser;
            tmp_ctrlParser = ((System.Web.UI.IParserAccessor)(GridPanel));
            tmp_ctrlParser.AddParsedSubObject(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __ctrl2;
            __ctrl2 = this.__BuildControlLookupTablesGrid();
            tmp_ctrlParser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control110();
            tmp_ctrlParser.AddParsedSubObject(__ctrl3);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 1057;
            tmp_pca[3] = 13183;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl __BuildControlLookupTablesGrid()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl))));
            }
            else
            {
                tmp_ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl();
            }
            LookupTablesGrid = tmp_ctrl;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.EnableCallbacks = false;
            tmp_ctrl.ID = "LookupTablesGrid";
            tmp_ctrl.DataSourceID = "LookupTablesDS";
            tmp_ctrl.Width = new System.Web.UI.WebControls.Unit(450D, System.Web.UI.WebControls.UnitType.Pixel);
            tmp_ctrl.DataSourceCachingMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode.Disable;
            tmp_ctrl.AutoFormat = "VS 2008";
            tmp_ctrl.ShowGroupDropArea = false;
            tmp_ctrl.PostBackOnRowDblClick = true;
            this.__BuildControl__control6(tmp_ctrl.TableDescriptor);
            this.__BuildControl__control100(tmp_ctrl.ButtonBars);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 1116;
            tmp_pca[3] = 13098;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control110()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n            ");
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 14214;
            tmp_pca[3] = 14;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control111()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 14240;
            tmp_pca[3] = 10;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private void __BuildControl__control3(System.Web.UI.Control __ctrl)
        {
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control4();
            System.Web.UI.IParserAccessor __parser;
            __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            System.Web.UI.WebControls.Panel __ctrl2;
            __ctrl2 = this.__BuildControlGridPanel();
            __parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control111();
            __parser.AddParsedSubObject(__ctrl3);
        }

        private System.Web.UI.UpdatePanel __BuildControlGridUpdatePanel()
        {
            System.Web.UI.UpdatePanel tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.UpdatePanel();
            }
            GridUpdatePanel = tmp_ctrl;
            tmp_ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control3));
            tmp_ctrl.ID = "GridUpdatePanel";
            tmp_ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Conditional;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 938;
            tmp_pca[3] = 13354;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control112()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n    ");
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 14292;
            tmp_pca[3] = 6;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control113()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n        <div id=\"element\"></div>\r\n        <div id=\"optionsTab\" style=\"display: none\" class=\"designTab\">\r\n            ");
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 14369;
            tmp_pca[3] = 119;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control115()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                    <div class=\"lookuptable\">\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\"></th>\r\n                                    <th scope=\"row\" class=\"values\"></th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Lookup ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 14613;
            tmp_pca[3] = 576;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.TextBox __BuildControlLookupTablesIdTB()
        {
            System.Web.UI.WebControls.TextBox tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.TextBox();
            }
            LookupTablesIdTB = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "LookupTablesIdTB";
            tmp_ctrl.CssClass = "textfield small";
            tmp_ctrl.MaxLength = 12;
            tmp_ctrl.DataBinding += new System.EventHandler(this.__DataBindingLookupTablesIdTB);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 15189;
            tmp_pca[3] = 216;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        public void __DataBindingLookupTablesIdTB(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox target;
            target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control container;
            container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Enabled = (base.GetLookupId() == "");
            target.Text = System.Convert.ToString(base.GetLookupId(), System.Globalization.CultureInfo.CurrentCulture);
        }

        private System.Web.UI.LiteralControl __BuildControl__control116()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 15405;
            tmp_pca[3] = 42;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlTextFieldDelimiterFldValidator()
        {
            System.Web.UI.WebControls.RequiredFieldValidator tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            TextFieldDelimiterFldValidator = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "TextFieldDelimiterFldValidator";
            tmp_ctrl.ErrorMessage = "*";
            tmp_ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            tmp_ctrl.SetFocusOnError = true;
            tmp_ctrl.ControlToValidate = "LookupTablesIdTB";
            tmp_ctrl.ValidationGroup = "RequiredCtls";
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 15447;
            tmp_pca[3] = 324;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control117()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 15771;
            tmp_pca[3] = 42;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.RegularExpressionValidator __BuildControlTransformIdTBValidator()
        {
            System.Web.UI.WebControls.RegularExpressionValidator tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.RegularExpressionValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RegularExpressionValidator))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.RegularExpressionValidator();
            }
            TransformIdTBValidator = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "TransformIdTBValidator";
            tmp_ctrl.ErrorMessage = "Lookup Ids can only contain alphanumeric characters.";
            tmp_ctrl.ValidationExpression = "^[a-zA-Z0-9]+$";
            tmp_ctrl.SetFocusOnError = true;
            tmp_ctrl.ControlToValidate = "LookupTablesIdTB";
            tmp_ctrl.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            tmp_ctrl.ValidationGroup = "RequiredCtls";
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 15813;
            tmp_pca[3] = 413;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.TextBox __BuildControlDescriptionTB()
        {
            System.Web.UI.WebControls.TextBox tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.TextBox();
            }
            DescriptionTB = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "DescriptionTB";
            tmp_ctrl.CssClass = "textfield medium";
            tmp_ctrl.DataBinding += new System.EventHandler(this.__DataBindingDescriptionTB);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 16527;
            tmp_pca[3] = 176;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        public void __DataBindingDescriptionTB(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox target;
            target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control container;
            container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Text = System.Convert.ToString(base.GetFieldValue("LOOKUPDESC"), System.Globalization.CultureInfo.CurrentCulture);
        }

        private System.Web.UI.LiteralControl __BuildControl__control118()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 16226;
            tmp_pca[3] = 301;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control119()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>Lookup Result Label:\r\n                                    </td>\r\n                                    <td>\r\n                                        ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 16703;
            tmp_pca[3] = 309;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.TextBox __BuildControlLookupResultLabelTB()
        {
            System.Web.UI.WebControls.TextBox tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.TextBox();
            }
            LookupResultLabelTB = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "LookupResultLabelTB";
            tmp_ctrl.MaxLength = 60;
            tmp_ctrl.CssClass = "textfield medium";
            tmp_ctrl.DataBinding += new System.EventHandler(this.__DataBindingLookupResultLabelTB);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17012;
            tmp_pca[3] = 198;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        public void __DataBindingLookupResultLabelTB(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TextBox target;
            target = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control container;
            container = ((System.Web.UI.Control)(target.BindingContainer));
            target.Text = System.Convert.ToString(base.GetFieldValue("LKUPVALDESC"), System.Globalization.CultureInfo.CurrentCulture);
        }

        private System.Web.UI.LiteralControl __BuildControl__control120()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17210;
            tmp_pca[3] = 150;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control122()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                    ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17483;
            tmp_pca[3] = 38;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.WebControls.Label __BuildControlExceptionLabel()
        {
            System.Web.UI.WebControls.Label tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.WebControls.Label)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Label))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.WebControls.Label();
            }
            ExceptionLabel = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ApplyStyleSheetSkin(Page);
            tmp_ctrl.ID = "ExceptionLabel";
            tmp_ctrl.Text = "";
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17521;
            tmp_pca[3] = 66;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control123()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                                ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17587;
            tmp_pca[3] = 34;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private void __BuildControl__control121(System.Web.UI.Control __ctrl)
        {
            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = this.__BuildControl__control122();
            System.Web.UI.IParserAccessor __parser;
            __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);
            System.Web.UI.WebControls.Label __ctrl2;
            __ctrl2 = this.__BuildControlExceptionLabel();
            __parser.AddParsedSubObject(__ctrl2);
            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = this.__BuildControl__control123();
            __parser.AddParsedSubObject(__ctrl3);
        }

        private System.Web.UI.UpdatePanel __BuildControlExceptionPanel()
        {
            System.Web.UI.UpdatePanel tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else
            {
                tmp_ctrl = new System.Web.UI.UpdatePanel();
            }
            ExceptionPanel = tmp_ctrl;
            tmp_ctrl.TemplateControl = this;
            tmp_ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control121));
            tmp_ctrl.ID = "ExceptionPanel";
            tmp_ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17360;
            tmp_pca[3] = 327;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private System.Web.UI.LiteralControl __BuildControl__control124()
        {
            System.Web.UI.LiteralControl tmp_ctrl;
            tmp_ctrl = new System.Web.UI.LiteralControl("\r\n                        </div>\r\n                        <div>\r\n                            ");
            tmp_ctrl.TemplateControl = this;
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17687;
            tmp_pca[3] = 93;
            tmp_pca[4] = true;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        private setup_lookuptabledynamicfldsetup_ascx __BuildControlDynamicFieldSetup()
        {
            setup_lookuptabledynamicfldsetup_ascx tmp_ctrl;
            if ((System.Web.HttpRuntime.WebObjectActivator != null))
            {
                tmp_ctrl = ((setup_lookuptabledynamicfldsetup_ascx)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(setup_lookuptabledynamicfldsetup_ascx))));
            }
            else
            {
                tmp_ctrl = new setup_lookuptabledynamicfldsetup_ascx();
            }
            DynamicFieldSetup = tmp_ctrl;
            tmp_ctrl.InitializeAsUserControl(Page);
            tmp_ctrl.ID = "DynamicFieldSetup";
            tmp_ctrl.DataBinding += new System.EventHandler(this.__DataBindingDynamicFieldSetup);
            object[] tmp_pca;
            tmp_pca = new object[5];
            tmp_pca[0] = tmp_ctrl;
            tmp_pca[2] = 17780;
            tmp_pca[3] = 170;
            tmp_pca[4] = false;
            this.__PageInspector_SetTraceData(tmp_pca);
            return tmp_ctrl;
        }

        public void __DataBindingDynamicFieldSetup(object sender, System.EventArgs e)
        {
            setup_lookuptabledynamicfldsetup_ascx target;
            target = ((setup_lookuptabledynamicfldsetup_ascx)(sender));
            System.Web.UI.Control container;
            container = ((System.Web.UI.Control)(target.BindingContainer));
            target.LookupId = System.Convert.ToString(base.GetLookupId(), System.Globalization.CultureInfo.CurrentCulture);
            target.BindableRecord = base.GetCurrentRecord();
        }

        private void __BuildControl__control6(Syncfusion.Web.UI.WebControls.Grid.Grouping.GridTableDescriptor __ctrl)
        {
            __ctrl.FormModeTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControl__control7));
            __ctrl.AllowNew = true;
            __ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.EditOnEntry;
            __ctrl.TopLevelGroupOptions.CaptionText = "";
            __ctrl.TopLevelGroupOptions.ShowCaption = false;
            this.__BuildControl__control11(__ctrl.VisibleColumns);
            this.__BuildControl__control14(__ctrl.Columns);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __ctrl1;
            __ctrl1 = this.__BuildControl__control99();
            __ctrl.EditFormSettings = __ctrl1;
            __ctrl.CurrentRecordContextChange -= new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.LookupTablesGrid_CurrentRecordContextChange);
            __ctrl.CurrentRecordContextChange += new Syncfusion.Grouping.CurrentRecordContextChangeEventHandler(this.LookupTablesGrid_CurrentRecordContextChange);
            __ctrl.RecordDeleting -= new Syncfusion.Grouping.RecordEventHandler(this.LookupTablesGrid_RecordDeleting);
            __ctrl.RecordDeleting += new Syncfusion.Grouping.RecordEventHandler(this.LookupTablesGrid_RecordDeleting);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __BuildControl__control99()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.EditFormSettings();
            __ctrl.FormEditMode = Syncfusion.Web.UI.WebControls.Grid.Grouping.TableEditMode.EditOnEntry;
            return __ctrl;
        }

        private void __BuildControl__control100(Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarCollection __ctrl)
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar __ctrl1;
            __ctrl1 = this.__BuildControl__control101();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl1);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar __BuildControl__control101()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.NavigatorBar();
            __ctrl.ButtonBackColor = System.Drawing.SystemColors.Control;
            this.__BuildControl__control102(__ctrl.BarItems);
            return __ctrl;
        }

        private void __BuildControl__control102(Syncfusion.Web.UI.WebControls.Grid.Grouping.BarItemCollection __ctrl)
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl1;
            __ctrl1 = this.__BuildControl__control103();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl1);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl2;
            __ctrl2 = this.__BuildControl__control104();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl2);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl3;
            __ctrl3 = this.__BuildControl__control105();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl3);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl4;
            __ctrl4 = this.__BuildControl__control106();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl4);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl5;
            __ctrl5 = this.__BuildControl__control107();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl5);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl6;
            __ctrl6 = this.__BuildControl__control108();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl6);
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl7;
            __ctrl7 = this.__BuildControl__control109();
            ((System.Collections.ArrayList)(__ctrl)).Add(__ctrl7);
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control103()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveToFirstRecord;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control104()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.MoveToPrevRecord;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control105()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.NewRecordFromCurrent;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control106()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.DeleteCurrentRecord;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control107()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.SaveAllRecords;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control108()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CancelAllChanges;
            return __ctrl;
        }

        private Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __BuildControl__control109()
        {
            Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem __ctrl;
            __ctrl = new Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItem();
            __ctrl.ButtonBarItemType = Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemType.CopyRecord;
            return __ctrl;
        }

        #endregion Controls
    }
}
