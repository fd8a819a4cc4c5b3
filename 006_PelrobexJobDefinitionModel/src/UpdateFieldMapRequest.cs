/*
 * Pairs a transform hash and definition token with field-map records; Records defaults to null.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
	public class UpdateFieldMapRequest
	{
		public string TransformHash { get; set; }
        public string DefinitionToken { get; set; }
        public List<FieldMapRecordDto> Records { get; set; }
	}
}
