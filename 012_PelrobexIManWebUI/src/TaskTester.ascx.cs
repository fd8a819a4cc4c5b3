using System;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI
{
    public partial class TaskTester : System.Web.UI.UserControl
    {
        public intengine.interop.eUtilType TestType { get; set; }
        public object TestParameters { get; set; }

        private const string SESSION_VAR_RESULT_STYLE = "TaskTesterResultStyle";
        private const string SESSION_VAR_RESULT_MSG = "TaskTesterMessage";

        protected void Page_Load(object sender, EventArgs e)
        {
            // If form is submitted then result message will be stored in session variables
            object resultStyle = HttpSessionHelper.GetSessionVariable(this, SESSION_VAR_RESULT_STYLE);
            // Only the style is checked, because SetLabel always stores the style and the message
            // together.
            if (resultStyle != null)
            {
                object resultMsg = HttpSessionHelper.GetSessionVariable(this, SESSION_VAR_RESULT_MSG);
                // Passes false so the restored result is not stored again and shown on every later
                // load.
                SetLabel((string) resultStyle, (string) resultMsg, false);

                // Session variables must be removed after use
                HttpSessionHelper.RemoveSessionVariable(SESSION_VAR_RESULT_STYLE);
                HttpSessionHelper.RemoveSessionVariable(SESSION_VAR_RESULT_MSG);
            }
        }

        public void Test()
        {
            try
            {
                using (UtilTestWrapper testWrapper = new UtilTestWrapper(TestType, TestParameters))
                {
                    // A false result sets no label and stores nothing in session.
                    if (testWrapper.Test())
                    {
                        SetLabel(GlobalResources.CSS_CLASS_RESULTS_PANEL + " " + GlobalResources.CSS_CLASS_ALERT_OK, GlobalResources.UTIL_TESTER_CTL_SUCCESS_MSG, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // For a failure from the test engine the message is already trimmed, with newlines
                // turned into HTML breaks.
                SetLabel(GlobalResources.CSS_CLASS_RESULTS_PANEL + " " + GlobalResources.CSS_CLASS_ALERT_WRONG, ex.Message, true);
                ErrorLabel.Text = ex.Message;
            }
        }

        protected void TestButton_OnClick(object sender, EventArgs e)
        {
            Test();
        }

        /// <summary>
        /// Due to the partial postback, the actual form isn't submitted so we can't display the feedback message in response to test.
        /// To get around this we store it in session and read it in the form submission
        /// </summary>
        /// <param name="style">CSS class name</param>
        /// <param name="labelText">Label text for results label</param>
        private void SetLabel(string style, string labelText, bool storeAsSessionVars)
        {
            ResultPanel.CssClass = style;
            ErrorLabel.Text = labelText;

            // Only results from a test are stored; restored results pass false.
            if (storeAsSessionVars)
            {
                HttpSessionHelper.SetSessionVariable(this, SESSION_VAR_RESULT_STYLE, style);
                HttpSessionHelper.SetSessionVariable(this, SESSION_VAR_RESULT_MSG, labelText);
            }
        }
    }
}
