/*
 * Builds the email monitoring settings form at construction time by adding literal markup and
 * input controls to the control tree in their page order, and puts each input in a matching
 * base-class member so other code can read it back. Each input fills itself from a DataBinding
 * handler, so its values appear only after DataBind runs on this control or a parent. The handlers
 * take their values from base-class members: the server list, the monitored flag, string and
 * boolean properties, and whether to show the encoding selector.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.IManWebUI;
using System.Globalization;
using MediatR;
using Pelrobex.Resources;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Model;

namespace ASP
{
   /// <summary>
   /// The behaviour comes from EMailIOController; this class only supplies the layout and the
   /// binding handlers.
   /// </summary>
   public class emailiocontroller_ascx : Pelrobex.IManWebUI.EMailIOController
   {
      public emailiocontroller_ascx()
      {
         // The app-relative path of the control, which relative URLs inside it are resolved
         // against.
         AppRelativeVirtualPath = "~/EMailIOController.ascx";
      }

      /// <summary>
      /// Hides the inherited member so callers get the typed profile; the cast throws if the
      /// request's profile is of another type.
      /// </summary>
      protected new DefaultProfile Profile
      {
         get { return (DefaultProfile)Context.Profile; }
      }

      protected new global_asax ApplicationInstance
      {
         get { return (global_asax)Context.ApplicationInstance; }
      }

      #region *** Layout ***

      /// <summary>
      /// The base call comes first and the tree is built afterwards, so the child controls are
      /// there before any later stage of the page life cycle looks for them.
      /// </summary>
      protected override void FrameworkInitialize()
      {
         base.FrameworkInitialize();
         BuildControlTree();
      }

      /// <summary>
      /// The order of the AddParsedSubObject calls fixes the HTML order, so literals and controls
      /// must stay interleaved exactly as they are.
      /// </summary>
      private void BuildControlTree()
      {
         IParserAccessor parser = this;

         parser.AddParsedSubObject( new LiteralControl( "\r\n<div>\r\n    <p>\r\n        <span class=\"inputname\">Email Server</span>\r\n        " ) );

         DropDownList emailServerDD = new DropDownList();
         // Kept in the base-class member so code outside this method can reach the same instance.
         EmailServerDD = emailServerDD;
         // Applies the page's stylesheet theme skin before any local settings, so the values set
         // below override the skin.
         emailServerDD.ApplyStyleSheetSkin( Page );
         emailServerDD.ID = "EmailServerDD";
         emailServerDD.DataTextField = "Description";
         // Each item shows its Description and posts back its Id.
         emailServerDD.DataValueField = "Id";
         emailServerDD.DataBinding += EmailServerDD_DataBinding;
         parser.AddParsedSubObject( emailServerDD );

         parser.AddParsedSubObject( new LiteralControl( "\r\n        " ) );

         RequiredFieldValidator hostNameValidator = new RequiredFieldValidator();
         HostNameValidator = hostNameValidator;
         hostNameValidator.ApplyStyleSheetSkin( Page );
         hostNameValidator.ID = "HostNameValidator";
         hostNameValidator.ErrorMessage = "*";
         // Dynamic display takes up layout space only while the "*" is shown.
         hostNameValidator.Display = ValidatorDisplay.Dynamic;
         hostNameValidator.SetFocusOnError = true;
         // This must equal the drop-down's ID string, so renaming one means renaming the other.
         hostNameValidator.ControlToValidate = "EmailServerDD";
         // The check runs only when a control in the "RequiredCtls" group causes validation; with
         // the default empty initial value, an item whose Id is empty fails it.
         hostNameValidator.ValidationGroup = "RequiredCtls";
         parser.AddParsedSubObject( hostNameValidator );

         parser.AddParsedSubObject( new LiteralControl( "\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">Monitor Enabled</span>\r\n        " ) );

         CheckBox monitorEnabledChkBox = new CheckBox();
         MonitorEnabledChkBox = monitorEnabledChkBox;
         monitorEnabledChkBox.ApplyStyleSheetSkin( Page );
         monitorEnabledChkBox.ID = "MonitorEnabledChkBox";
         monitorEnabledChkBox.DataBinding += MonitorEnabledChkBox_DataBinding;
         parser.AddParsedSubObject( monitorEnabledChkBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n        <span class=\"formhelp\">When enabled the configured server will be polled every 60 seconds.</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">From Address Like</span>\r\n        " ) );

         TextBox fromFilterTextBox = new TextBox();
         FromFilterTextBox = fromFilterTextBox;
         fromFilterTextBox.ApplyStyleSheetSkin( Page );
         fromFilterTextBox.ID = "FromFilterTextBox";
         fromFilterTextBox.CssClass = "textfield large";
         fromFilterTextBox.DataBinding += FromFilterTextBox_DataBinding;
         parser.AddParsedSubObject( fromFilterTextBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n        <span class=\"formhelp\">The \"*\" wildcard matches 0 or more occurances of any character.</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">Subject Like</span>\r\n        " ) );

         TextBox subjectFilterTextBox = new TextBox();
         SubjectFilterTextBox = subjectFilterTextBox;
         subjectFilterTextBox.ApplyStyleSheetSkin( Page );
         subjectFilterTextBox.ID = "SubjectFilterTextBox";
         subjectFilterTextBox.CssClass = "textfield large";
         subjectFilterTextBox.DataBinding += SubjectFilterTextBox_DataBinding;
         parser.AddParsedSubObject( subjectFilterTextBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n        <span class=\"formhelp\">The \"*\" wildcard matches 0 or more occurances of any character.</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">Attachment File Name Contains</span>\r\n        " ) );

         TextBox attachFilterTextBox = new TextBox();
         AttachFilterTextBox = attachFilterTextBox;
         attachFilterTextBox.ApplyStyleSheetSkin( Page );
         attachFilterTextBox.ID = "AttachFilterTextBox";
         attachFilterTextBox.CssClass = "textfield large";
         attachFilterTextBox.DataBinding += AttachFilterTextBox_DataBinding;
         parser.AddParsedSubObject( attachFilterTextBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n        <span class=\"formhelp\">The \"*\" wildcard matches 0 or more occurances of any character.</span>\r\n    </p>\r\n    <p>\r\n        <span class=\"inputname\">Data As Attachment</span>\r\n        " ) );

         CheckBox dataAsAttachmentCheckBox = new CheckBox();
         DataAsAttachmentCheckBox = dataAsAttachmentCheckBox;
         dataAsAttachmentCheckBox.ApplyStyleSheetSkin( Page );
         dataAsAttachmentCheckBox.ID = "DataAsAttachmentCheckBox";
         dataAsAttachmentCheckBox.DataBinding += DataAsAttachmentCheckBox_DataBinding;
         parser.AddParsedSubObject( dataAsAttachmentCheckBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n    </p>\r\n    <!--p>\r\n        <span class=\"inputname\">Delete From Server:</span>\r\n        " ) );

         CheckBox deleteFromServerCheckBox = new CheckBox();
         DeleteFromServerCheckBox = deleteFromServerCheckBox;
         deleteFromServerCheckBox.ApplyStyleSheetSkin( Page );
         deleteFromServerCheckBox.ID = "DeleteFromServerCheckBox";
         ((IAttributeAccessor)deleteFromServerCheckBox).SetAttribute( "CssClas", "textfield large" );
         deleteFromServerCheckBox.DataBinding += DeleteFromServerCheckBox_DataBinding;
         parser.AddParsedSubObject( deleteFromServerCheckBox );

         parser.AddParsedSubObject( new LiteralControl( "\r\n    </p-->\r\n    <p>\r\n        " ) );

         // The nested user control is created in code rather than by markup, so it is placed with
         // the others in the same tree order.
         encodingmethod_ascx encodingMethod = new encodingmethod_ascx();
         EncodingMethod = encodingMethod;
         // A user control created in code needs this call to set itself up against the page before
         // it is used.
         encodingMethod.InitializeAsUserControl( Page );
         encodingMethod.ID = "EncodingMethod";
         encodingMethod.IsReader = true;
         encodingMethod.WriteBOM = false;
         encodingMethod.DataBinding += EncodingMethod_DataBinding;
         parser.AddParsedSubObject( encodingMethod );

         parser.AddParsedSubObject( new LiteralControl( "\r\n    </p>\r\n</div>\r\n" ) );
      }

      #endregion

      #region *** Event Handlers ***

      /// <summary>
      /// For a list control the DataBinding event fires before the items are bound, so a data
      /// source set here is the one that gets bound.
      /// </summary>
      void EmailServerDD_DataBinding( object sender, EventArgs e )
      {
         DropDownList EmailServerDD = (DropDownList)sender;
         Control gc = EmailServerDD.BindingContainer;

         // If the list has no items, nothing can be chosen, so the required-field check fails.
         EmailServerDD.DataSource = GetEmailServers();
      }

      void MonitorEnabledChkBox_DataBinding( object sender, EventArgs e )
      {
         CheckBox MonitorEnabledChkBox = (CheckBox)sender;
         Control gc = MonitorEnabledChkBox.BindingContainer;
         // The check mark shows what Monitored returns at bind time; nothing here writes it back.
         MonitorEnabledChkBox.Checked = Monitored();
      }

      void FromFilterTextBox_DataBinding( object sender, EventArgs e )
      {
         TextBox FromFilterTextBox = (TextBox)sender;
         Control gc = FromFilterTextBox.BindingContainer;

         // Convert.ToString turns a null property into an empty string, so a missing filter shows
         // as an empty box and not as an error.
         FromFilterTextBox.Text = Convert.ToString( GetProperty( GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER ), System.Globalization.CultureInfo.CurrentCulture );
      }


      void SubjectFilterTextBox_DataBinding( object sender, EventArgs e )
      {
         TextBox SubjectFilterTextBox = (TextBox)sender;
         Control gc = SubjectFilterTextBox.BindingContainer;

         SubjectFilterTextBox.Text = Convert.ToString( GetProperty( GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER ), System.Globalization.CultureInfo.CurrentCulture );
      }


      void AttachFilterTextBox_DataBinding( object sender, EventArgs e )
      {
         TextBox AttachFilterTextBox = (TextBox)sender;
         Control gc = AttachFilterTextBox.BindingContainer;

         AttachFilterTextBox.Text = Convert.ToString( GetProperty( GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER ), System.Globalization.CultureInfo.CurrentCulture );
      }


      void DataAsAttachmentCheckBox_DataBinding( object sender, EventArgs e )
      {
         CheckBox DataAsAttachmentCheckBox = (CheckBox)sender;
         Control gc = DataAsAttachmentCheckBox.BindingContainer;

         // The box takes whatever GetBooleanProperty returns for this attribute.
         DataAsAttachmentCheckBox.Checked = GetBooleanProperty( GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT );
      }

      void DeleteFromServerCheckBox_DataBinding( object sender, EventArgs e )
      {
         CheckBox DeleteFromServerCheckBox = (CheckBox)sender;
         Control gc = DeleteFromServerCheckBox.BindingContainer;

         DeleteFromServerCheckBox.Checked = GetBooleanProperty( GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER );
      }


      /// <summary>
      /// Both Visible and EncodeMethod are set on each bind, so calling DataBind again brings the
      /// selector back in line with the current settings.
      /// </summary>
      void EncodingMethod_DataBinding( object sender, EventArgs e )
      {
         encodingmethod_ascx aEncodingMethod = (encodingmethod_ascx)sender;
         Control gc = aEncodingMethod.BindingContainer;

         // A control with Visible false is not rendered at all, though its encoding value is still
         // set on the next line.
         aEncodingMethod.Visible = DisplayEncodingMethod;
         aEncodingMethod.EncodeMethod = Convert.ToString( GetProperty( GlobalResources.XML_ATTR_ENCODING_METHOD ), System.Globalization.CultureInfo.CurrentCulture );
      }

      #endregion
   }
}
