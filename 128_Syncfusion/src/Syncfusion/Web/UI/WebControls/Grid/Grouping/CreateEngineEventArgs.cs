using System;
using System.Web;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Represents the event data for the GridControl.CreateEngine event.
    /// </summary>
    public class CreateEngineEventArgs : EventArgs
    {
        private GridEngine engine;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEngineEventArgs"/> class.
        /// </summary>
        public CreateEngineEventArgs()
        {

        }

        /// <summary>
        /// Gets or sets a reference that holds a custom version of Grid Engine.
        /// </summary>
        /// <value>The grid engine.</value>
        public GridEngine GridEngine
        {
            get { return engine; }
            set { engine = value; }
        }
    }
}
