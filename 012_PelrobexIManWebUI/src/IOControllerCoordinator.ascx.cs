/*
 * Hosts a single child editor for the transform's I/O controller, picked by the controller type
 * and kept in a placeholder inside an update panel. On first load it creates the child, pushes
 * shared settings into it through IIOControllerSetup and binds the labels. It shows a type
 * drop-down only when the transform supports several controller types. On postbacks it finds the
 * existing child by its fixed ID and applies the settings again, and it re-raises the child's
 * change notifications as its own event.
 */
#region Namespace Imports
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Windows;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Utils;
using MediatR;
#endregion

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Summary description for IOControllerCoordinator.
    /// </summary>
    public class IOControllerCoordinator : System.Web.UI.UserControl
    {
        #region Fields

        /// <summary>
        /// Defaults to true and is passed on to the child editor by SetControl.
        /// </summary>
        private bool _displayEncoding = true;
        /// <summary>
        /// The current child editor, set by LoadIOControllerControl or recovered from the
        /// placeholder by the ID "IOController" when empty.
        /// </summary>
        private Control _IOControllerControl;

        protected UpdatePanel IOControllerUpdatePanel;
        protected Panel ControllerTypeSelectionPanel;
        protected Label ReadOrWriteLabel;
        protected DropDownList ControllerTypeDropDown;
        protected SaveCallBackControl ControllerTypeSaveCallBack;
        protected Label ControllerTypeLabel;
        protected DynamicControlsPlaceholder ControllerPanel;

        #endregion

        #region Events

        /// <summary>
        /// Raised with this coordinator as sender each time the child editor reports
        /// ControllerChanged.
        /// </summary>
        public event EventHandler IOControllerChanged;

        #endregion

        #region Properties
        public TransformDefinition TransformDefinition { get; set; }

        public SaveCallBackControl ErrorReport { get; set; }

        public bool IsBinary { get; set; }

        public IMediator Mediator { get; set; }

        public TableAdapterFactory TableAdapterFactory { get; set; }
        public LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }


        public bool DisplayEncodingMethod
        {
            get { return _displayEncoding; }
            set { _displayEncoding = value; }
        }
        #endregion
      
        #region Public Methods

        /// <summary>
        /// Makes sure the child reference is filled in, since on a postback the field starts empty,
        /// then hands the save to the child.
        /// </summary>
        public void Save()
        {
            CacheIOControllerControl();
            ((IIOControllerSetup)this._IOControllerControl).Save();
        }
        #endregion

        #region Private Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadIOControllerControl();

                ((IIOControllerSetup)_IOControllerControl).ControllerChanged += new ControllerChange(IOControllerCoordinator_ControllerChanged);

                ControllerTypeLabel.DataBind();
                ReadOrWrite();
                _IOControllerControl.DataBind();

                // The selection panel appears only when more than one controller type is
                // supported; with a single type it stays hidden and the defined type is kept.
                if (TableAdapterFactory.Get(TransformDefinition).SupportedIOControllers.Length > 1)
                {
                    ControllerTypeSelectionPanel.DataBind();
                    // Matches on the enum name, which is the item value that ControllerTypes
                    // produces.
                    ControlHelperFunctions.SetDropDownSelectedItem(ControllerTypeDropDown, TransformDefinition.IOController.Type.ToString());
                    this.ControllerTypeSelectionPanel.Visible = true;
                }
                else
                {
                    this.ControllerTypeSelectionPanel.Visible = false;
                }
            }
            else
            {
                // On postback the child is located rather than loaded, and the handler is attached
                // again because event subscriptions do not carry over between requests.
                SetControl();
                ((IIOControllerSetup)_IOControllerControl).ControllerChanged += new ControllerChange(IOControllerCoordinator_ControllerChanged);
            }
        }

        protected void ControllerTypeDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The type change is not applied yet; the callback control asks for confirmation and
            // later fires either the Save or the Cancel handler.
            this.ControllerTypeSaveCallBack.ShowSave(this.ControllerTypeDropDown);
        }

        private void IOControllerCoordinator_ControllerChanged(object sender, EventArgs e)
        {
            if (this.IOControllerChanged != null)
            {
                this.IOControllerChanged(this, EventArgs.Empty);
            }

        }

        protected void ControllerTypeSaveCallBack_Cancel(object sender, SaveCallBackEventArgs e)
        {
            // Puts the drop-down back to its previous choice, and Update re-renders the panel so
            // the browser shows the reverted value.
            this.ControllerTypeSaveCallBack.RevertChangeCallback(this.ControllerTypeDropDown, e);
            this.IOControllerUpdatePanel.Update();
        }

        protected void ControllerTypeSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
        {
            // The item value is the enum name, so "eFileController" converts back to
            // eFileController, and LoadIOControllerControl then swaps in FileIOController.ascx.
            this.TransformDefinition.IOController.Type = ControllerTypeDropDown.SelectedValue.ConvertTo<IOControllerType>();
            this.LoadIOControllerControl();
            this.ControllerTypeLabel.DataBind();
            this._IOControllerControl.DataBind();
            this.IOControllerUpdatePanel.Update();
        }

        protected ListItemCollection ControllerTypes()
        {
            ListItemCollection _items = new ListItemCollection();

            // Each item gets localized display text from ResourceEnumConverter and the enum name
            // as its value; the loop runs up to GetUpperBound(0), so every element is included.
            IOControllerType[] _iocTypes = TableAdapterFactory.Get(TransformDefinition).SupportedIOControllers;
            for (int _i = 0; _i <= _iocTypes.GetUpperBound(0); _i++)
            {
                IOControllerType _type = _iocTypes[_i];
                _items.Add(new ListItem(ResourceEnumConverter.ConvertToString(_type), _type.ToString()));
            }
            return _items;
        }
        protected void ReadOrWrite()
        {
            // eRead transforms get "Data Source"; every other transform type gets "Target".
            ReadOrWriteLabel.Text = TransformDefinition.TransformType.Equals(TransformTypes.eRead) ? "Data Source" : "Target";
        }
        private void LoadIOControllerControl()
        {
            switch (TransformDefinition.IOController.Type)
            {
                case IOControllerType.eDBController:
                    _IOControllerControl = LoadControl("DBIOController.ascx");
                    break;
                case IOControllerType.eFileController:
                    _IOControllerControl = LoadControl("FileIOController.ascx");
                    break;
                case IOControllerType.eHttpController:
                    _IOControllerControl = LoadControl("HttpIOController.ascx");
                    break;
                case IOControllerType.eEmailController:
                    _IOControllerControl = LoadControl("EMailIOController.ascx");
                    break;
                case IOControllerType.eTransactionController:
                    _IOControllerControl = LoadControl("TransactionIOController.ascx");
                    break;
                case IOControllerType.eHttpListenerController:
                    _IOControllerControl = LoadControl("HttpListenerIOController.ascx");
                    break;
                default:
                    break;
            }
            // The fixed ID is what lets CacheIOControllerControl find this child on later
            // requests.
            _IOControllerControl.ID = "IOController";
            // Called before the child is added; the field is already set, so SetControl configures
            // the new child rather than searching.
            SetControl();
            // The placeholder holds one editor at a time, so the old editor is removed before the
            // new one is added.
            if (ControllerPanel.Controls.Count != 0)
                ControllerPanel.Controls.RemoveAt(0);
            ControllerPanel.Controls.Add(_IOControllerControl);
        }

        private void CacheIOControllerControl()
        {
           // Searches only when the field is empty, for example at the start of a postback
           // request.
           if (this._IOControllerControl == null)
               this._IOControllerControl = this.ControllerPanel.FindControl("IOController");
        }

        private void SetControl()
        {
            CacheIOControllerControl();

            // This cast requires every loaded .ascx editor to implement IIOControllerSetup.
            IIOControllerSetup _ioControllerSetup = (IIOControllerSetup) this._IOControllerControl;
                    _ioControllerSetup.ErrorReport = ErrorReport;
                    _ioControllerSetup.IOControllerDefinition = TransformDefinition.IOController;
                    _ioControllerSetup.IsBinary = IsBinary;
                    _ioControllerSetup.DisplayEncodingMethod = this.DisplayEncodingMethod;
                    _ioControllerSetup.Mediator = Mediator;
                    _ioControllerSetup.LoadIOControllerAdapter = LoadIOControllerAdapter;
                
               }
        #endregion
    }

}
