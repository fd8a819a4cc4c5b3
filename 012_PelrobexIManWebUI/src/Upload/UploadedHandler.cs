namespace Pelrobex.IManWebUI.Upload
{
}
