namespace Pelrobex.DataService.Model
{
}
