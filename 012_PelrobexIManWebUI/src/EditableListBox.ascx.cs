using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Pages;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// User control with dynamic list box and buttons 
    /// used to modify the dynamic list box items
    /// </summary>
    public partial class EditableListBox : System.Web.UI.UserControl
    {
        #region Member
        private const string DEFAULT_REMOVE_MSG = "Do you wish to remove this item?";
        private string _removeMsg;
        #endregion

        #region EditableListBox event handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on the first request, so postbacks keep the state the user produced.
            if (!IsPostBack)
            {
                this.DataBind();
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            string otherCtls = string.Empty;

            if (AssociatedControls != null)
            {
                int max = AssociatedControls.Count - 1;
                for (int x = 0; x <= max; x++)
                {
                    // Builds a comma-separated list of quoted client IDs, e.g. two controls give
                    // "a","b" with no trailing comma.
                    otherCtls += "\"" + AssociatedControls[x].ClientID + "\"";
                    if (x != max)
                    {
                        otherCtls += ",";
                    }
                }
            }


             // The same script key is used by every instance, so the init call is registered once
             // per page however many of these controls it holds.
             ScriptManager.RegisterStartupScript(Page, typeof(Page), "DynamicListBoxScript", "AssociatedControls_Init();", true);
             // Each instance adds one entry to the shared page-level array, pairing its list box
             // ID with the IDs of its associated list boxes; the entry is emitted even when there
             // are none.
             ScriptManager.RegisterArrayDeclaration(Page, "AssociatedControls", "{ ID:'" + EditDynListBox.ClientID + "', AssociatedCtls:[" + otherCtls + "]}");

        }
        #endregion

        #region EditableListBox properties
        /// <summary>
        /// Validation reg exp
        /// </summary>
        public string ValidationRegEx
        {
            get
            {
                return EditDynListBoxValidator.ValidationExpression;
            }
            set
            {
                // An empty or null expression turns validation off instead of clearing the
                // expression, so the getter may still return the previous pattern.
                if (!string.IsNullOrEmpty(value))
                {
                    EditDynListBoxValidator.ValidationExpression = value;
                    EditDynListBoxValidator.Enabled = true;
                }
                else
                {
                    EditDynListBoxValidator.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Validation error message
        /// </summary>
        public string ValidationErrorMessage
        {
            get
            {
                return EditDynListBoxValidator.ErrorMessage;
            }
            set
            {
                EditDynListBoxValidator.ErrorMessage = value;
            }
        }

        /// <summary>
        /// Name of the field
        /// </summary>
        public string FieldName
        {
            get
            {
                return NameText.InnerText;
            }
            set
            {
                NameText.InnerText = value;
            }
        }

        /// <summary>
        /// Help text
        /// </summary>
        public string Help
        {
            get
            {
                return HelpText.InnerText;
            }
            set
            {
                // Help text stays hidden until a value is assigned, and assigning any value, even
                // empty, makes it visible.
                HelpText.Visible = true;
                HelpText.InnerText = value;
            }
        }

        /// <summary>
        /// Confirm message box string
        /// </summary>
        public string RemoveItemConfirmationMessage
        {
            get
            {
                // Null and empty both fall back to the default message, so the prompt can never be
                // blanked.
                if (string.IsNullOrEmpty(_removeMsg))
                    return DEFAULT_REMOVE_MSG;
                else
                    return _removeMsg;
            }
            set
            {
                _removeMsg = value;
            }
        }

        public string ListBoxClientID
        {
            get
            {
                return EditDynListBox.ClientID;
            }
        }

        /// <summary>
        /// Flag that determines if HTML entity encoding is allowed in list box items
        /// </summary>
        public bool AllowHtmlValues
        {
          get
          {
            return EditDynListBox.AllowHtmlValues;
          }
          set
          {
            EditDynListBox.AllowHtmlValues = value;
          }
        }

        /// <summary>
        /// Returns the list box values.
        /// </summary>
        public List<string> ListBoxValues
        {
            get
            {
                List<string> listValues = new List<string>();

                foreach (ListItem listItem in EditDynListBox.Items)
                {
                    listValues.Add(listItem.Text);
                }

                return listValues;
            }
            set
            {
                // Setting appends to the current items rather than replacing them; empty and
                // duplicate strings are dropped by AddListBoxValue.
                for (int i = 0; i < value.Count; i++)
                    AddListBoxValue(value[i]);
            }
        }

        public List<DynamicListBox> AssociatedControls { get; set; }

        #endregion

        #region Public Interface
        /// <summary>
        /// Add items to the list box
        /// </summary>
        /// <param name="value">String to add to the list box.</param>
        public void AddListBoxValue(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Matching is by text, so a value already present is skipped and the list keeps
                // unique texts.
                if (EditDynListBox.Items.FindByText(value) == null)
                {
                    EditDynListBox.Items.Add(value);
                }
            }
        }

        /// <summary>
        /// Sets button visibility of the user control
        /// </summary>
        /// <param name="addButton">Visible state of the add button.</param>
        /// <param name="editButton">Visible state of the edit button.</param>
        /// <param name="removeButton">Visible state of the remove button.</param>
        /// <param name="moveUpButton">Visible state of the move up button.</param>
        /// <param name="moveDownButton">Visible state of the move down button.</param>
        public void SetButtonVisibility(bool addButton, bool editButton, bool removeButton, bool moveUpButton, bool moveDownButton)
        {
            AddButton.Visible = addButton;
            EditButton.Visible = editButton;
            RemoveButton.Visible = removeButton;
            MoveUpButton.Visible = moveUpButton;
            MoveDownButton.Visible = moveDownButton;
        }
        #endregion
    }
}
