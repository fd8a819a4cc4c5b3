/*
 * Lays out a single field-selection drop-down at construction time and fills it during data
 * binding from the base class's field list, showing each entry's Value and posting back its Key.
 * The starting selection comes from GetFieldIndex while it binds.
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
using MediatR;
using Pelrobex.Resources;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Model;

namespace ASP
{
   public class transactioniocontroller_ascx : Pelrobex.IManWebUI.TransactionIOController
   {
      public transactioniocontroller_ascx()
      {
         AppRelativeVirtualPath = "~/TransactionIOController.ascx";
      }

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
      /// The base call comes before the drop-down is added, which lets it exist for the later
      /// life-cycle stages.
      /// </summary>
      protected override void FrameworkInitialize()
      {
         base.FrameworkInitialize();
         BuildControlTree();
      }

      private void BuildControlTree()
      {
         IParserAccessor parser = this;

         parser.AddParsedSubObject( new LiteralControl( "\r\n<div>\r\n    <p>\r\n        <span class=\"inputname\">Field</span>\r\n        " ) );

         DropDownList fieldListDD = new DropDownList();
         FieldListDD = fieldListDD;
         fieldListDD.ApplyStyleSheetSkin( Page );
         fieldListDD.ID = "FieldListDD";
         fieldListDD.CssClass = "textfield medium";
         // Entries are bound by their Key and Value members, so FieldList must return items that
         // expose both.
         fieldListDD.DataValueField = "Key";
         fieldListDD.DataTextField = "Value";
         fieldListDD.DataBinding += FieldListDD_DataBinding;
         parser.AddParsedSubObject( fieldListDD );

         parser.AddParsedSubObject( new LiteralControl( "\r\n    </p>\r\n</div>\r\n" ) );
      }

      #endregion

      #region *** Event Handlers ***

      void FieldListDD_DataBinding( object sender, EventArgs e )
      {
         DropDownList FieldListDD = (DropDownList)sender;
         Control gc = FieldListDD.BindingContainer;

         FieldListDD.DataSource = FieldList();
         // The list keeps this index and applies it once the items are bound; if it falls outside
         // the bound items, the binding throws.
         FieldListDD.SelectedIndex = GetFieldIndex();
      }
      #endregion
   }
}
