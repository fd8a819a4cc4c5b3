/*
 * Exercises SaveCallBackControl as a Yes/No confirmation dialog over a text box. OpenBtn_Click
 * loads the control's messages, button labels and title, then opens it against CtlTestTxtBox. The
 * control then raises Save or Cancel, and Page_Load wires both handlers on every request. Save
 * writes the event's type, new value, old value and tag into a label and refreshes the update
 * panel; Cancel asks the control to revert the text box.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public partial class SaveCallbackTest : System.Web.UI.Page
    {
        #region Constructor

        public SaveCallbackTest()
        {
        }
        #endregion


        #region Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the control as an async postback source lets its Save and Cancel
            // postbacks refresh BtnUpdatePanel as a partial update instead of a full page
            // postback.
            ScriptManager.GetCurrent(this).RegisterAsyncPostBackControl(this.SaveCallbackCtl);

            // Handlers are attached on every request, postbacks included, because event
            // subscriptions do not carry over from one request to the next.
            SaveCallbackCtl.Save += this.SaveCallbackCtl_Save;
            SaveCallbackCtl.Cancel += this.SaveCallbackCtl_Cancel;
        }

        private void SaveCallbackCtl_Save(object sender, SaveCallBackEventArgs e)
        {
            // The null-conditional calls turn missing values into empty text, so a null old value
            // yields "... - Old -  - Tag - ...".
            this.SaveCallBackResultLbl.Text = "Result - " + e.CallBackType.ToString() + " - New - " + e.NewValue?.ToString() + " - Old - " + e.OldValue?.ToString() + " - Tag - " + e.Tag?.ToString();

            this.BtnUpdatePanel.Update();
        }

        private void SaveCallbackCtl_Cancel(object sender, SaveCallBackEventArgs e)
        {
            this.SaveCallbackCtl.RevertChangeCallback(CtlTestTxtBox, e);
        }

        protected void OpenBtn_Click(object sender, EventArgs e)
        {
            List<String> messages = new List<String>()
            {
                "This is a test", "wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq", "weqwewqe", "weqwewqe wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq wadweweq", "weqwewqe", "weqwewqe", "weqwewqe", "weqwewqe", "weqwewqe", "weqwewqe", "weqwewqe"
            };

            this.SaveCallbackCtl.SetMessages(messages);
            this.SaveCallbackCtl.IsSaveDialog = true;
            this.SaveCallbackCtl.CancelButtonText = "No";
            this.SaveCallbackCtl.SaveButtonText = "Yes";
            this.SaveCallbackCtl.ConfirmationTitle = "Message Title";
            this.SaveCallbackCtl.ShowSave(CtlTestTxtBox);

        }
        #endregion


    }
}
