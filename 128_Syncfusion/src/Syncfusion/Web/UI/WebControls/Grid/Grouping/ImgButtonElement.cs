using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using Syncfusion.Collections.Web;
using Web = Syncfusion.Web.UI.WebControls;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Defines a Button Element Control that renders
	/// the HTML Button Element with an optional image.
	/// </summary>
    [ToolboxItem(false)]
    public class ImgButtonElement : WebControl
    {
        /// <summary>
        /// Text and Title must not be set to null, because rendering reads their Length.
        /// </summary>
        private string text = string.Empty;
        private string imgSrc;
        private string title = string.Empty;

        /// <summary>
        /// Gets/Sets the URL of the image displayed inside the Button.
        /// No image is rendered when this is null or empty.
        /// </summary>
        public string ImgSrc
        {
            get { return imgSrc; }
            set { imgSrc = value; }
        }

        /// <summary>
        /// Renders as an HTML button element, not an input.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Button; }
        }

        /// <summary>
        /// Gets/Sets the Title Text for the Button Control.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Button Text
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ImgSrc))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, imgSrc);
                // An empty alt marks the image as decorative next to the button text.
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            if (text.Length != 0)
                writer.Write(text);
            // Child controls render after the image and the text.
            base.RenderContents(writer);
        }

        /// <summary>
        /// Renders the Button with its title and click behaviour.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Attributes queued here go onto the button's begin tag, which base.RenderControl
            // writes next.
            if (Title.Length != 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, Title);
            }

            // Returning false keeps a click from submitting the form.
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return false;");

            if(this.BackColor != Color.Empty)
            {
                // With an explicit BackColor, removing the background image lets the color show.
                this.Style.Add(HtmlTextWriterStyle.BackgroundImage, "none");
            }
            base.RenderControl(writer);
        }
    }
}
