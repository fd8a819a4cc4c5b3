namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
    using Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers;

    /// <summary>
    /// Default Visual Designer for the GridPager.
    /// </summary>
    public class GridPagerDesigner : System.Web.UI.Design.ControlDesigner
    {
        #region Private Variables
        //Variable to hold the DesignerActionLists. 
        private System.ComponentModel.Design.DesignerActionListCollection m_ActionLists;
        #endregion


        #region Override Methods

        /// <summary>
        /// Method to create a DesignerActionLists for the GridPager.
        /// </summary>
        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            get
            {
                // Created once per designer; the GridPager action list is appended to the base
                // lists on the first access.
                if (m_ActionLists == null)
                {
                    //Initialized the DesignerActionList.
                    m_ActionLists = base.ActionLists;

                    //Add our DesignerActionList to the DesignerActionListCollection.                    
                    m_ActionLists.Add(new GridPagerActionList(((GridPager)this.Component)));
                }
                return m_ActionLists;
            }
        }
        #endregion
    }
}
