/*
 * Progress of a cached presenter, from not loaded to import chosen.
 */
namespace Pelrobex.InternalServices.MetaData.Client
{
    public enum PresenterState
    {
        NotLoaded,
        PresenterLoaded,
        ImportSet
    }
}
