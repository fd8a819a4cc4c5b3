using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Syncfusion.Web.UI.WebControls
{
    /// <summary>
    /// Arguments raised once per exported cell, pairing the PDF cell with the grid element it came
    /// from, so handlers can change the cell based on its source row.
    /// </summary>
    public class ExportingToPdfEventArgs : EventArgs
    {
        public ExportingToPdfEventArgs(Pdf.Grid.PdfGridCell Cell,Grouping.Element rowElem)
        {
            this.PdfGridCell = Cell;
            // RowElement and PdfGridCell have public setters, so a handler may replace either one;
            // later steps then see the replaced values.
            this.RowElement = rowElem;
        }
        public Grouping.Element RowElement { get; set; }
        public Pdf.Grid.PdfGridCell PdfGridCell { get; set; }
    }
    /// <summary>
    /// Carries the finished PDF document so handlers can change it before it is sent.
    /// </summary>
    public class OnExportPDFEventArgs : EventArgs
    {
        public OnExportPDFEventArgs(Pdf.PdfDocument pdfdoc)
        {
            this.pdfdoc = pdfdoc;
        }
        public Pdf.PdfDocument pdfdoc { get; set; }
    }
    
   /// <summary>
    /// Pdf Header and Footer Event Arguments
    /// </summary>
    public class PDFHeaderFooterEventArgs : EventArgs
    {
        /// <summary>
        /// Set only through the constructor or the property; handlers replace the template by
        /// assigning HeaderFooterTemplate.
        /// </summary>
        private Pdf.PdfPageTemplateElement headerFooterTemplate;
        /// <summary>
        /// This property used to get and set Header and Footer Template.
        /// </summary>
        public Pdf.PdfPageTemplateElement HeaderFooterTemplate 
        {
            get 
            {
                return this.headerFooterTemplate; 
            }
            set 
            {
                this.headerFooterTemplate = value;
            }
        }
        /// <summary>
        /// Initialize the new instance for PDFHeaderFooterEventArgs Class.
        /// </summary>
        /// <param name="HeaderFooterTemplate">
        ///     The page template element.         
        /// </param>
        public PDFHeaderFooterEventArgs( Pdf.PdfPageTemplateElement HeaderFooterTemplate)
        {
            this.headerFooterTemplate = HeaderFooterTemplate;
        }

    }
}
