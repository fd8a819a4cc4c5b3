/*
 * Renders a grid pager's First, Previous, Next and Last buttons and turns a click on one of them
 * into a new start row for the pager. PopulateGridPagers stores the current start row, page size
 * and total row count in fields, then builds the buttons into the container. Those stored values
 * decide which buttons are enabled, and HandleEvent reads them again, so a click computes its
 * target from the paging state of the last PopulateGridPagers call. Each button carries its
 * command name, with the field index as its command argument. HandleEvent switches on the command
 * name, calls Pager.SetPagingParameters and then raises Pager.OnGridPagerItemClick. Appearance
 * settings live in view state, and each setter calls OnItemChanged only when the value differs
 * from the current one.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Globalization;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Defines the NextPreviousGridPagerItem class.
    /// </summary>
    public class NextPreviousGridPagerItem : GridPagerItem
    {
        /// <summary>
        /// Row at which the current page starts; PopulateGridPagers is the only method that sets
        /// it, and HandleEvent and EnablePreviousPage read it.
        /// </summary>
        private int _startRowIndex;
        /// <summary>
        /// Rows per page as passed to PopulateGridPagers; only EnableNextPage reads it, while
        /// HandleEvent steps by Pager.PageSize instead.
        /// </summary>
        private int _maximumRows;
        /// <summary>
        /// Total rows across all pages; it bounds the Next and Last targets in HandleEvent and the
        /// EnableNextPage test.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// This method used to get URL.
        /// </summary>
        public string FirstPageImageUrl
        {
            get
            {
                // A key that was never set reads as String.Empty rather than null; the other text
                // and URL properties below follow the same pattern.
                object obj = ViewState["FirstPageImageUrl"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                // Writing only on a real change keeps view state untouched and OnItemChanged
                // silent when the same value is assigned again.
                if (value != this.FirstPageImageUrl)
                {
                    ViewState["FirstPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get FirstPageText.
        /// </summary>
        public string FirstPageText
        {
            get
            {
                object obj = ViewState["FirstPageText"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.FirstPageText)
                {
                    ViewState["FirstPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get LastPageImageUrl.
        /// </summary>
        public string LastPageImageUrl
        {
            get
            {
                object obj = ViewState["LastPageImageUrl"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.LastPageImageUrl)
                {
                    ViewState["LastPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get LastPageText.
        /// </summary>
        public string LastPageText
        {
            get
            {
                object obj = ViewState["LastPageText"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.LastPageText)
                {
                    ViewState["LastPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get NextPageImageUrl.
        /// </summary>
        public string NextPageImageUrl
        {
            get
            {
                object obj = ViewState["NextPageImageUrl"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.NextPageImageUrl)
                {
                    ViewState["NextPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get NextPageText.
        /// </summary>
        public string NextPageText
        {
            get
            {
                object obj = ViewState["NextPageText"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.NextPageText)
                {
                    ViewState["NextPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get PreviousPageImageUrl.
        /// </summary>
        public string PreviousPageImageUrl
        {
            get
            {
                object obj = ViewState["PreviousPageImageUrl"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.PreviousPageImageUrl)
                {
                    ViewState["PreviousPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get PreviousPageText.
        /// </summary>
        public string PreviousPageText
        {
            get
            {
                object obj = ViewState["PreviousPageText"];
                if (obj == null)
                {
                    return String.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }
            set
            {
                if (value != this.PreviousPageText)
                {
                    ViewState["PreviousPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get ShowFirstPageButton.
        /// </summary>
        public bool ShowFirstPageButton
        {
            get
            {
                object obj = ViewState["ShowFirstPageButton"];
                // A missing view-state entry reads as false, and all four Show...Button properties
                // default this way, so no navigation button renders until one is switched on.
                return (obj != null) ? (bool)obj : false;
            }
            set
            {
                if (value != this.ShowFirstPageButton)
                {
                    ViewState["ShowFirstPageButton"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get ShowLastPageButton.
        /// </summary>
        public bool ShowLastPageButton
        {
            get
            {
                object obj = ViewState["ShowLastPageButton"];
                return (obj != null) ? (bool)obj : false;
            }
            set
            {
                if (value != this.ShowLastPageButton)
                {
                    ViewState["ShowLastPageButton"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get ShowNextPageButton.
        /// </summary>
        public bool ShowNextPageButton
        {
            get
            {
                object obj = ViewState["ShowNextPageButton"];
                return (obj != null) ? (bool)obj : false;
            }
            set
            {
                if (value != this.ShowNextPageButton)
                {
                    ViewState["ShowNextPageButton"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get ShowPreviousPageButton.
        /// </summary>
        public bool ShowPreviousPageButton
        {
            get
            {
                object obj = ViewState["ShowPreviousPageButton"];
                return (obj != null) ? (bool)obj : false;
            }
            set
            {
                if (value != this.ShowPreviousPageButton)
                {
                    ViewState["ShowPreviousPageButton"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get ButtonType.
        /// </summary>
        public ButtonType ButtonType
        {
            get
            {
                object obj = ViewState["ButtonType"];
                // With no stored value the buttons render as links, and CreateControl treats a
                // link with empty text as an icon-style button.
                return (obj == null) ? ButtonType.Link : (ButtonType)obj;
            }
            set
            {
                // Accepts only the numeric range 0 to 2, which covers the Button, Image and Link
                // members; any other cast integer throws before view state is touched.
                if ((int)value < 0 || (int)value > 2)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value != this.ButtonType)
                {
                    ViewState["ButtonType"] = value;
                    this.OnItemChanged();
                }
            }
        }

        // <summary>
        // Gets a value indicating whether the EnableNextPage instance.
        // </summary>
        private bool EnableNextPage
        {
            get
            {
                // True while rows remain after the current page. Example: start 20, page size 10,
                // total 30 gives 30 < 30, false, so Next and Last render disabled on the final
                // page; start 10 gives 20 < 30, true.
                return _startRowIndex + _maximumRows < _totalRowCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the EnablePreviousPage instance.
        /// </summary>
        private bool EnablePreviousPage
        {
            get
            {
                // Any start after row 0 enables Previous and First; at row 0 both render disabled.
                return _startRowIndex > 0;
            }
        }

        /// <summary>
        /// This method used to initial methods and ties.
        /// </summary>
        public NextPreviousGridPagerItem()
        {
        }

        /// <summary>
        /// This event is raised when a GridPagerItem
        /// is clicked.
        /// </summary>
        /// <param name="args">the args.</param>
        public override void HandleEvent(CommandEventArgs args)
        {
            GridPagerClickEventArgs newArgs = null;
            // A null command name, or one that no case below matches, leaves newArgs null, so the
            // paging is not changed and no click is reported.
            if (args.CommandName != null)
            {
                switch (args.CommandName)
                {
                    case "Prev":
                        {
                            // Steps back one Pager.PageSize from the stored start and clamps at 0.
                            // Example: start 5, page size 10 gives -5, clamped to 0.
                            int num = _startRowIndex - Pager.PageSize;
                            if (num < 0)
                            {
                                num = 0;
                            }
                            Pager.SetPagingParameters(num, Pager.PageSize, true);
                            // The event args carry the new start row together with
                            // Pager.MaximumRows and Pager.TotalRowCount, read after
                            // SetPagingParameters has been called.
                            newArgs = new GridPagerClickEventArgs(num, Pager.MaximumRows, Pager.TotalRowCount, args.CommandName);
                            break;
                        }
                    case "Next":
                        {
                            // Steps forward one page; if that passes the total, the start is
                            // pulled back one page size from the end. Example: start 25, page size
                            // 10, total 30 gives 35, reset to 20.
                            int i = _startRowIndex + Pager.PageSize;
                            if (i > _totalRowCount)
                            {
                                i = _totalRowCount - Pager.PageSize;
                            }
                            Pager.SetPagingParameters(i, Pager.PageSize, true);
                            newArgs = new GridPagerClickEventArgs(i, Pager.MaximumRows, Pager.TotalRowCount, args.CommandName);
                            break;
                        }
                    case "First":
                        {
                            // First always jumps to row 0, whatever the stored start.
                            Pager.SetPagingParameters(0, Pager.PageSize, true);
                            newArgs = new GridPagerClickEventArgs(0, Pager.MaximumRows, Pager.TotalRowCount, args.CommandName);
                            break;
                        }
                    case "Last":
                        {
                            // With a remainder the last page is the partial one; otherwise it is
                            // the final full page. Example: total 95, page size 10 gives rem 5 and
                            // start 90; total 100 gives rem 0 and start 90. A page size of 0 makes
                            // % throw DivideByZeroException.
                            int rem = _totalRowCount % Pager.PageSize;
                            int j;
                            if (rem == 0)
                            {
                                j = _totalRowCount - Pager.PageSize;
                            }
                            else
                            {
                                j = _totalRowCount - rem;
                            }
                            Pager.SetPagingParameters(j, Pager.PageSize, true);
                            newArgs = new GridPagerClickEventArgs(j, Pager.MaximumRows, Pager.TotalRowCount, args.CommandName);
                            break;
                        }
                }
            }

            if (newArgs != null)
            {
                // The click is reported to the pager only after its paging parameters have been
                // set.
                Pager.OnGridPagerItemClick(newArgs);
            }
        }

        /// <summary>
        /// This method used to populate pagers.
        /// </summary>
        /// <param name="container">the container.</param>
        /// <param name="startRowIndex">start row index.</param>
        /// <param name="maximumRows">maximum row.</param>
        /// <param name="totalRowCount">total row count.</param>
        /// <param name="fieldIndex">field index.</param>
        public override void PopulateGridPagers(GridPagerItemContainer container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
        {
            // The three fields must be set before CreateGridPagers runs, because the enable tests
            // read them while the buttons are built, and HandleEvent reads them on a later click.
            _startRowIndex = startRowIndex;
            _maximumRows = maximumRows;
            _totalRowCount = totalRowCount;
            CreateGridPagers(container, fieldIndex);
        }

        /// <summary>
        /// This method used to initial other item.
        /// </summary>
        /// <param name="other">other object.</param>
        protected override void InitializeOn(GridPagerItem other)
        {
            ((NextPreviousGridPagerItem)other).FirstPageImageUrl = FirstPageImageUrl;
            ((NextPreviousGridPagerItem)other).FirstPageText = FirstPageText;
            ((NextPreviousGridPagerItem)other).LastPageImageUrl = LastPageImageUrl;
            ((NextPreviousGridPagerItem)other).LastPageText = LastPageText;
            ((NextPreviousGridPagerItem)other).NextPageImageUrl = NextPageImageUrl;
            ((NextPreviousGridPagerItem)other).NextPageText = NextPageText;
            ((NextPreviousGridPagerItem)other).PreviousPageImageUrl = PreviousPageImageUrl;
            ((NextPreviousGridPagerItem)other).PreviousPageText = PreviousPageText;
            ((NextPreviousGridPagerItem)other).ShowFirstPageButton = ShowFirstPageButton;
            ((NextPreviousGridPagerItem)other).ShowLastPageButton = ShowLastPageButton;
            ((NextPreviousGridPagerItem)other).ShowNextPageButton = ShowNextPageButton;
            ((NextPreviousGridPagerItem)other).ShowPreviousPageButton = ShowPreviousPageButton;
            // The base settings are copied after this class's own settings; each cast above
            // assumes other is a NextPreviousGridPagerItem and throws InvalidCastException if it
            // is not.
            base.InitializeOn(other);
        }

        /// <summary>
        /// This method used to create pager item.
        /// </summary>
        /// <returns>GridPagerITem object.</returns>
        protected override GridPagerItem CreatePagerItem()
        {
            // Returns a new item of this same type, onto which InitializeOn can copy this item's
            // settings.
            return new NextPreviousGridPagerItem();
        }

        private void CreateGridPagers(GridPagerItemContainer container, int fieldIndex)
        {
            // Buttons are added in the order First, Previous, Next, Last, each followed by a
            // non-breaking space. First shares the Previous enable test and Last shares the Next
            // test, so at row 0 First and Previous are both disabled.
            if (ShowFirstPageButton)
            {
                container.Controls.Add(CreateControl("First", FirstPageText, fieldIndex, FirstPageImageUrl, EnablePreviousPage));
                container.Controls.Add(new LiteralControl("&nbsp;"));
            }
            if (ShowPreviousPageButton)
            {
                container.Controls.Add(CreateControl("Prev", PreviousPageText, fieldIndex, PreviousPageImageUrl, EnablePreviousPage));
                container.Controls.Add(new LiteralControl("&nbsp;"));
            }
            if (ShowNextPageButton)
            {
                container.Controls.Add(CreateControl("Next", NextPageText, fieldIndex, NextPageImageUrl, EnableNextPage));
                container.Controls.Add(new LiteralControl("&nbsp;"));
            }
            if (ShowLastPageButton)
            {
                container.Controls.Add(CreateControl("Last", LastPageText, fieldIndex, LastPageImageUrl, EnableNextPage));
                container.Controls.Add(new LiteralControl("&nbsp;"));
            }
        }

        private Control CreateControl(string commandName, string text, int fieldIndex, string imageUrl, bool enabled)
        {
            IButtonControl buttonControl;
            // Empty text with link buttons produces an icon-style link: its CSS class names the
            // command, its tooltip comes from the pager's localization, and its visible text is a
            // non-breaking space.
            if (text == "" && ButtonType == ButtonType.Link)
            {
                buttonControl = new LinkButton();
                switch (commandName)
                {
                    case "First":
                        ((LinkButton)buttonControl).CssClass = "FirstItem";
                        ((LinkButton)buttonControl).ToolTip = Pager.Localization.PagerFirst;
                        break;
                    case "Next":
                        ((LinkButton)buttonControl).CssClass = "NextItem";
                        ((LinkButton)buttonControl).ToolTip = Pager.Localization.PagerNext;
                        break;
                    case "Prev":
                        ((LinkButton)buttonControl).CssClass = "PrevItem";
                        ((LinkButton)buttonControl).ToolTip = Pager.Localization.PagerPrevious;
                        break;
                    case "Last":
                        ((LinkButton)buttonControl).CssClass = "LastItem";
                        ((LinkButton)buttonControl).ToolTip = Pager.Localization.PagerLast;
                        break;
                }
                buttonControl.Text = "&nbsp;";
                // A disabled icon link gets Disabled appended to its class, for example
                // FirstItemDisabled, plus a client click handler that returns false so the browser
                // does not post back. It returns before any command name or argument is set.
                if (!enabled || !Pager.Enabled)
                {
                    ((LinkButton)buttonControl).CssClass += "Disabled";
                    ((LinkButton)buttonControl).OnClientClick = "return false";
                    return buttonControl as Control;
                }
            }
            else
            {
                // Outside the icon case a disabled button becomes a plain label with no command,
                // so clicking it cannot reach HandleEvent.
                if (!enabled)
                {
                    return new Label
                    {
                      Text = text,
                      CssClass = PagerConstants.NextPrevItemDisabledSkin
                    };
                }
                switch (ButtonType)
                {
                    case ButtonType.Button:
                        // enabled is always true here because the disabled case returned above; a
                        // disabled pager is handled separately, through the Disabled class suffix
                        // and the client-side return false.
                        buttonControl = new Button();
                        ((Button)buttonControl).Enabled = enabled;
                        ((Button)buttonControl).CssClass = PagerConstants.NextPrevItemSkin;
                        if (!Pager.Enabled)
                        {
                            ((Button)buttonControl).CssClass = ((Button)buttonControl).CssClass + "Disabled";
                            ((Button)buttonControl).OnClientClick = "return false";
                        }
                        break;
                    // The alternate text is the HTML-decoded text, so an HTML entity in the
                    // configured text shows up as its character.
                    case ButtonType.Image:
                        buttonControl = new ImageButton();
                        ((ImageButton)buttonControl).Enabled = enabled;
                        ((ImageButton)buttonControl).ImageUrl = imageUrl;
                        ((ImageButton)buttonControl).AlternateText = System.Web.HttpUtility.HtmlDecode(text);
                        ((ImageButton)buttonControl).CssClass = PagerConstants.NextPrevItemSkin;
                        if (!Pager.Enabled)
                        {
                            ((ImageButton)buttonControl).CssClass += "Disabled";
                            ((ImageButton)buttonControl).OnClientClick = "return false";
                        }
                        break;
                    default:
                        // Reached for links with non-empty text.
                        buttonControl = new LinkButton();
                        ((LinkButton)buttonControl).Enabled = enabled;
                        ((LinkButton)buttonControl).CssClass = PagerConstants.NextPrevItemSkin;
                        break;
                }
                // The button, image and text-link branches all show the caller's text.
                buttonControl.Text = text;
            }
            buttonControl.CommandName = commandName;
            // The field index is written with the invariant culture so the argument does not
            // depend on the current culture; HandleEvent itself switches only on CommandName.
            buttonControl.CommandArgument = fieldIndex.ToString(CultureInfo.InvariantCulture);
            return buttonControl as Control;
        }
    }
}
