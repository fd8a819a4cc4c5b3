#region Imports

using System;
using System.Linq;
using Syncfusion.Grouping;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.GridHelperClasses;
using Syncfusion.Windows.Forms.PropertyGridView;
using Syncfusion.Windows.Forms.Tools;
using System.Web;
using System.Web.UI.Design;
using Syncfusion.DocIO.DLS;
using System.Web.UI.HtmlControls;
using Syncfusion.Pdf;

#endregion

namespace Syncfusion.Grouping
{
    #region Arguments
    /// <summary>
    /// EventArgument to provide HeaderFooter settings in exporting Word document
    /// </summary>
    public class DocHeaderFooterEventArgs : EventArgs
    {
        /// <summary>
        /// The header and footer may point to the same HeaderFooter instance, since the constructor
        /// assigns one argument to both fields.
        /// </summary>
        HeaderFooter header;
        HeaderFooter footer;

        /// <summary>
        /// Gets or Sets Page header
        /// </summary>
        /// <remarks>
        /// In WordDocument, header and footer settings basically refer to HeaderFooter objects. You can customize the header by the properties from HeaderFooter object such as FirstPageHeader,EvenHeader,OddHeader etc.
        /// </remarks>
        public HeaderFooter Header
        {
            // Returns the stored reference directly, so changes made through it act on that same
            // object rather than on a copy.
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// Gets or Sets Page footer
        /// </summary>
        /// <remarks>
        /// In WordDocument, header and footer settings basically refer to HeaderFooter objects. You can customize the footer by the properties from HeaderFooter object such as FirstPageFooter,EvenFooter,OddFooter etc.
        /// </remarks>
        public HeaderFooter Footer
        {
            // When the constructor's single argument was used, this returns the same object as
            // Header, so edits made through either property are visible through both.
            get { return footer; }
            set { footer = value; }
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="headerFooter">headerorfooter</param>
        public DocHeaderFooterEventArgs(HeaderFooter headerFooter)
        {
            // Both fields are given the same reference. Assign Header or Footer separately if the
            // two need to differ.
            header = headerFooter;
            footer = headerFooter;
        }
    }

    /// <summary>
    /// EventArgs to customize the exported WordDocument
    /// </summary>
    /// <remarks>
    /// Through OnExportWordEventArgs,you must be able to customize the appearance of WordDocument as per requirement
    /// </remarks>
    public class OnExportWordEventArgs : EventArgs
    {
        /// <summary>
        /// Initialize with an instance of WordDocument
        /// </summary>
        /// <param name="word">Worddocument</param>
        public OnExportWordEventArgs(WordDocument word)
        {
            // This keeps the reference to the document that was passed in, so handlers change that
            // document directly rather than a copy.
            this.word = word;
        }

        /// <summary>
        /// Gets and sets the WordDocument
        /// </summary>
        public WordDocument word { get; set; }
    }


    /// <summary>
    /// EventArgs to customize the exported WordDocument cells
    /// </summary>
    /// <remarks>
    /// Through OnExportWordEventArgs,you must be able to customize the the content of WordCell as per requirement
    /// </remarks>
    public class ExportingToWordEventArgs : EventArgs
    {
        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="Cell">WordCell</param>
        /// <param name="rowElem">Row Element</param>
        public ExportingToWordEventArgs(WTableCell Cell, Element rowElem)
        {
            // The cell reference is kept as given, so handler edits go straight into the exported
            // table. Replacing the property only changes what later readers of these event args
            // see.
            WordCell = Cell;
            // This holds the grid element for the row the cell belongs to. It lets a handler
            // adjust its formatting according to that row's kind or data.
            RowElement = rowElem;
        }

        /// <summary>
        /// Gets and Sets RowElement
        /// </summary>
        public Element RowElement { get; set; }

        /// <summary>
        /// Gets and sets WordCell
        /// </summary>
        public WTableCell WordCell { get; set; }
    }

    #endregion
}
