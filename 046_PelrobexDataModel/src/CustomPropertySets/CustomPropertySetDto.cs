namespace Pelrobex.Data.Model.CustomPropertySets
{
    /// <summary>
    /// A custom property set as offered to an endpoint: its id and name.
    /// </summary>
    public class CustomPropertySetDto
    {
        public int CustomPropertySetId { get; set; }
        public string Name { get; set; }
    }
}
