using System;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.OM.Criteria;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Represents a matched document definition.
    /// </summary>
    public class DocumentMatchDefinition
    {
        /// <summary>
        /// Keys read from the property dictionary in the constructor; every key must be present.
        /// </summary>
        public const string FLD_INSTANCE = "instance";
        public const string FLD_NO_MATCH = "nomatch";
        public const string FLD_FILTER_FLD = "filterfld";
        public const string FLD_TOLERANCE_FLD = "tolfld";
        public const string FLD_TOLERANCE_OP = "tolop";
        public const string FLD_TOLERANCE_VALUE = "tolvalue";
        public const string FLD_COPY_IMAGES = "cpyimg";

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentMatchDefinition"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public DocumentMatchDefinition (Dictionary<string, string> properties)
        {
            MatchingInstance = HibernateQuery.Retrieve<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder, Converter.ConvertTo<int>(properties[FLD_INSTANCE]));
            AllowNoMatch = Converter.ConvertTo<bool>(properties[FLD_NO_MATCH]);
            FilterField = properties[FLD_FILTER_FLD];
            MatchToleranceField = properties[FLD_TOLERANCE_FLD];
            MatchToleranceOperation = Converter.ConvertTo<MatchOperation>(properties[FLD_TOLERANCE_OP]);
            // The tolerance value is kept as raw text although the property is typed object.
            MatchToleranceValue = properties[FLD_TOLERANCE_VALUE];
            CopyImages = Converter.ConvertTo<bool>(properties[FLD_COPY_IMAGES]);
        }
		
		#region Properties
		
		/// <summary>
		/// Gets or sets the workflow target instance.
		/// </summary>
		/// <value>The workflow target instance.</value>
        public WorkflowInstance MatchingInstance { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [allow no match].
		/// </summary>
		/// <value><c>true</c> if [allow no match]; otherwise, <c>false</c>.</value>
        public bool AllowNoMatch { get; set; }
		/// <summary>
		/// Gets or sets the filter field.
		/// </summary>
		/// <value>The filter field.</value>
        public string FilterField { get; set; }
		/// <summary>
		/// Gets or sets the match tolerance field.
		/// </summary>
		/// <value>The match tolerance field.</value>
        public string MatchToleranceField { get; set; }

		/// <summary>
		/// Gets or sets the match tolerance operation.
		/// </summary>
		/// <value>The match tolerance operation.</value>
		public MatchOperation MatchToleranceOperation { get; set; }
		/// <summary>
		/// Gets or sets the match tolerance value.
		/// </summary>
		/// <value>The match tolerance value.</value>
		public object MatchToleranceValue { get; set; }
        
		/// <summary>
		/// Gets or sets a value indicating whether [copy images].
		/// </summary>
		/// <value><c>true</c> if [copy images]; otherwise, <c>false</c>.</value>
        public bool CopyImages { get; set; }
		#endregion
    }
}
