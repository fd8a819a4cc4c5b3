/*
 * Keeps a group of properties in its own StateBag and takes part in ASP.NET view state through
 * IStateManager. Tracking starts in both constructors, so later value changes are recorded and
 * included in saved state. Loading non-null saved state tells the owner through
 * OnPropertiesCollectionChanged, so the owner can react to restored values.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PropertiesCollection : Syncfusion.Design.ShouldSerializeBasedPersisterType, IStateManager
    {
        #region Fields
        private IPropertiesCollectionOwner owner;
        private StateBag       stateBag;
        private bool            tracking;
        /// <summary>
        /// Set only by the second constructor; otherwise it stays null.
        /// </summary>
        GridLocalizationStrings localizedstring;

        #endregion
        #region Constructors
        internal PropertiesCollection(IPropertiesCollectionOwner owner)
        {
            this.owner             = owner;
            // The StateBag belongs to this instance, and subclasses read and write values through
            // ViewState.
            this.stateBag           = new StateBag();
            ((IStateManager)this).TrackViewState();
        }

        internal PropertiesCollection(IPropertiesCollectionOwner owner, GridLocalizationStrings localizedstring)
        {
            this.owner = owner;
            this.localizedstring = localizedstring;
            this.stateBag = new StateBag();
            ((IStateManager)this).TrackViewState();
        }




        #endregion 
        #region Properties
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return tracking;
            }
        }

        internal IPropertiesCollectionOwner   Owner
        {
            get
            {
                return this.owner;
            }
        }

        internal GridLocalizationStrings localizedstrings
        {
            get
            {
                return this.localizedstring;
            }
        }

        protected StateBag ViewState
        {
            get
            {
                return stateBag;
            }
        }


        #endregion
        #region Methods
        void IStateManager.LoadViewState(object savedState)
        {
            // A null saved state leaves values unchanged and does not notify the owner.
            if (savedState != null) 
            {
                (ViewState as IStateManager).LoadViewState(savedState);
                // The owner is told only after the bag has been restored, so it sees the loaded
                // values.
                Changed();
            }
        }

        object IStateManager.SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            // Sets the flag and then starts tracking on the bag, so both report tracking from this
            // point on.
            tracking = true;
            ((IStateManager)ViewState).TrackViewState();
        }

        #endregion
        #region Events
        protected void Changed()
        {
            // Without an owner, changes are not reported.
            if (Owner != null)
            {
                Owner.OnPropertiesCollectionChanged();
            }
        }
        #endregion
    }
}
