/*
 * Holds one named connection parameter, the field it is read from and a sample value, as plain
 * settable properties.
 */
namespace Pelrobex.Data.Transform.Db
{
    public class DbConnectionParameter
    {
        public string Name
        {
            get; set;
        }

        public string FieldName
        {
            get; set;
        }

        public string SampleValue
        {
            get; set;
        }
    }
}
