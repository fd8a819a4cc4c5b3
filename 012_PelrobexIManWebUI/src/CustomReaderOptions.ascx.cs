/*
 * Builds one text box per reader option inside a form grid and fills each box from the transform
 * definition's options on the first request. On Save it collects the entered values and sends
 * them, with the transform XML, to the metadata client for validation. It then writes them back as
 * transform options. ReaderOptions, TransformDefinition and MetaDataClient must be set before the
 * page loads. An option's Id serves as the text box ID, the cache key and the option property
 * name.
 */
using Autofac;
using Pelrobex.Connectors;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Pelrobex.IManWebUI
{
    public class CustomReaderOptions : UserControl
    {
        /// <summary>
        /// Name of the form grid control contained in the control.
        /// </summary>
        private const string FORM_ID = "CustomReaderOptionsFormGrid";


        /// <summary>
        /// Container for option UI controls.
        /// </summary>
        private FormGrid _grid;

        /// <summary>
        /// Panel holding the option controls.
        /// </summary>
        protected System.Web.UI.WebControls.Panel ControlsPanel;

        /// <summary>
        /// Cache of controls.
        /// </summary>
        private readonly Dictionary<string, UIControl> _controlCache = new Dictionary<string, UIControl>();

        /// <inheritdoc />
        public TransformDefinition TransformDefinition { get; set; }

        /// <inheritdoc />
        public IMetaDataClient MetaDataClient { get; set; }

        /// <inheritdoc />
        public List<ReaderOption> ReaderOptions { get; set; }

        /// <inheritdoc />
        protected void Page_Load(Object sender, EventArgs e)
        {
            // If there aren't any options, do nothing
            if (ReaderOptions == null)
            {
                // With null options no grid is built, and Save exits the same way, so neither
                // method reaches _grid.
                return;
            }
            
            // Create the grid object
            _grid = new FormGrid {ID = FORM_ID};

            // Add the form
            ControlsPanel.Controls.Add(_grid);

            // Populate the option list
            foreach (ReaderOption option in ReaderOptions)
            {
                // Every option becomes a 200-character string box whose ID is the option Id; a
                // duplicate Id makes the cache Add below throw.
                TextBoxUIControl textControl = new TextBoxUIControl(DynamicFieldType.eStringFld) {ID = option.Id, FieldLength = 200, FormattedName = option.Label};

                textControl.FormatControlType = eRuntimeFormat.eFormFormat;

                _grid.AddFormElement(textControl);

                _controlCache.Add(option.Id, textControl);
            }
        }

        /// <inheritdoc />
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Values come from the options only on the first request; on postbacks the boxes keep
            // what the user entered.
            if (!IsPostBack)
            {
                foreach (string key in _controlCache.Keys)
                {
                    UIControl ctrl = _controlCache[key];

                    ctrl.Value = TransformDefinition.Options.GetProperty(key);
                }
            }
        }

        /// <summary>
        /// Save the UI settings
        /// </summary>
        public void Save()
        {
            // If there aren't any options, do nothing
            if (ReaderOptions == null)
            {
                return;
            }

            // Values are positional: slot i holds the i-th option's value, and the final loop
            // reads them back in the same order.
            string[] optionValues = new string[ReaderOptions.Count];
            int i = 0;
            foreach (var option in ReaderOptions)
            {
                var htmlControl = _grid.FindControl(option.Id);

                if (htmlControl != null)
                {
                    var ctrl = htmlControl as UIControl;

                    var value = ctrl.Value.ToString();
                    optionValues[i++] = value;                    

                }
            }
            
            // Create a request 
            var request = new ValidateReaderOptionsRequest
            {
                JobId = TransformDefinition.JobDefinition.JobId,
                TransformDefinitionString = TransformDefinition.GetXml(),
                Options = ReaderOptions,
                OptionValues = optionValues,
            };

            // The validation call is waited on synchronously, and the option values are written
            // only after it returns.
            Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await MetaDataClient.ValidateReaderOptions(request));

            // Save the values
            i = 0;
            foreach (var option in ReaderOptions)
            {
                TransformDefinition.Options.SetProperty(option.Id, optionValues[i++]);
            }
        }
    }    
}
