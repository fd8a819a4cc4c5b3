/*
 * Names one field and carries its data type as a plain integer.
 */
namespace Pelrobex.JobDefinition.Model
{
	public class TransformFieldDto
	{
        public string Name { get; set; }
		public int DataType { get; set; }
	}
}
