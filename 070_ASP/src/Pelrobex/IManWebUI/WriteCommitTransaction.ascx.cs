/*
 * Constructs by hand the child controls a parsed user control would hold: one panel with a
 * checkbox for creating a file when there is no data, and one with a transaction dropdown, caption
 * and help labels and a batch-size box. Each control fills itself in its DataBinding handler from
 * members of the class, and each panel sets its own visibility from a Supports flag at that point,
 * so values appear only once DataBind runs. RenderLayout writes a script tying the batch-size
 * input to the dropdown, then the two panels.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class WriteCommitTransaction : Pelrobex.IManWebUI.ControlBase
    {
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();

            IParserAccessor parser = this;
            parser.AddParsedSubObject(BuildCommitNoDataPanel());
            parser.AddParsedSubObject(BuildCommittableTransactionPanel());
            // Replaces default child rendering so the script in RenderLayout comes ahead of the
            // panels; RenderLayout picks the panels by index, so they must stay added in this
            // order.
            SetRenderMethodDelegate(RenderLayout);
        }

        private Panel BuildCommitNoDataPanel()
        {
            CommitNoDataPanel = new Panel();
            CommitNoDataPanel.ApplyStyleSheetSkin(Page);
            CommitNoDataPanel.ID = "CommitNoDataPanel";

            CommitNoDataChkBox = new CheckBox();
            CommitNoDataChkBox.ApplyStyleSheetSkin(Page);
            CommitNoDataChkBox.ID = "CommitNoDataChkBox";
            // The checked state is read from CommitNoData only while binding, so a later change to
            // that property shows only after the next bind.
            CommitNoDataChkBox.DataBinding += (sender, e) => ((CheckBox)sender).Checked = CommitNoData;

            IParserAccessor parser = CommitNoDataPanel;
            parser.AddParsedSubObject(new LiteralControl("\r\n    <p>\r\n        <span class=\"inputname\">Create File When No Data</span>\r\n        "));
            parser.AddParsedSubObject(CommitNoDataChkBox);
            parser.AddParsedSubObject(new LiteralControl("\r\n        <span class=\"formhelp\">Leave blank to generate a file for the entire dataset.</span>\r\n    </p>\r\n"));

            // A hidden panel is not rendered, so when SupportsCommitNoData is false the checkbox
            // is left out of the page.
            CommitNoDataPanel.DataBinding += (sender, e) => ((Panel)sender).Visible = SupportsCommitNoData;
            return CommitNoDataPanel;
        }

        private Panel BuildCommittableTransactionPanel()
        {
            CommittableTransactionPanel = new Panel();
            CommittableTransactionPanel.ApplyStyleSheetSkin(Page);
            CommittableTransactionPanel.ID = "CommittableTransactionPanel";

            ControlDescriptionLabel = new Label();
            ControlDescriptionLabel.ApplyStyleSheetSkin(Page);
            ControlDescriptionLabel.ID = "ControlDescriptionLabel";
            // Falls back to the fixed caption when CommitControlDescription is null or empty;
            // Label1 below does the same with CommitControlHelp.
            ControlDescriptionLabel.DataBinding += (sender, e) =>
                ((Label)sender).Text = string.IsNullOrEmpty(CommitControlDescription) ? "Generate File Per Transaction" : CommitControlDescription;

            CommitDropDown = new DropDownList();
            CommitDropDown.ApplyStyleSheetSkin(Page);
            CommitDropDown.ID = "CommitDropDown";
            CommitDropDown.CssClass = "small";
            CommitDropDown.DataTextField = "Text";
            CommitDropDown.DataValueField = "Value";
            // Items are read through their Text and Value properties, per the field names above,
            // and CommittableTransactions is called again on each bind.
            CommitDropDown.DataBinding += (sender, e) => ((DropDownList)sender).DataSource = CommittableTransactions();

            Label1 = new Label();
            Label1.ApplyStyleSheetSkin(Page);
            Label1.ID = "Label1";
            Label1.DataBinding += (sender, e) =>
                ((Label)sender).Text = string.IsNullOrEmpty(CommitControlHelp) ? "Set to (none) to generate a file for the entire dataset." : CommitControlHelp;

            BatchSizeTextBox = new NumericTextbox();
            BatchSizeTextBox.ID = "BatchSizeTextBox";
            BatchSizeTextBox.CssClass = "textfield small";
            // Whole numbers only, from 0 to 99.
            BatchSizeTextBox.Decimals = 0;
            BatchSizeTextBox.Minimum = 0m;
            BatchSizeTextBox.Maximum = 99m;
            BatchSizeTextBox.DataBinding += (sender, e) => ((NumericTextbox)sender).Value = (decimal)BatchSize;

            IParserAccessor parser = CommittableTransactionPanel;
            parser.AddParsedSubObject(new LiteralControl("\r\n    <p>\r\n        <span class=\"inputname\">\r\n            "));
            parser.AddParsedSubObject(ControlDescriptionLabel);
            parser.AddParsedSubObject(new LiteralControl("</span>\r\n        "));
            parser.AddParsedSubObject(CommitDropDown);
            parser.AddParsedSubObject(new LiteralControl("\r\n        <span class=\"formhelp\">\r\n            "));
            parser.AddParsedSubObject(Label1);
            parser.AddParsedSubObject(new LiteralControl("</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">Batch Size</span>\r\n        "));
            parser.AddParsedSubObject(BatchSizeTextBox);
            parser.AddParsedSubObject(new LiteralControl("\r\n        <span class=\"formhelp\"></span>\r\n    </p>\r\n"));

            CommittableTransactionPanel.DataBinding += (sender, e) => ((Panel)sender).Visible = SupportsCommittableTransaction;
            return CommittableTransactionPanel;
        }

        /// <summary>
        /// Render delegate set in FrameworkInitialize; the container is this control, whose first
        /// child is the no-data panel and second the transaction panel.
        /// </summary>
        private void RenderLayout(HtmlTextWriter writer, Control container)
        {
            // The handler runs once on document ready, so the first state matches the selection
            // sent from the server, and again on each dropdown change.
            writer.Write("\r\n\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    jQuery(document).ready(function () {\r\n        jQuery('#");
            writer.Write(CommitDropDown.ClientID);
            writer.Write("').change(function () {\r\n            enableBatchSize();\r\n        });\r\n        enableBatchSize();\r\n    });\r\n\r\n    function enableBatchSize() {\r\n        let enableCtl = $('#");
            writer.Write(CommitDropDown.ClientID);
            // An empty selected value in the dropdown disables batch size; any other value enables
            // it.
            writer.Write("').val() !== '';\r\n\r\n        let ctl = jQuery('#");
            writer.Write(BatchSizeTextBox.ClientID);
            // The selector targets input elements inside the element whose id is the batch-size
            // box's ClientID, so the toggle reaches the box's inner input.
            writer.Write(" :input');\r\n\r\n        if (enableCtl) {\r\n            ctl.removeAttr('disabled');\r\n        } else {\r\n            ctl.attr('disabled', 'disabled');\r\n        }\r\n    }\r\n\r\n</script>\r\n\r\n");
            container.Controls[0].RenderControl(writer);
            writer.Write("\r\n");
            container.Controls[1].RenderControl(writer);
            writer.Write("\r\n");
        }
    }
}
