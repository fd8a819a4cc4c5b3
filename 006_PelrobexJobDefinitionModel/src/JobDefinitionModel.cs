using System.Collections.Generic;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;


namespace Pelrobex.JobDefinition.Model
{

    /// <summary>
    /// Job Definition model
    /// </summary>
    public class JobDefinitionModel
    {
        /// <summary>
        /// Gets/sets the integration identifier
        /// </summary>
        /// <value>
        /// The integration identifier.
        /// </value>
        public string IntegrationId { get; set; }
        /// <summary>
        /// Gets/sets the description
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }
        /// <summary>
        /// Gets/sets the comment
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }
        /// <summary>
        /// Gets/sets the maximum instances
        /// </summary>
        /// <value>
        /// The maximum instances.
        /// </value>
        public int MaxInstances { get; set; }
        /// <summary>
        /// Gets/sets the report groups
        /// </summary>
        /// <value>
        /// The report groups.
        /// </value>
        public List<ReportGroupModel> ReportGroups { get; set; }
        /// <summary>
        /// Gets/sets the alert group
        /// </summary>
        /// <value>
        /// The alert group.
        /// </value>
        public string AlertGroup { get; set; }
        /// <summary>
        /// Gets/sets a value indicating whether [continue no data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [continue no data]; otherwise, <c>false</c>.
        /// </value>
        public bool ContinueNoData { get; set; }
        /// <summary>
        /// Gets/sets the send audit report.
        /// </summary>
        /// <value>
        /// The send audit report.
        /// </value>
        public eJobSendAuditReport SendAuditReport { get; set; }
        /// <summary>
        /// Gets/sets the default transform error action.
        /// </summary>
        /// <value>
        /// The default transform error action.
        /// </value>
        public eTransformErrorAction DefaultTransformErrorAction { get; set; }
        /// <summary>
        /// Gets/sets the transform failure.
        /// </summary>
        /// <value>
        /// The transform failure.
        /// </value>
        public eTransformFailure TransformFailure { get; set; }
        /// <summary>
        /// Gets/sets a value indicating whether [write debug data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [write debug data]; otherwise, <c>false</c>.
        /// </value>
        public bool WriteDebugData { get; set; }
       
        /// <summary>
        /// Gets/sets the integration securities.
        /// </summary>
        /// <value>
        /// The integration securities.
        /// </value>
        public List<IntegrationSecurityDto> IntegrationSecurities { get; set; }

        /// <summary>
        /// Gets/sets the diagram model.
        /// </summary>
        /// <value>
        /// The diagram model.
        /// </value>
        public DiagramModel DiagramModel { get; set; }
    }
}
