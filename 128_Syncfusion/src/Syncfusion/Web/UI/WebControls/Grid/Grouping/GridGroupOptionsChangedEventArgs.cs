namespace Syncfusion.Web.UI.WebControls.Grid.Grouping {
    using Syncfusion.ComponentModel;
    using Syncfusion.Styles;
    /// <summary>
    /// Represents the GridGroupOptionsChangedEventArgs
    /// </summary>
    public sealed class GridGroupOptionsChangedEventArgs : Syncfusion.ComponentModel.SyncfusionEventArgs {

        #region Fields

        /// <summary>
        /// No setters exist, so handlers can read these values but cannot replace them once the
        /// event is raised.
        /// </summary>
        private GridGroupOptionsStyleInfoIdentity identity;
        private GridGroupOptionsStyleInfo groupOptions;
        private StyleInfoProperty sip;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes the new instance of GridGroupOptionsChangedEventArgs
        /// </summary>
        /// <param name="identity">An instance of GridGroupOptionsStyleInfoIdentity</param>
        /// <param name="groupOptions">An instance of GridGroupOptionsStyleInfo</param>
        /// <param name="sip">An instance of StyleInfoProperty</param> 
        public GridGroupOptionsChangedEventArgs(GridGroupOptionsStyleInfoIdentity identity, GridGroupOptionsStyleInfo groupOptions, StyleInfoProperty sip) {
            // Arguments are stored as given, without null checks, so a null passed in comes back
            // through the matching property.
            this.identity = identity;
            this.groupOptions = groupOptions;
            this.sip = sip;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets GridGroupOptionsStyleInfoIdentity to which the event is applicable
        /// </summary>
        [TracePropertyAttribute(true)]
        public GridGroupOptionsStyleInfoIdentity Identity {
            get {

                return this.identity;
            }
        }

        /// <summary>
        /// Gets instance of GridGroupOptionsStyleInfo
        /// </summary>
        [TracePropertyAttribute(true)]
        public GridGroupOptionsStyleInfo GroupOptions {
            get {

                return this.groupOptions;
            }
        }

        /// <summary>
        /// Gets sip
        /// </summary>
        [TracePropertyAttribute(true)]
        public StyleInfoProperty Sip {
            get {

                return this.sip;
            }
        }

        #endregion Properties
    }
}
