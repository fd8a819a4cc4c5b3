namespace Pelrobex.Connectors
{
}
