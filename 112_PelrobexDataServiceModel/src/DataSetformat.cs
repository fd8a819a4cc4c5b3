/*
 * Formats for a data set result; by position, JSON is 0 and Xml is 1.
 */
namespace Pelrobex.DataService.Model
{
    public enum DataSetFormat
    {
        JSON,
        Xml,
    }
}
