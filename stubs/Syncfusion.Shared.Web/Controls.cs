// Stand-in for the Syncfusion shared web controls the grid edits cells with (numeric, currency, masked and
// date text boxes, a multi-column drop-down) and shows (window, image button, table scroller): plain
// ASP.NET controls that keep their values and render them as inputs, tables and divs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Syncfusion.Web.UI.WebControls
{
    /// <summary>A control that gives script to run after a callback refreshed it.</summary>
    public interface IScriptProviderService
    {
        bool RefreshNeedsScript { get; }
        string GetCallbackResultScript();
    }

    /// <summary>A control that can serve its resources during a callback.</summary>
    public interface ICallbackResourceProvider
    {
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared
{
    public enum SelectionMode { None, One, Disabled, MultiSimple, MultiExtended }

    public enum DateTimeFormatType { ShortDatePattern, LongDatePattern, ShortTimePattern, LongTimePattern, Custom }

    public static class Utilities
    {
        /// <summary>True while a designer hosts the control (no HTTP context).</summary>
        public static bool IsDesignTime() => System.Web.HttpContext.Current == null;

        public static bool IsStringEmpty(string s) => string.IsNullOrEmpty(s);
    }

    /// <summary>Client object through which scrolling containers refresh after a callback.</summary>
    public static class CallbackControlEnabler
    {
        public const string ControlCollectionObjectId = "__sfCallbackControls";
    }

    /// <summary>A text box with (optional) spin buttons.</summary>
    public class BaseSpinTextBox : TextBox
    {
        public bool ShowButtons { get; set; } = true;
    }

    /// <summary>A spin text box holding a number.</summary>
    public class BaseNumericTextBox : BaseSpinTextBox
    {
        public double Value
        {
            get => double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out double v) ? v : 0;
            set => Text = value.ToString("F" + DecimalDigits, CultureInfo.CurrentCulture);
        }

        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;
        public float IncrementStep { get; set; } = 1;
        public int DecimalDigits { get; set; } = 2;
    }

    /// <summary>A text box holding a number.</summary>
    public class NumericTextBox : BaseNumericTextBox
    {
        public string ClientObjectId { get; set; }
    }

    /// <summary>A text box holding an amount of money.</summary>
    public class CurrencyTextBox : TextBox
    {
        public double Value
        {
            get => double.TryParse(Text, NumberStyles.Currency, CultureInfo.CurrentCulture, out double v) ? v : 0;
            set => Text = value.ToString("C", CultureInfo.CurrentCulture);
        }

        public bool ShowButtons { get; set; } = true;
    }

    /// <summary>A text box whose input follows a mask.</summary>
    public class MaskedEditTextBox : TextBox
    {
        public string Mask { get; set; } = string.Empty;
        public char PassivePromptCharacter { get; set; } = '_';

        public string Value
        {
            get => Text;
            set => Text = value;
        }
    }

    /// <summary>A text box with a drop-down calendar: the date text box below.</summary>
    public class DropDownCalendarControl : DateTimeTextBox
    {
    }

    /// <summary>A text box holding a date.</summary>
    public class DateTimeTextBox : TextBox
    {
        private DateTime value = DateTime.Today;

        public DateTime Value
        {
            get => value;
            set
            {
                this.value = value;
                IsNullDate = false;
                Text = value.ToString(Pattern, CultureInfo.CurrentCulture);
            }
        }

        private string Pattern
        {
            get
            {
                DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
                switch (Format)
                {
                    case DateTimeFormatType.LongDatePattern: return f.LongDatePattern;
                    case DateTimeFormatType.ShortTimePattern: return f.ShortTimePattern;
                    case DateTimeFormatType.LongTimePattern: return f.LongTimePattern;
                    case DateTimeFormatType.Custom: return string.IsNullOrEmpty(CustomFormat) ? f.ShortDatePattern : CustomFormat;
                    default: return f.ShortDatePattern;
                }
            }
        }

        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DateTimeFormatType Format { get; set; }
        public string CustomFormat { get; set; }
        public bool EnableNullDate { get; set; }
        public bool EnableNullKeys { get; set; }
        public string NullString { get; set; } = string.Empty;
        public string AutoFormat { get; set; } = "None";

        public bool IsNullDate
        {
            get => Text.Length == 0 || Text == NullString;
            set
            {
                if (value)
                    Text = NullString;
            }
        }
    }

    /// <summary>The popup part of a drop-down control.</summary>
    public class PopupControlContainer : Panel
    {
        public string ClientObjectId { get; set; } = string.Empty;
    }

    /// <summary>A drop-down that shows its choices in a grid of several columns.</summary>
    public class MultiColumnDropDownCombo : WebControl, INamingContainer
    {
        private readonly PopupControlContainer popup = new PopupControlContainer();

        public MultiColumnDropDownCombo()
        {
            DataGrid = new DataGrid { AutoGenerateColumns = true };
            popup.Controls.Add(DataGrid);
        }

        public DataGrid DataGrid { get; }
        public object DataSource { get => DataGrid.DataSource; set => DataGrid.DataSource = value; }
        public bool AutoGenerateColumns { get => DataGrid.AutoGenerateColumns; set => DataGrid.AutoGenerateColumns = value; }
        public DataGridColumnCollection Columns => DataGrid.Columns;
        public DataGridItemCollection Items => DataGrid.Items;
        public int SelectedIndex { get => DataGrid.SelectedIndex; set => DataGrid.SelectedIndex = value; }
        public string DataTextFormatField { get; set; }

        /// <summary>The popup container for PopupControlContainer; null for other services.</summary>
        public object GetService(Type serviceType) => serviceType == typeof(PopupControlContainer) ? popup : null;

        protected override void CreateChildControls()
        {
            Controls.Add(new TextBox { ID = "Text" });
            Controls.Add(popup);
        }

        public override void DataBind()
        {
            EnsureChildControls();
            DataGrid.DataBind();
        }
    }

    public enum WindowScrollingMode { Auto, Disabled }

    public enum WindowResizeModeType { Predefined, TopBottomLeftRight }

    /// <summary>
    /// A popup window whose content is its content controls or, without them, a page shown in a frame.
    /// The client object named by ClientObjectId offers show() and hide(); ClientSideOnLoad runs once the page has loaded.
    /// </summary>
    public class Window : WebControl
    {
        public Window() : base(HtmlTextWriterTag.Div) { }

        public string AutoFormat { get; set; }
        public string Source { get; set; }
        public string Title { get; set; }
        public bool PersistDuringAsyncPostBack { get; set; }
        public string CustomCSS { get; set; }
        public bool ShowHeader { get; set; } = true;
        public string IconImageUrl { get; set; }
        public WindowScrollingMode ScrollMode { get; set; }
        public WindowResizeModeType ResizeMode { get; set; }
        public string ClientObjectId { get; set; }
        public string ClientSideOnLoad { get; set; }

        /// <summary>The controls shown in the window.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ControlCollection ContentControls => Controls;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, ScrollMode == WindowScrollingMode.Disabled ? "hidden" : "auto");
            if (ResizeMode == WindowResizeModeType.TopBottomLeftRight)
                writer.AddStyleAttribute("resize", "both");
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string script = string.Empty;
            if (!string.IsNullOrEmpty(ClientObjectId))
                script += "window['" + System.Web.HttpUtility.JavaScriptStringEncode(ClientObjectId) + "']={element:document.getElementById('" + ClientID + "')," +
                          "show:function(){this.element.style.display='';},hide:function(){this.element.style.display='none';}};";
            if (!string.IsNullOrEmpty(ClientSideOnLoad))
                script += "window.addEventListener('load',function(){" + ClientSideOnLoad + "});";
            if (script.Length > 0)
                if (ScriptManager.GetCurrent(Page) != null)
                    ScriptManager.RegisterStartupScript(this, typeof(Window), ClientID, script, true);
                else
                    Page.ClientScript.RegisterStartupScript(typeof(Window), ClientID, script, true);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (ShowHeader && (!string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(IconImageUrl)))
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                if (!string.IsNullOrEmpty(IconImageUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(IconImageUrl));
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.WriteEncodedText(Title ?? string.Empty);
                writer.RenderEndTag();
            }
            if (HasControls())
            {
                RenderChildren(writer);
                return;
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Src, Source ?? string.Empty);
            writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
            writer.RenderEndTag();
        }
    }

    /// <summary>A button drawn as a table around an image; derived controls add attributes to the table and its cell.</summary>
    public class ImgButtonControl : WebControl
    {
        public string ImageUrl { get; set; }

        protected virtual void OnBeforeRenderOuterTable(HtmlTextWriter writer) { }

        protected virtual void OnBeforeRenderOuterTableData(HtmlTextWriter writer) { }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            OnBeforeRenderOuterTable(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            OnBeforeRenderOuterTableData(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            if (!string.IsNullOrEmpty(ImageUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ImageUrl);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            RenderContents(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }

    /// <summary>A scrolling container around a table.</summary>
    public class TableScroller : WebControl
    {
        public TableScroller() : base(HtmlTextWriterTag.Div) { }
    }

    /// <summary>
    /// An image kept in memory for one request path: the page refers to it by ImgSrc, and the image
    /// request handler reads it back with GetImage.
    /// </summary>
    public class ImageHolder
    {
        private static readonly Dictionary<string, ImageHolder> saved = new Dictionary<string, ImageHolder>();
        public const string HandlerPath = "ImgRequest.ashx";

        public ImageHolder(System.Drawing.Image image, Size size, Page page, object key)
        {
            Image = image;
            Size = size;
            Key = key?.ToString() ?? Guid.NewGuid().ToString("N");
            lock (saved)
                saved[Key] = this;
        }

        public System.Drawing.Image Image { get; }
        public Size Size { get; }
        public string Key { get; }
        public string ImgSrc => HandlerPath + "?img=" + Key;

        public static ImageHolder GetImage(object key)
        {
            lock (saved)
                return key != null && saved.TryGetValue(key.ToString(), out ImageHolder h) ? h : null;
        }

        public static void ClearSavedImages()
        {
            lock (saved)
                saved.Clear();
        }

        /// <summary>Shows the image as the cell's background.</summary>
        public void RenderAsCellBG(TableCell cell)
        {
            cell.Style["background-image"] = "url(" + ImgSrc + ")";
            cell.Style["background-repeat"] = "no-repeat";
        }
    }
}

namespace Syncfusion.Web.UI
{
    public enum TextAlign { Left, Center, Right, Justify }
}

namespace Syncfusion.Web.UI.CSSManager
{
    public enum CSSStyle
    {
        Width, Height, Position, Left, Top, Overflow, Display, Visibility, OverFlow, ZIndex, BackgroundColor, BackgroundImage,
        BorderStyle, Filter, HorizontalAlign, MultimediaFile, PositioningMode, TextAlign, VerticalAlign, WrapMode
    }

    public static class CSSStyleNames
    {
        /// <summary>The CSS property a style sets.</summary>
        public static string Name(CSSStyle style)
        {
            switch (style)
            {
                case CSSStyle.OverFlow: return "overflow";
                case CSSStyle.ZIndex: return "z-index";
                case CSSStyle.BackgroundColor: return "background-color";
                case CSSStyle.BackgroundImage: return "background-image";
                case CSSStyle.MultimediaFile: return "background-image";
                case CSSStyle.BorderStyle: return "border-style";
                case CSSStyle.HorizontalAlign: return "text-align";
                case CSSStyle.PositioningMode: return "position";
                case CSSStyle.TextAlign: return "text-align";
                case CSSStyle.VerticalAlign: return "vertical-align";
                case CSSStyle.WrapMode: return "white-space";
                default: return style.ToString().ToLowerInvariant();
            }
        }

        /// <summary>The value as CSS wants it: image files as url(...).</summary>
        public static string Value(CSSStyle style, string value)
        {
            return (style == CSSStyle.BackgroundImage || style == CSSStyle.MultimediaFile) && value != null && !value.StartsWith("url(") ? "url(" + value + ")" : value;
        }
    }
}

namespace Syncfusion.Web.UI.HTML
{
    using Syncfusion.Web.UI.CSSManager;
    using System.Web.UI.HtmlControls;


    /// <summary>Helpers that set alignment, style and class on HTML controls.</summary>
    public static class HtmlGenericControlEx
    {
        public static void SetAlign(WebControl control, Syncfusion.Web.UI.TextAlign align) => control.Style["text-align"] = align.ToString().ToLowerInvariant();
        public static void SetAlign(HtmlControl control, Syncfusion.Web.UI.TextAlign align) => control.Style["text-align"] = align.ToString().ToLowerInvariant();
        public static void SetStyle(this WebControl control, CSSStyle style, string value) => control.Style[CSSStyleNames.Name(style)] = CSSStyleNames.Value(style, value);
        public static void SetStyle(this HtmlControl control, CSSStyle style, string value) => control.Style[CSSStyleNames.Name(style)] = CSSStyleNames.Value(style, value);
        public static void SetClassName(this HtmlControl control, string className) => control.Attributes["class"] = className;
        public static void SetCustomAttribute(this HtmlControl control, string name, object value) => control.Attributes[name] = value?.ToString();
        public static void SetCustomAttribute(this WebControl control, string name, object value) => control.Attributes[name] = value?.ToString();
        public static void SetOnClick(this HtmlControl control, string script) => control.Attributes["onclick"] = script;
        public static void SetOnMouseOver(this HtmlControl control, string script) => control.Attributes["onmouseover"] = script;
        public static void SetOnMouseOut(this HtmlControl control, string script) => control.Attributes["onmouseout"] = script;
        public static void SetClassName(WebControl control, string className) => control.CssClass = className;
    }

    /// <summary>An HTML table that renders the rows added to it.</summary>
    public class HtmlTableEx : HtmlTable
    {
    }

    /// <summary>A style element whose text is its inner HTML.</summary>
    public class HtmlStyleElement : HtmlGenericControl
    {
        public HtmlStyleElement() : base("style") { Attributes["type"] = "text/css"; }
    }

    /// <summary>A link element to a style sheet.</summary>
    public class HtmlLinkElement : HtmlLink
    {
        public string HRef { get => Href; set => Href = value; }

        public HtmlLinkElement()
        {
            Attributes["rel"] = "stylesheet";
            Attributes["type"] = "text/css";
        }
    }
}
