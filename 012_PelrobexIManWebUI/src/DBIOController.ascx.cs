using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using PUtils = Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Database I/O controller settings; only ODBC controllers are accepted.
    /// </summary>
    public class DBIOController : System.Web.UI.UserControl, IIOControllerSetup
    {
        // Fields
        private IOControllerDefinition _controller;

        protected DatabaseConnectionSelector DatabaseConnectionSelector;

        public event ControllerChange ControllerChanged;

        // Properties
        public bool IsBinary { get; set; }

        public bool DisplayEncodingMethod { get; set; }

        public SaveCallBackControl ErrorReport { get; set; }


        /// <summary>
        /// A reference to a mediator, which is required for the DatabaseConnectionSelector
        /// </summary>
        public MediatR.IMediator Mediator { get; set; }

        /// <summary>
        /// A reference to the LoadIOControllerAdapter which is responsibly for loading the transforms into the transforms list
        /// </summary>
        public LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }

        public IOControllerDefinition IOControllerDefinition
        {
            get { return this._controller; }
            set
            {
                // Any other controller type throws NotSupportedException, so callers must check
                // Type before assigning.
                if (value.Type != IOControllerType.eDBController)
                {
                    throw new NotSupportedException();
                }
                this._controller = value;
            }
        }

        protected string ConnectionStringProperty
        {
            get
            {
                // The connection string is stored encrypted; Save encrypts it with the same
                // helper.
                return PUtils.Encryption.DecryptString(
                    this._controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR),
                    string.Empty);
            }
        }

        // Methods

        #region UI Events
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                DatabaseConnectionSelector.DataBind();
            }

            // Only writer transforms react to connection changes, so the transform list can
            // follow the tables of the new source; the handler is attached on every request
            // because events are not kept across postbacks.
            if (_controller.TransformDefinition.TransformType == TransformTypes.eWrite)
            {
                DatabaseConnectionSelector.ConnectionChanged += DatabaseConnectionSelector_ConnectionChanged;
                DatabaseConnectionSelector.RegisterAsyncChange = true;
            }
        }
        #endregion

        #region UI Data Retrieval

        protected bool GetBooleanProperty(string propertyName)
        {
            // An unparsable, non-numeric value yields false from TryParse; a numeric value maps
            // zero to false and anything else to true.
            bool retVal = true;
            int retIntVal = 0;
            string prop = this._controller.GetProperty(propertyName);
            if (!bool.TryParse(prop, out retVal))
            {
                if (int.TryParse(prop, out retIntVal))
                {
                    return Convert.ToBoolean(retIntVal);
                }
            }
            return retVal;
        }

        protected bool ShowWriteControls()
        {
            return this._controller.TransformDefinition.TransformType == TransformTypes.eWrite;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Saves the controller state (as it has changed i.e.change of DB connection selected)
        /// and raises the event to the application
        /// </summary>
        /// <remarks>This is to force the transform list to change according to the tables
        /// available in the data source</remarks>
        private void DatabaseConnectionSelector_ConnectionChanged(object sender, EventArgs e)
        {
            // Saving happens only when someone listens, so the new connection is stored before
            // listeners rebuild the transform list.
            if (ControllerChanged != null)
            {
                this.Save();
                ControllerChanged(this, new EventArgs());
            }
        }

        #endregion

        #region IIOControllerSetup Members

        public void Save()
        {
            _controller.SetProperty(
                GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR,
                PUtils.Encryption.EncryptString(DatabaseConnectionSelector.DatabaseConnection));
        }

        #endregion
    }
}
