/*
 * Holds the drawing surface, image origin and magnification for an image grid cell update, and
 * refuses a null Graphics when it is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    public class ImageGridCellUpdatingEventArgs : EventArgs
    {

        #region Fields
        
        private Graphics m_grfx;
        private PointF m_ptImageOrigin;
        private float m_fMagnification;
        
        #endregion

        public ImageGridCellUpdatingEventArgs(Graphics grfx, PointF ptOrigin, float fMagnification)
        {
            // Only grfx is checked, so ptOrigin and fMagnification are stored as given, including
            // a zero or negative magnification.
            if (grfx == null)
            {
                throw new ArgumentNullException("grfx", "Graphics could not be null!");
            }
            else
            {
                m_grfx = grfx;
                m_ptImageOrigin = ptOrigin;
                m_fMagnification = fMagnification;
            }
        }

        //Properties
        public System.Drawing.Graphics Graphics
        {
            // Returns the same Graphics object that was passed to the constructor.
            get { return m_grfx; }
        }

        public System.Drawing.PointF ImageOrigin
        {
            get { return m_ptImageOrigin; }
        }

        public float Magnification
        {
            get { return m_fMagnification; }
        }
        
    }
}
