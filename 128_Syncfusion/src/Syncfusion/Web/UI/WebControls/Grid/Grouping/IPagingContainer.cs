using System;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Base declaration of a class that implements IPagingContainer
    /// </summary>
    public interface IPagingContainer
    {
        /// <summary>
        /// Event that can be subscribed to to retrieve the total count if necessary
        /// </summary>
        event EventHandler<GridPagerEventArgs> TotalRowCountAvailable;

        /// <summary>
        /// Called if new data is required where the total row count is known
        /// </summary>
        event EventHandler<GridPagerOnDemandDataSourceLoadArgs> OnDemandDataSourceLoad;

        /// <summary>
        /// Called if new data is required where the total row count is unknown.
        /// </summary>
        event EventHandler<GridPagerOnDemandTotalRowCountArgs> OnDemandTotalRowCount;

        /// <summary>
        /// Indicates the number of records per page currently requested
        /// </summary>
        int MaximumRows { get; }

        /// <summary>
        /// Indicates the record index of the first record in the page
        /// </summary>
        int StartRowIndex { get; }

        /// <summary>
        /// Enables/disables on-demand
        /// </summary>
        bool IsPagingOnDemand { set; get; }

        /// <summary>
        /// Interface to denote if the current GridGroupingControl is in edit mode.
        /// </summary>
        bool IsEditing { get; }

        /// <summary>
        /// Sets more parameters for on-demand fetching
        /// </summary>
        /// <param name="startRowIndex"></param>
        /// <param name="maximumRows"></param>
        /// <param name="databind"></param>
        void SetPagingParameters(int startRowIndex, int maximumRows, bool databind);

        /// <summary>
        /// Passes the kind of editing requested so on-demand loading can take it into account.
        /// </summary>
        void SetEditingParameters(string editType);
    }
}
