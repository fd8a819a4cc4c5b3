using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// This class implements ITemplate interface.
    /// </summary>
   public class PagerITemplate : ITemplate, INamingContainer
    {
        #region Declaration

        /// <summary>
        /// One control instance is shared by every instantiation of this template.
        /// </summary>
        private Control m_ctrlChildControl;

        #endregion

        #region Class Constuctor
        /// <summary>
        /// This class is used to initialize class member variable
        /// </summary>
        /// <param name="ctrlChildControl"></param>
        public PagerITemplate(Control ctrlChildControl)
        {
            this.m_ctrlChildControl = ctrlChildControl;
        }

        #endregion

        #region ITemplate Methods

        ///All description available in the base class

        public void InstantiateIn(Control container)
        {
            // Adding the same instance again moves it from its previous parent, because a control
            // can only have one parent at a time.
            container.Controls.Add(this.m_ctrlChildControl);
        }

        #endregion
    }
}
