#nullable disable
namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Request body for the aggregate transform's "Delete child rows when parent deleted"
    /// checkbox.
    /// </summary>
    public class SetAggregateDeleteDetailsRequest
    {
        /// <summary>
        /// Transform node hash that identifies an aggregation transform.
        /// </summary>
        public string? TransformHash { get; set; }

        /// <summary>
        /// Hash code of the aggregation record inside the transform whose
        /// child records the operator is configuring.
        /// </summary>
        public string? RecordHash { get; set; }

        /// <summary>
        /// This is a plain bool, so an omitted value reads as false. In that case child records are
        /// not deleted with their parent.
        /// </summary>
        public bool DeleteChildRecords { get; set; }
    }
}
