namespace Pelrobex.Data.Model.Integration
{
    /// <summary>
    /// DTO's are an efficient way to marshal data between different structures.
    /// For example from XML to Domain Objects and vice versa.
    /// Equally they can be used to transfer data over HTTP as XML or JSON,
    /// reducing the amount of data transferred.
    /// 
    /// This is DTO represents a single integration's data,
    /// It is loosely based on the DB table that stores integration information.
    ///
    /// </summary>
    public class IntegrationEssenceDto
    {
        /// <summary>
        /// A slimmer integration record: id, description and pause state only, without
        /// configuration or security.
        /// </summary>
        public string IntegrationId { get; set; }
        public string Description { get; set; }

        public bool IsPaused { get; set; }
    }
}
