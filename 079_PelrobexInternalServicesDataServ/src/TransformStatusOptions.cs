/*
 * The lifecycle states reported for a transform through TransformStatus.
 */
namespace Pelrobex.InternalServices.DataService.Model
{
    public enum TransformStatusOptions
    {
        Started,
        Completed,
        Error,
        Cancelled
    }
}
