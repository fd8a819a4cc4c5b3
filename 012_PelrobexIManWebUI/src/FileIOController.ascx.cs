/*
 * Edits the file-location settings of a file IO controller definition. The host assigns
 * IOControllerDefinition, which accepts only file controllers, and the markup reads current values
 * through FilePathProperty, FileProperty, GetProperty and GetBooleanProperty. Save writes the text
 * boxes, encoding and check boxes back as string properties. The write-only options are written
 * only when the owning transform is a write transform. Setting IsBinary hides the encoding choice
 * and the check-file row.
 */
using System;
using System.Web.UI.WebControls;
using System.Transactions;
using Pelrobex.Connectors;
using System.IO;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using System.Data.OleDb;
using Pelrobex.Data.Transform.Controls.FlatFile.Excel;
using Pelrobex.Resources;
using Pelrobex.Utils.IO;
using Pelrobex.Utils;
using Pelrobex.Log;
using Pelrobex.Utils.Reflection;
using Pelrobex.IManWebUI.Controls;
using MediatR;

namespace Pelrobex.IManWebUI
{
    public class FileIOController : System.Web.UI.UserControl, IIOControllerSetup
    {
        #region Controls
        protected TextBox FilePath;
        protected RequiredFieldValidator FilePathFldValidator;
        protected TextBox FileName;
        protected RequiredFieldValidator FileNameFldValidator;
        protected EncodingMethod EncodingMethod;
        protected Panel WriteOnlyControlPanel;
        protected CheckBox EvalFileChkBox;
        protected CheckBox OverwriteChkBox;
        protected CheckBox CreateFolderChkBox;
        protected System.Web.UI.HtmlControls.HtmlTableRow CheckFileControls;
        protected CheckBox CheckContentsChkBox;
        #endregion

        #region Events
        public event ControllerChange ControllerChanged;
        #endregion

        #region Variables
        private JobDefinition.IOControllerDefinition _controller;
        #endregion


        #region Public
        /// <summary>
        /// Any controller type other than eFileController throws NotSupportedException and leaves
        /// the previous controller in place. A null value throws when Type is read.
        /// </summary>
        public JobDefinition.IOControllerDefinition IOControllerDefinition
        {
            get { return _controller; }
            set
            {
                
                if (value.Type != IOControllerType.eFileController)
                {
                    throw new NotSupportedException();
                }
                _controller = value;
            }
        }

        private bool _isBinary;
        /// <summary>
        /// Setting this to true hides the check-file row and turns DisplayEncodingMethod off. It
        /// touches CheckFileControls, so it must be set after the page's controls exist.
        /// </summary>
        public bool IsBinary
        {
            get
            {
                return _isBinary;
            }
            set
            {
                _isBinary = value;
                DisplayEncodingMethod = !_isBinary;
                CheckFileControls.Visible = !_isBinary;
            }
        }


        private bool _showEncodingMethod = true;

        /// <summary>
        /// Defaults to true, and is switched off only by setting IsBinary to true.
        /// </summary>
        public bool DisplayEncodingMethod {
            get { return _showEncodingMethod; }
            set { _showEncodingMethod = value; }
        }

        public SaveCallBackControl ErrorReport { get; set; }

        public IMediator Mediator { get; set; }
        public Pelrobex.JobDefinition.LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }

        #endregion

        #region Constructor
        public FileIOController()
        {

        }

        #endregion

        #region Event Handlers

        #region Properties
        protected string FilePathProperty
        {
            get { return _controller.GetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_DIRECTORY_LOC); }
        }
        protected string FileProperty
        {
            get { return _controller.GetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_FILE_FILTER); }
        }

        #endregion

        #region Controller Workflow - Save
        /// <summary>
        /// The path, file filter and encoding are always written. The five write options are
        /// written only for eWrite transforms, as "True" or "False" text plus the encoding's
        /// preamble flag. For other transform types, those existing properties are left untouched.
        /// </summary>
        public void Save()
        {
            _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_DIRECTORY_LOC, this.FilePath.Text);
            _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_FILE_FILTER, this.FileName.Text);
            _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_ENCODING_METHOD, this.EncodingMethod.GetEncodingMethod());
            if (ShowWriteControls())
            {
                _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_EVALUATE_FILE_NAME, EvalFileChkBox.Checked.ToString());
                _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_OVERWRITE_EXISTING_FILE, this.OverwriteChkBox.Checked.ToString());
                _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_OVERWRTITE_SAMEFILE, this.CheckContentsChkBox.Checked.ToString());
                _controller.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_UNICODE_WRITE_BOM, this.EncodingMethod.GetWritePreamble().ToString());
                _controller.SetProperty("autocreatefolder", CreateFolderChkBox.Checked.ToString());
            }


        }

        #endregion

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #endregion

        protected string GetProperty(string propertyName)
        {
            return _controller.GetProperty(propertyName);
        }

        /// <summary>
        /// Accepts boolean text first, then integers, where any non-zero value is true. For
        /// example, "True" gives true, "0" gives false and "5" gives true. A failed bool.TryParse
        /// sets b to false, so null, empty or any other text such as "yes" gives false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            bool b = true;
            int i = 0;
            string value = _controller.GetProperty(propertyName);
            if (!bool.TryParse(value, out b))
            {
                if (int.TryParse(value, out i))
                {
                    return Convert.ToBoolean(i);
                }
            }
            return b;
        }

        /// <summary>
        /// Needs the controller's TransformDefinition to be set, since it is dereferenced here.
        /// </summary>
        protected bool ShowWriteControls()
        {
            return (_controller.TransformDefinition.TransformType == TransformTypes.eWrite);
        }
    }
}
