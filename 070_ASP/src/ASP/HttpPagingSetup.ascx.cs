/*
 * Builds the child controls of a form for HTTP paging settings: a paging-type dropdown,
 * whole-number boxes for start and increment, text boxes for the path or parameter names, and one
 * for the end-of-paging status code. FrameworkInitialize runs BuildControlTree, which adds each
 * control in render order. Each named builder also stores its control in a base-class member so
 * other code can read the entered values. Literal controls between the fields hold the labels and
 * the wrapper markup from OpenFormatting, MiddleFormatting and CloseFormatting, which is filled in
 * only when data binding runs.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Pelrobex.Membership;
using Pelrobex.IManWebUI;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Utils.Extensions;
using Pelrobex.Utils;

namespace ASP
{
  public class httppagingsetup_ascx : HttpPagingSetup
  {
    public httppagingsetup_ascx()
    {
      // Marks the control as loaded from this app-relative path, which ASP.NET uses to resolve
      // relative URLs inside it.
      AppRelativeVirtualPath = "~/HttpPagingSetup.ascx";
    }

    /// <summary>
    /// A direct cast, so it throws if the running application object is of another type.
    /// </summary>
    protected global_asax ApplicationInstance => (global_asax)Context.ApplicationInstance;
    protected ProfileCommon Profile => (ProfileCommon)Context.Profile;

    protected override void FrameworkInitialize()
    {
      base.FrameworkInitialize();

      this.BuildControlTree(this);
    }

    #region ControlTree

    // The asp.net compiler builds up a data structure of all the controls
    // on the page as defined in the markup declaration of the page.
    // This bloack of code replicates this process.

    // BuildControlxxx methods create the data structure for specific, named
    // controls that will be referenced elsewhere in the code. The method return
    // the control.

    private void BuildControlTree(Control container)
    {
      // The order matters: each label literal closes the wrapper opened by the literal before it,
      // and the last literal closes the final one, so adding or moving a field means keeping the
      // literals paired.
      IParserAccessor parser = container;
      parser.AddParsedSubObject(BuildPagingTypeLiteral());
      parser.AddParsedSubObject(BuildControlPagingTypeDD());
      parser.AddParsedSubObject(BuildLabelLiteral("Paging Start At", "hasPaging"));
      parser.AddParsedSubObject(BuildControlPagingStartTextBox());
      parser.AddParsedSubObject(BuildLabelLiteral("Paging Path/Parameter Name", "hasPaging"));
      parser.AddParsedSubObject(BuildControlPagingPathTextBox());
      parser.AddParsedSubObject(BuildLabelLiteral("Paging Increment By", "hasPaging"));
      parser.AddParsedSubObject(BuildControlPagingIncrementTextBox());
      parser.AddParsedSubObject(BuildLabelLiteral("Paging Increment/Parameter Name", "hasPaging"));
      parser.AddParsedSubObject(BuildControlPageIncrementPathTextBox());
      parser.AddParsedSubObject(BuildLabelLiteral("Http Status Code for Page End", ""));
      parser.AddParsedSubObject(BuildControlEndOfRequestTextBox());
      parser.AddParsedSubObject(BuildClosingLiteral());
    }

    private DropDownList BuildControlPagingTypeDD()
    {
      DropDownList dropDown = CreateControl<DropDownList>();
      PagingTypeDD = dropDown;
      dropDown.ApplyStyleSheetSkin(this.Page);
      dropDown.ID = "PagingTypeDD";
      dropDown.DataTextField = "Value";
      dropDown.DataValueField = "Key";
      dropDown.CssClass = "fieldselect large";
      // The source is fetched again on each bind; each item shows its Value and posts back its
      // Key.
      dropDown.DataBinding += (sender, e) => dropDown.DataSource = PageTypes();
      return dropDown;
    }

    private NumericTextbox BuildControlPagingStartTextBox()
    {
      NumericTextbox textBox = BuildNumericTextbox("PagingStartTextBox");
      PagingStartTextBox = textBox;
      return textBox;
    }

    private TextBox BuildControlPagingPathTextBox()
    {
      TextBox textBox = BuildTextBox("PagingPathTextBox", "textfield large");
      PagingPathTextBox = textBox;
      return textBox;
    }

    private NumericTextbox BuildControlPagingIncrementTextBox()
    {
      NumericTextbox textBox = BuildNumericTextbox("PagingIncrementTextBox");
      PagingIncrementTextBox = textBox;
      return textBox;
    }

    private TextBox BuildControlPageIncrementPathTextBox()
    {
      TextBox textBox = BuildTextBox("PageIncrementPathTextBox", "textfield large");
      PageIncrementPathTextBox = textBox;
      return textBox;
    }

    private TextBox BuildControlEndOfRequestTextBox()
    {
      TextBox textBox = BuildTextBox("EndOfRequestTextBox", "textfield medium");
      EndOfRequestTextBox = textBox;
      return textBox;
    }

    private NumericTextbox BuildNumericTextbox(string id)
    {
      NumericTextbox textBox = CreateControl<NumericTextbox>();
      ((Control)textBox).ID = id;
      ((WebControl)textBox).CssClass = "textfield small";
      // The settings limit input to whole numbers from 0 to 100000.
      textBox.Decimals = 0;
      textBox.Minimum = 0m;
      textBox.Maximum = 100000m;
      return textBox;
    }

    private TextBox BuildTextBox(string id, string cssClass)
    {
      TextBox textBox = CreateControl<TextBox>();
      textBox.ApplyStyleSheetSkin(this.Page);
      textBox.ID = id;
      textBox.CssClass = cssClass;
      return textBox;
    }

    private DataBoundLiteralControl BuildPagingTypeLiteral()
    {
      // Static and data-bound slots render in turn: static 0, bound 0, static 1, bound 1, static
      // 2. Static 0 is never set, so the output begins with the opening markup, then the label,
      // the middle markup and a newline.
      DataBoundLiteralControl literal = new DataBoundLiteralControl(3, 2);
      literal.SetStaticString(1, "\r\n<span class=\"inputname\">Http Paging</span>\r\n");
      literal.SetStaticString(2, "\r\n");
      literal.DataBinding += (sender, e) =>
      {
        literal.SetDataBoundString(0, FormatValue(OpenFormatting("")));
        literal.SetDataBoundString(1, FormatValue(MiddleFormatting()));
      };
      return literal;
    }

    private DataBoundLiteralControl BuildLabelLiteral(string label, string section)
    {
      // Renders a newline, the close of the previous field, a newline, the open for this field
      // with its section, the label, the middle markup and a newline. Paging-only fields pass
      // "hasPaging", and the status-code field passes an empty section.
      DataBoundLiteralControl literal = new DataBoundLiteralControl(4, 3);
      literal.SetStaticString(0, "\r\n");
      literal.SetStaticString(1, "\r\n");
      literal.SetStaticString(2, "\r\n<span class=\"inputname\">" + label + "</span>\r\n");
      literal.SetStaticString(3, "\r\n");
      literal.DataBinding += (sender, e) =>
      {
        literal.SetDataBoundString(0, FormatValue(CloseFormatting()));
        literal.SetDataBoundString(1, FormatValue(OpenFormatting(section)));
        literal.SetDataBoundString(2, FormatValue(MiddleFormatting()));
      };
      return literal;
    }

    private DataBoundLiteralControl BuildClosingLiteral()
    {
      DataBoundLiteralControl literal = new DataBoundLiteralControl(1, 1);
      literal.SetStaticString(0, "\r\n");
      // Closes the wrapper of the status-code field, which is the last one opened.
      literal.DataBinding += (sender, e) => literal.SetDataBoundString(0, FormatValue(CloseFormatting()));
      return literal;
    }

    private static string FormatValue(object value)
    {
      // A null value becomes an empty string, so a formatting method that returns null renders
      // nothing.
      return Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    private static T CreateControl<T>() where T : Control, new()
    {
      IServiceProvider activator = HttpRuntime.WebObjectActivator;
      // If an activator is registered, the control comes from it, which allows constructor
      // injection. Otherwise the parameterless constructor is used.
      return activator != null ? (T)activator.GetService(typeof(T)) : new T();
    }

    #endregion
  }
}
