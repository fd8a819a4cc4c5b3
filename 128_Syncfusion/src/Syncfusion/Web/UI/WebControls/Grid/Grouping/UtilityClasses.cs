#region Using directives

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;
using System.Drawing;

#endregion

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Image URL containder for all GridGroupingControl IMGs
    /// </summary>
    /// <exclude/>
    [ToolboxItem(false)]
    public class MemoryImageControl : WebControl
    {
        #region fields
        private Syncfusion.Web.UI.WebControls.Shared.ImageHolder imgHolder;
        GridImageSizeMode imSzMode;
        Control parentControl;
        System.Web.UI.WebControls.Image img;
        #endregion

        #region cTor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MemoryImageControl"/> class.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        /// <param name="img">The img.</param>
        /// <param name="page">The page.</param>
        public MemoryImageControl(Control parentControl, System.Drawing.Image img, Page page)
            : this(parentControl, img, Size.Empty, GridImageSizeMode.Default, page)
        {            
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MemoryImageControl"/> class.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        /// <param name="img">The img.</param>
        /// <param name="imgSize">Size of the img.</param>
        /// <param name="imSzMode">The im sz mode.</param>
        /// <param name="page">The page.</param>
        public MemoryImageControl(Control parentControl, System.Drawing.Image img, System.Drawing.Size imgSize, GridImageSizeMode imSzMode, Page page)
        {
            this.parentControl = parentControl;            
            imgHolder = new Syncfusion.Web.UI.WebControls.Shared.ImageHolder(img, imgSize, page, null);
            this.imSzMode = imSzMode;
            Init();
        }
        #endregion
        #region props
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public System.Web.UI.WebControls.Image Image
        {
            get { return img; }
        }
        #endregion
        #region implemantation
        /// <summary>
        /// Renders the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        protected override void Render(HtmlTextWriter output)
        {
        }
        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Init()
        {            
            // Every mode except CenterImage adds the image to the parent first and then sets its
            // URL, so the image fills the parent or keeps its natural size.
            if (imSzMode != GridImageSizeMode.CenterImage)
            {
                img = new System.Web.UI.WebControls.Image();                
                parentControl.Controls.Add(img);				                              
                img.ImageUrl = imgHolder.ImgSrc;
                img.EnableViewState = false;

                // Any mode other than Default and CenterImage stretches the image to 100% of the
                // parent in both directions.
                if (imSzMode != GridImageSizeMode.Default)
                {
                    img.Width = Unit.Percentage(100);
                    img.Height = Unit.Percentage(100);
                }
            }
            else
            {
                img = new System.Web.UI.WebControls.Image();
                img.ImageUrl = imgHolder.ImgSrc;
                // An empty size leaves width and height unset, so the browser uses the picture's
                // own dimensions.
                if (imgHolder.Size != Size.Empty)
                {
                    img.Width = imgHolder.Size.Width;
                    img.Height = imgHolder.Size.Height;
                }
                               
                parentControl.Controls.Add(img);
                // Always true here, because this branch is entered only for CenterImage.
                if (imSzMode == GridImageSizeMode.CenterImage)
                {
                    // Centering is applied only when the parent is a TableCell or a Panel; any
                    // other parent gets the image without alignment.
                    if (parentControl is TableCell)
                    {
                        TableCell cell = parentControl as TableCell;
                        cell.HorizontalAlign = HorizontalAlign.Center;
                        cell.VerticalAlign = VerticalAlign.Middle;
                    }
                    else if (parentControl is Panel)
                    {
                        Panel panel = parentControl as Panel;
                        panel.HorizontalAlign = HorizontalAlign.Center;
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Utility class of DerivedRadioButtonList
    /// </summary>
    /// <exclude/>
    [ToolboxItem(false)]
    public class DerivedRadioButtonList : RadioButtonList
    {
        #region c'tor
        /// <summary>
        /// Initializes a new instance of the <see cref="DerivedRadioButtonList"/> class.
        /// </summary>
        public DerivedRadioButtonList()
            : base()
        {
            // View state is off, so the selection is applied again from MySelectedValue on every
            // data binding instead of being restored.
            this.EnableViewState = false;
        }
        #endregion
        #region fields
        /// <summary>
        /// My selected value
        /// </summary>
        public string MySelectedValue;
        #endregion

        #region implementation

        /// <summary>
        /// Raises the <see cref="M:DataBinding"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:EventArgs"></see> that contains the event data.</param>
        protected override void OnDataBinding(EventArgs e)
        {
            // Items exist only after the base binding fills them, so the preselection has to run
            // after it.
            base.OnDataBinding(e);
            ParseAndSelectValue();
        }

        private void ParseAndSelectValue()
        {
            // A null value or a value with no matching item selects nothing and leaves the current
            // selection unchanged.
            if (MySelectedValue != null)
            {
                ListItem li = this.Items.FindByValue(MySelectedValue);
                if (li != null)
                {
                    li.Selected = true;
                }
            }
        }
       #endregion
    }
}
