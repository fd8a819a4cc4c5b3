using System;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// This class will count all possible events appeared in palette.
    /// </summary>
    [Syncfusion.Documentation.DocumentationExclude]
    public class PalettePostbackEventsType
    {
        /// <summary>
        /// The node click event marker.
        /// </summary>
        public const string NodeClickMarker = "NodeClick";

        /// <summary>
        /// The node drag and drop event marker.
        /// </summary>
        public const string NodeChangePositionMarker = "NodeChangePosition";
    }

    /// <summary>
    /// Represents the event data for any event raised by the <see cref="PaletteGroupBar"/> control.
    /// </summary>
    public class PaletteGroupBarEventArgs : EventArgs
    {
        /// <summary>
        /// Represents the <see cref="PaletteGroupBar"/> object that raised the event.
        /// </summary>
        protected PaletteGroupBar m_oPaletteGroupBar;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteGroupBarEventArgs"/> class with a specified <see cref="PaletteGroupBar"/> object the event was raised by.
        /// </summary>
        public PaletteGroupBarEventArgs(PaletteGroupBar oPaletteGroupBar)
        {
            m_oPaletteGroupBar = oPaletteGroupBar;
        }

        /// <summary>
        /// Gets <see cref="PaletteGroupBar"/> object that raised the event.
        /// </summary>
        public PaletteGroupBar PaletteGroupBar
        {
            get { return m_oPaletteGroupBar; }
        }
    }

    /// <summary>
    /// Represents the event data for palette node events.
    /// </summary>
    public class PaletteNodeEventArgs : PaletteGroupBarEventArgs
    {
        /// <summary>
        /// ID of the palette.
        /// </summary>
        protected int m_nPaletteID;

        /// <summary>
        /// ID of the Node.
        /// </summary>
        protected int m_nNodeID;

        /// <summary>
        /// Creates a new instance of PaletteNodeEventArgs.
        /// </summary>
        public PaletteNodeEventArgs(PaletteGroupBar oPaletteGroupBar, int nPaletteID, int nNodeID) :
            base(oPaletteGroupBar)
        {
            m_nPaletteID = nPaletteID;
            m_nNodeID = nNodeID;
        }

        /// <summary>
        /// Gets ID of the palette.
        /// </summary>
        public int PaletteID
        {
            get { return m_nPaletteID; }
        }

        /// <summary>
        /// Gets ID of the Node.
        /// </summary>
        public int NodeID
        {
            get { return m_nNodeID; }
        }

        /// <summary>
        /// Gets SymbolPalette in the current PaletteGroupBar.
        /// </summary>
        public Syncfusion.Windows.Forms.Diagram.SymbolPalette SymbolPalette
        {
            // Looked up on every access, so an index that is out of range throws here and not when
            // the event args are built.
            get { return this.PaletteGroupBar.Palettes[m_nPaletteID].Palette; }
        }

        /// <summary>
        /// Gets Node in SymbolPalette.
        /// </summary>
        public Syncfusion.Windows.Forms.Diagram.Node Node
        {
            // Resolves PaletteID first and then NodeID within that palette. Either index out of
            // range throws.
            get { return this.PaletteGroupBar.Palettes[m_nPaletteID].Palette.Nodes[m_nNodeID]; }
        }
    }

    /// <summary>
    /// Represents the event data for palette node change events.
    /// </summary>
    public class PaletteNodeChangeEventArgs : PaletteNodeEventArgs
    {
        /// <summary>
        /// ID of Palette node change.
        /// </summary>
        protected int m_nNodeChangeID;

        /// <summary>
        /// Creates a new instance of PaletteNodeChangeEventArgs.
        /// </summary>
        public PaletteNodeChangeEventArgs(PaletteGroupBar oPaletteGroupBar, int nPaletteID, int nNodeID, int nNodeChangeID) :
            base(oPaletteGroupBar, nPaletteID, nNodeID)
        {
            this.m_nNodeChangeID = nNodeChangeID;
        }

        /// <summary>
        /// Gets ID of Palette node change.
        /// </summary>
        public int NodeChangeID
        {
            get { return m_nNodeChangeID; }
        }

        /// <summary>
        /// Gets changed node in SymbolPalette.
        /// </summary>
        public Syncfusion.Windows.Forms.Diagram.Node ChangeNode
        {
            // Uses PaletteID together with NodeChangeID, so the changed node is looked up in the
            // same palette as the source node.
            get { return this.PaletteGroupBar.Palettes[m_nPaletteID].Palette.Nodes[m_nNodeChangeID]; }
        }
    }

}
