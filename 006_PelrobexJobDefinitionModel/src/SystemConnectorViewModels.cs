#nullable disable
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// DTO for a SystemConnector view and its fields — the data shape
    /// the designer consumes for SystemConnector source/target
    /// field-dropdown nodes.
    ///
    /// ViewId is null when no view has been picked yet on the node.
    ///
    /// PresenterError surfaces a failure to fetch the view's metadata
    /// without aborting the rest of the call.
    /// </summary>
    public class SystemConnectorFieldsDto
    {
        /// <summary>
        /// ViewId matches the ViewId sent in SetSystemConnectorViewRequest.
        /// </summary>
        public string ViewId { get; set; }

        /// <summary>
        /// Fields has no initializer and stays null when it is not filled, separately from
        /// PresenterError.
        /// </summary>
        public List<SystemConnectorFieldDto> Fields { get; set; } = new();

        /// <summary>
        /// Record-level extended properties.
        /// </summary>
        public Dictionary<string, string> RecordAttributes { get; set; } = new();

        /// <summary>
        /// Error message when the view's record metadata couldn't
        /// be fetched.
        /// </summary>
        public string PresenterError { get; set; }
    }

    public class SystemConnectorFieldDto
    {
        /// <summary>
        /// Id and Description form an id/label pair, the same shape as SystemConnectorOptionDto.
        /// </summary>
        public string Id { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Field-level extended properties.
        /// </summary>
        public Dictionary<string, string> Attributes { get; set; } = new();
    }
}
