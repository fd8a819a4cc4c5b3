/*
 * Test page that fills the ErrorReport control with random lowercase messages, either one at a
 * time or as a batch whose count and maximum length come from two text boxes.
 */
using System;
using System.Collections;
using System.Text;
using System.Web.UI;

namespace Pelrobex.IManWebUI.Test
{
	public partial class ErrorReportTest : Page
	{
        protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected void OpenMultiMsgBtn_Click(object sender, EventArgs e)
		{
            Random random = new Random();
            ArrayList messageArray = new ArrayList();

            int numOfMessages = Convert.ToInt32(MsgCntTBox.Text);
            int messageLength = Convert.ToInt32(MsgLengthTBox.Text);
            for (int i = 0; i < numOfMessages; i++)
            {
                // Next(n) returns 0 to n-1, so a length of 5 gives messages of 0 to 4 letters, and
                // a negative length throws.
                int rndMsgLength = random.Next(messageLength);
                string msg = string.Format("Message number [{0}] - {1}",
                    i, RandomString(rndMsgLength, true));

                // Each message is wrapped in an Exception because the ArrayList overload of
                // AddError reads each element's Message.
                messageArray.Add(new Exception(msg));
            }

            this.ErrorReport.AddError(messageArray);
		}

		protected void OpenSingleMsgBtn_Click(object sender, EventArgs e)
		{
            int messageLength = Convert.ToInt32(MsgLengthTBox.Text);
            this.ErrorReport.AddError(string.Format("This is a single message - {0}",
                RandomString(messageLength, true)));
		}

        private string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            for (int i = 0; i < size; i++)
            {
                // 26 times a value in [0, 1) plus 65, floored, lands in 65 to 90, the codes of A
                // to Z; 0.5 gives 78, which is N.
                char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            if (lowerCase)
                return builder.ToString().ToLower();

            return builder.ToString();
        }
	}
}
