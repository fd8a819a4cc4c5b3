using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Diagram;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// PaletteItem
    /// </summary>
    [Serializable()]
    public class PaletteItem
    {
        SymbolPalette m_spPalette;
        /// <summary>
        /// Starts empty so it matches the DefaultValue of "" and is not persisted until set.
        /// </summary>
        string m_sPaletteUrl = string.Empty;
        bool m_bExpanded;
        /// <summary>
        /// EDP palette URL or virtual path.
        /// </summary>
        [Browsable(true)]
        [Editor("Syncfusion.Web.UI.WebControls.Diagram.EDPUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string PaletteUrl
        {
            get { return m_sPaletteUrl; }
            set
            {
                // Changing the URL raises no event; only Expanded notifies listeners.
                if (m_sPaletteUrl != value)
                {
                    m_sPaletteUrl = value;
                }
            }
        }

        /// <summary>
        /// SymbolPalette
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        public SymbolPalette Palette
        {
            get { return m_spPalette; }
            set 
            {
                if (m_spPalette != value)
                {
                    m_spPalette = value;
                }
            }
        }

        /// <summary>
        /// Expanded
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Gets or sets expanded mode for current Palette.")]
        public bool Expanded
        {
            get { return m_bExpanded; }
            set
            {
                // The event is raised only on a real change, so setting the current value does
                // nothing. This stops the collection's collapse pass from cascading through items
                // that are already collapsed.
                if (m_bExpanded != value)
                {
                    m_bExpanded = value;
                    // do not check for recursive recall - the code handles it properly
                    if (PropertyChanged != null)
                    {
                        // PaletteItemCollection attaches this handler. With ExpandSingleGroup on,
                        // expanding one item collapses the others.
                        PropertyChanged(this, new PaletteItemEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event ExpandProperyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Class creator.
        /// </summary>
        public PaletteItem()
            : base()
        {
        }

        /// <summary>
        /// Class creator.
        /// </summary>
        /// <param name="sPaletteUrl">
        /// EDP palette URL or virtual path.
        /// </param>
        public PaletteItem(string sPaletteUrl)
            : base()
        {
            m_sPaletteUrl = sPaletteUrl;
        }

        /// <summary>
        /// Class creator.
        /// </summary>
        /// <param name="spPalette">
        /// SymbolPalette.
        /// </param>
        public PaletteItem(SymbolPalette spPalette) : base()
        {
            m_spPalette = spPalette;
        }

        /// <summary>
        /// Class creator.
        /// </summary>
        /// <param name="sPaletteUrl">
        /// EDP palette URL or virtual path.
        /// </param>
        /// <param name="spPalette">
        /// Diagram SymbolPalette.
        /// </param>
        public PaletteItem(string sPaletteUrl, SymbolPalette spPalette)
            : base()
        {
            m_sPaletteUrl = sPaletteUrl;
            m_spPalette = spPalette;
        }

        /// <summary>
        /// Overriden. Returns string reprentation of current object.
        /// </summary>
        /// <returns>
        /// ToString.
        /// </returns>
        public override string ToString()
        {
            // The value is constant, so every item shows the same label wherever ToString is used.
            return "PaletteItem";
        }

    }

    /// <summary>
    /// Event data which is used in PaletteItem events.
    /// </summary>
    [Description("Event data which is used in PaletteItem events.")]
    public class PaletteItemEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PaletteItemEventArgs() : base()
        {
        }
    }

}

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// PaletteGroupBar's items collection.
    /// </summary>
    [Serializable()]
    [Description("PaletteGroupBar's items collection.")]
    public class PaletteItemCollection : CollectionBase
    {
        /// <summary>
        /// Indexer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        public PaletteItem this[int index]
        {
            get { return ((PaletteItem)List[index]); }
            set
            {
                // OnValidate runs on this assignment, so a value that is not exactly a PaletteItem
                // is rejected before the handlers are swapped.
                PaletteItem oldItem = (PaletteItem)List[index];
                List[index] = value;
                // The expand handler moves from the replaced item to the new one, so the old item
                // no longer drives collapsing here.
                oldItem.PropertyChanged -= new ExpandProperyChangedEventHandler(OnItemExpandProperyChanged);
                value.PropertyChanged += new ExpandProperyChangedEventHandler(OnItemExpandProperyChanged);
            }
        }

        #region data

        /// <summary>
        /// Single-group mode is on by default.
        /// </summary>
        bool m_bExpandSingleGroup = true;
        bool firstChange = true;
        public bool ExpandSingleGroup
        {
            get
            {
                return m_bExpandSingleGroup;
            }
            set
            {
                if (m_bExpandSingleGroup != value)
                {
                    m_bExpandSingleGroup = value;
                    // Turning single-group mode on collapses every item, including the one that
                    // was open. Turning it off leaves the expand states as they are.
                    if (m_bExpandSingleGroup)
                    {
                        foreach (PaletteItem item in List)
                        {
                            // Each collapse that changes state raises PropertyChanged back into
                            // OnItemExpandProperyChanged.
                            item.Expanded = false;
                        }
                    }
                }
            }
        }

        #endregion // data

        /// <summary>
        /// Add a new PaletteItem object in the collections.
        /// </summary>
        /// <param name="value">
        /// The PaletteItem to add.
        /// </param>
        /// <returns>
        /// The index at which the value been added in the collection.
        /// </returns>
        public int Add(PaletteItem value)
        {
            // Every item added through Add, Insert or the indexer gets the expand handler.
            value.PropertyChanged += new ExpandProperyChangedEventHandler(OnItemExpandProperyChanged);
            return (List.Add(value));
        }

        /// <summary>
        /// Get the index of the specified Palette.
        /// </summary>
        /// <param name="value">
        /// The PaletteItem whose index is needed.
        /// </param>
        /// <returns>
        /// Index of the specified PaletteItem.
        /// </returns>
        public int IndexOf(PaletteItem value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// To insert a new item in the collection at a specified index.
        /// </summary>
        /// <param name="index">
        /// The index at which the new PaletteItem will be inserted.
        /// </param>
        /// <param name="value">
        /// The PaletteItem to be added.
        /// </param>
        public void Insert(int index, PaletteItem value)
        {
            value.PropertyChanged += new ExpandProperyChangedEventHandler(OnItemExpandProperyChanged);
            List.Insert(index, value);
        }

        /// <summary>
        /// Remove the specified PaletteItem item from the collection.
        /// </summary>
        /// <param name="value">
        /// PaletteItem that needs to be removed.
        /// </param>
        public void Remove(PaletteItem value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether the specified item is the current collection.
        /// </summary>
        /// <param name="value">
        /// PaletteItem.
        /// </param>
        /// <returns>
        /// True/false.
        /// </returns>
        public bool Contains(PaletteItem value)
        {
            return (List.Contains(value));
        }

        #region event handlers
        private void OnItemExpandProperyChanged(object sender, PaletteItemEventArgs e)
        {
            // firstChange blocks re-entry. Collapsing other items raises this handler again, and
            // those nested calls skip the loop.
            if (m_bExpandSingleGroup && firstChange)
            {
                foreach (PaletteItem item in List)
                {
                    // Equals is not overridden on PaletteItem, so this compares references and
                    // skips only the sender.
                    if (!item.Equals(sender))
                    {
                        // This is set before each collapse because the nested call resets it to
                        // true at its end.
                        firstChange = false;
                        // The handler also runs when the sender itself collapses; the other items
                        // are then usually already collapsed, so setting them does nothing.
                        item.Expanded = false;
                    }
                }
            }
            // The flag is reset so the next change made from outside is handled again.
            firstChange = true;
        }

        /// <summary>
        /// OnInsert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsert(int index, object value)
        {
        }
        /// <summary>
        /// OnRemove
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemove(int index, object value)
        {
        }
        /// <summary>
        /// OnSet
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
        }
        /// <summary>
        /// OnValidate
        /// </summary>
        /// <param name="value"></param>
        protected override void OnValidate(object value)
        {
            // This is an exact type check, so classes derived from PaletteItem are rejected too.
            if (value.GetType() != typeof(PaletteItem))
            {
                throw new ArgumentException("Value must be of type PaletteItem.", "value");
            }
        }        
        #endregion // event handlers
    }
}
